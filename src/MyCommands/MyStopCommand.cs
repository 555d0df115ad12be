/*
 * Command that stops the MyCommandController on the target GameObject, if there is one, ending
 * that controller's run and raising its end events. When the chain was started by ExecuteCommand,
 * target is that controller's own GameObject, so the chain stops itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace MyCommands
{
    public class MyStopCommand : MyCommandBase
    {

        protected override IEnumerator Action(GameObject target)
        {
            if (target.TryGetComponent<MyCommandController>(out MyCommandController mcc))
            {
                mcc.stopCommands();
            }
            yield return true;
        }

        protected override string title()
        {
            return ("STOP");
        }
        public override string customDescription()
        {
            return ("Stop");
        }
    }
}
