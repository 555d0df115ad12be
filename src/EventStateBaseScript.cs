/*
 * Base for components that react to event states. Each EventStateSet names an event, a state and
 * an inequality sign; action() calls trueAction when all sets pass and falseAction when any fails.
 * Subclasses override those two hooks, and the check runs at Start and again whenever action is
 * called, as EventStateManager.resetState does.
 */
using UnityEngine;

using static EventScriptableObject;

public class EventStateBaseScript : MonoBehaviour
{

    [System.Serializable]
    public class EventStateSet
    {
        public EventScriptableObject eventSO;
        public EventScriptableObject.StateType stateType;
        public MyCheck.InequalitySign inequalitySign;
    }

    [SerializeField]
    private bool debug;

    [SerializeField]
    protected EventStateSet[] eventStateSets;

    [SerializeField]
    public EventStateSet[] EventStateSets { get => eventStateSets; }

    private void Start()
    {
        action();
    }

    public virtual bool action()
    {
        bool returnTrue = true;

        // Sets with no event are skipped, so an empty array, or one holding only empty entries,
        // counts as passing; the first failing set ends the loop.
        foreach (EventStateSet _eventStateSet in eventStateSets)
        {
            if (_eventStateSet.eventSO == null) continue;

            if (debug) Debug.Log("EventState:" + _eventStateSet.eventSO.stateCheck(_eventStateSet.stateType,_eventStateSet.inequalitySign).ToString() + " / " + _eventStateSet.stateType.ToString() + " / " + _eventStateSet.inequalitySign.ToString() + " / " + _eventStateSet.eventSO.eventName + " / " + this.name);


            if (_eventStateSet.eventSO.stateCheck(_eventStateSet.stateType, _eventStateSet.inequalitySign) == false) {
                
                returnTrue = false;
                break;
            }
        }

        if (returnTrue)
        {
            trueAction();
        } else
        {
            falseAction();
        }

        return returnTrue;

    }

    protected virtual void trueAction()
    {
    }

    protected virtual void falseAction()
    {
    }


}
