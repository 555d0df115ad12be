/*
 * Command that applies the configured cursor lock mode and visibility when run, and shows both
 * values in its description.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyCommands
{
    public class MyMouseSetting : MyCommandBase
    {
        [SerializeField]
        CursorLockMode lockMode;
        [SerializeField]
        bool visible;
        protected override IEnumerator Action(GameObject target)
        {
            // Both settings are application-wide and stay in effect after the chain moves on.
            Cursor.lockState = lockMode;
            Cursor.visible = visible;
            yield return true;

        }
        public override string customDescription()
        {
            return ("Mode:" + lockMode.ToString() + "/vis:" + visible.ToString());
        }

        protected override string title()
        {
            return ("マウス");
        }
    }
}
