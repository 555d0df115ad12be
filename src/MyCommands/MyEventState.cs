/*
 * Command that asks the event manager to apply changeType to its event asset when run, and does
 * nothing when no asset is set. Its description is the asset name and change type; without an
 * asset it returns whatever customDescriptonString already held.
 */
using UnityEngine;
using System.Collections;

namespace MyCommands
{

    public class MyEventState : MyCommandBase
    {
        public EventScriptableObject eventSO;
        public EventManagerScript.ChangeType changeType;
        public override Color color { get { return Color.red; } }


        protected override IEnumerator Action(GameObject target)
        {
            if (eventSO != null)
            {
                EventManagerScript.Instance.changeEventState(eventSO, changeType);
            }
            yield return true;
        }

        public override string customDescription()
        {
            if (eventSO != null)
            {
                customDescriptonString = eventSO.name + "/" + changeType.ToString();
            }
            return customDescriptonString;
        }
        protected override string title()
        {
            return "イベント設定";
        }
    }
}
