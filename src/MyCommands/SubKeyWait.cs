/*
 * Subcommand that holds the sequence until the configured key or Escape is pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;


namespace MyCommands
{
    [Serializable]
    public class SubKeyWait : SubCommand
    {

        public KeyCode keyCode;

        public override Color color
        {
            get { return Color.black; }
        }

        public override IEnumerator Action(GameObject target)
        {
            // Yields before the first test, so a press in the frame the wait starts is not seen;
            // Escape ends the wait whatever keyCode is.
            do {
                yield return null;
            } while (!Input.GetKeyDown(keyCode) && !Input.GetKeyDown(KeyCode.Escape));

            yield return true;
        }
        
        protected override string getName() {
            nameString = "KeyWait";
            return base.getName();
        }

        // エディタ上で表示される説明
        public override string getDescription()
        {
            descriptionString = "KeyWait:" + keyCode.ToString();
            return base.getDescription();
        }
    }
}
