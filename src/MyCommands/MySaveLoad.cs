/*
 * Command that calls save or load on the SaveManager singleton, as sVType selects, then completes;
 * its description is the chosen mode's name. Without a title override its title stays "BASE".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    public class MySaveLoad : MyCommandBase
    {
        [SerializeField]
        SVType sVType;


        public enum SVType
        {
            SAVE, LOAD
        }
        protected override IEnumerator Action(GameObject target)
        {
            switch (sVType)
            {
                case SVType.SAVE:
                    SingletonMonoBehaviour<SaveManager>.Instance.save();
                    break;
                case SVType.LOAD:
                    SingletonMonoBehaviour<SaveManager>.Instance.load();
                    break;
                default:
                    break;
            }
            yield return true;
        }
        public override string customDescription()
        {
            return (sVType.ToString());
        }

    }
}
