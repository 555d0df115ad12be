/*
 * Command holding a status asset whose action yields once and does nothing else. Its description
 * is the status name, or an empty string when the asset or its name is null.
 */
using UnityEngine;
using System.Collections;


namespace MyCommands
{
    public class MyCharacterStatus : MyCommandBase
    {
        public StatusScriptableObject statusSO;

        public override Color color { get { return  Color.green; } }


        protected override IEnumerator Action(GameObject target)
        {
            yield return true;
        }


        public override string customDescription()
        {
            string desc = "";
            if (statusSO != null)
            {
                desc = statusSO.statusName;
            }
            return desc ?? "";
        }

        protected override string title()
        {
            return "状態設定";
        }
    }
}
