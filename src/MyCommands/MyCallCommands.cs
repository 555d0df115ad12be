/*
 * Command that runs another controller's whole chain inline and waits for it to finish before this
 * chain moves on; with no controller assigned it just completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace MyCommands
{
    public class MyCallCommands : MyCommandBase
    {
        public override Color color
        {
            get { return Color.magenta; }
        }

        public MyCommandController myCommand;

        protected override IEnumerator Action(GameObject target)
        {
            if (myCommand != null)
            {
                // ExecuteCoroutine raises the called controller's start and end events but does
                // not set that controller's runtime flag.
                yield return StartCoroutine(myCommand.ExecuteCoroutine(target));
            }
            yield return true;
        }

        public override string customDescription()
        {
            if (myCommand != null)
            {
                // The controller name is cached in the shared field, so after the reference is
                // cleared the last cached name is still returned.
                customDescriptonString = myCommand.name;
            }
            return (customDescriptonString);
        }

        protected override string title()
        {
            return ("CALL");
        }
    }
}
