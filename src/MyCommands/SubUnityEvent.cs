/*
 * Sub-command that invokes its serialized UnityEvent when run and then finishes. Its editor
 * description counts only listeners set up in the Inspector, so three persistent listeners give
 * "EventNum:3"; when the event is null the description is left unchanged.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

namespace MyCommands
{
    [System.Serializable]
    public class SubUnityEvent : SubCommand
    {
        [SerializeField] private UnityEvent unityEvent;
        public override Color color { get { return Color.blue; } }

        public override IEnumerator Action(GameObject target)
        {
            unityEvent.Invoke();
            yield return true;
        }

        protected override string getName()
        {
            nameString = "UnityEvent";
            return base.getName();
        }

        public override string getDescription()
        {
            if (unityEvent != null)
            {
                descriptionString =
                "EventNum:" + unityEvent.GetPersistentEventCount();
            }

            
            return base.getDescription();
        }
    }



}
