/*
 * Sub-command that waits waitTime seconds of scaled game time and then finishes, holding up the
 * chain for that long; its editor description reads like "1.5sec".
 */
using UnityEngine;
using System.Collections;

namespace MyCommands
{
    [System.Serializable]
    public class SubWaitTime : SubCommand
    {
        [SerializeField] private float waitTime;


        public override IEnumerator Action(GameObject target)
        {
            yield return new WaitForSeconds(waitTime);
            yield return true;
        }

        protected override string getName()
        {
            nameString = "WaitTime";
            return base.getName();
        }

        public override string getDescription()
        {
            descriptionString =
                    waitTime.ToString() + "sec";

            return base.getDescription();
        }

    }
}
