/*
 * Condition components that a command can test. check returns false when valid is false and
 * otherwise defers to customCheck, which each subclass overrides. The event variant is true as
 * soon as any listed event passes its state comparison. The item variant is true when an item
 * asset is set. Each component hides itself from the Inspector whenever it is enabled.
 */
using UnityEngine;

namespace MyCommands
{
    [HideInInspector]
    public class IfBaseComponent : MonoBehaviour
    {
        public bool fold = true;
        public string description;
        public MyCommandBase trueCommand;
        private bool valid = true;
        private void OnEnable()
        {
            // This is reapplied on every enable, so the component stays hidden each time it is
            // turned on.
            hideFlags = HideFlags.HideInInspector;
        }

        public virtual bool check()
        {
            if (!valid) return false;
            return customCheck();
        }

        public virtual bool customCheck()
        {
            
            return true;
        }
    }

    public class IfEventComponet : IfBaseComponent
    {
        [Header("Event")]
        [SerializeField] public EventCheck[] eventChecks;

        public override bool customCheck()
        {
            bool isTrue = false;
            foreach (EventCheck eventCheck in eventChecks)
            {
                // Missing event assets are skipped; if every entry is skipped or fails, false is
                // returned.
                if (eventCheck.eventSO == null) continue;
                isTrue = eventCheck.eventSO.stateCheck(eventCheck.stateType, eventCheck.inequalitySign);
                if (isTrue) break;
            }
            return isTrue;
        }

    }

    public class IfStatusComponet : IfBaseComponent
    {
        public StatusScriptableObject[] statusSO;

        public override bool customCheck()
        {
            bool check = false;
            if (statusSO.Length == 0) return check;

            foreach (StatusScriptableObject status in statusSO)
            {
                check = true;
                if (!check) break;
            }
            return check;
        }
    }

    public class IfItemComponet : IfBaseComponent
    {
        public ItemScriptableObject itemSO;
        public override bool customCheck()
        {
            bool check = false;
            if (itemSO != null)
            {
                check = true;
            }
            return check;
        }

    }

}
