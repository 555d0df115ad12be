/*
 * Command that asks the application to quit and then reports completion; its title is the Japanese
 * label for ending the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    public class MyApplicationQuit : MyCommandBase
    {
        protected override IEnumerator Action(GameObject target)
        {
            Application.Quit();
            yield return true;

        }

        public override string customDescription()
        {
            return ("AppQuit");
        }
        protected override string title()
        {
            return ("ゲーム終了");
        }

    }
}
