/*
 * Command that holds the chain until keyCode or Escape is pressed, then completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    public class MyKeyWait : MyCommandBase
    {
        public KeyCode keyCode;
        protected override IEnumerator Action(GameObject target)
        {
            // The loop yields before it tests, so a press in the frame the command starts is not
            // counted; polling begins the following frame.
            do
            {
                yield return null;

            } while ((Input.GetKeyDown(keyCode) == false) && (Input.GetKeyDown(KeyCode.Escape) == false));

            yield return true;

        }

        public override string customDescription()
        {
            return ("Key:" + keyCode.ToString());
        }

        protected override string title()
        {
            return ("キー入力");
        }
    }
}
