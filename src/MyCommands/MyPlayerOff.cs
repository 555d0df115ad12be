/*
 * Command with an ON or OFF setting. Its action yields true for ON and false for OFF, and its
 * description shows the chosen setting.
 */
using UnityEngine;
using System.Collections;

namespace MyCommands
{
    public class MyPlayerOff : MyCommandBase
    {
        [SerializeField] private Type type;
        protected enum Type
        {
            ON, OFF
        }

        protected override IEnumerator Action(GameObject target)
        {
            bool isOn = false;
            if(type == Type.ON) isOn = true;
            yield return isOn;
        }

        public override string customDescription()
        {
            return "Type:" + type.ToString();
        }

    }
}
