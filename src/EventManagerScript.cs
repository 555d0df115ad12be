/*
 * Singleton front end for event state changes that forwards activation and completion to the event
 * content asset. After a change it plays a sound, runs the matching MainEvent reactions, saves the
 * game and raises the update GameEvents. MainEvent entries turn the completion of a target event
 * into the next event, a talk line and an item reward.
 */
using UnityEngine;
using MyCommands;

public class EventManagerScript : SingletonMonoBehaviour<EventManagerScript>
{
    [SerializeField]
    EventContentScriptableObject eventContentScriptalObject;

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private MainEvent[] mainEvents;

    [Header("GameEvent")]
    [SerializeField]
    private GameEvent[] eventUpdateEvents;

    [System.Serializable]
    public class MainEvent
    {
        public EventScriptableObject targetEvenSO;
        public string talkMessage;
        public EventScriptableObject nextEventSO;
        public ItemScriptableObject itemSO;
        /// <summary>
        /// Reacts only when the given event is exactly the target; parents completed by propagation
        /// are never passed here.
        /// </summary>
        public void check(EventScriptableObject eventSO)
        {
            if(eventSO == targetEvenSO)
            {
                if (nextEventSO != null)
                {
                    SingletonMonoBehaviour<EventManagerScript>.Instance.activeEvent(nextEventSO);
                }
                if (talkMessage!="")
                {
                    MyCommandExecuter.Instance.ExecuteTalkCommand(talkMessage, true);
                }
                if (itemSO != null)
                {
                    SingletonMonoBehaviour<ItemManager>.Instance.addItem(itemSO, 1, true);
                }
            }
        }
    }

    protected override bool dontDestroy { get { return true; } }

    public enum ChangeType
    {
        ACTIVE, COMPLETE
    }

    public bool changeEventState(EventScriptableObject _eventSO, ChangeType _changeType)
    {
        switch (_changeType)
        {
            case ChangeType.ACTIVE:
                return activeEvent(_eventSO);
            case ChangeType.COMPLETE:
                // COMPLETE never forces; call completeEvent with _force to get past the Active
                // requirement.
                return completeEvent(_eventSO);
        }
        return false;
    }

    public bool activeEvent(EventScriptableObject _eventSO, string _talkMessage = null)
    {
        if (eventContentScriptalObject==null)
        {
            return false;
        }
        // Rejects events that stateCheck reports at or beyond Active.
        if (_eventSO.stateCheck(EventScriptableObject.StateType.Active, MyCheck.InequalitySign.GE))
        {
            return false;
        }
        eventContentScriptalObject.activeEvent(_eventSO);
        playSound();
        // An immediate event was completed inside the content call without going through
        // completeEvent here, so the MainEvent checks run now.
        if (_eventSO.immediateComplete)
        {
            foreach (MainEvent me in mainEvents)
            {
                me.check(_eventSO);
            }
        }
        gameEventRaise();
        // Returns true once dispatched, even when the content asset left the state unchanged.
        return true;
    }
    public bool completeEvent(EventScriptableObject _eventSO, string _talkMessage = null, bool _force = false)
    {
        if (eventContentScriptalObject == null)
        {
            return false;
        }
        if (_eventSO.stateCheck(EventScriptableObject.StateType.Complete, MyCheck.InequalitySign.GE))
        {
            return false;
        }
        // False from the content means the event was neither Active nor forced, and no sound, save
        // or raise follows.
        if (!eventContentScriptalObject.completeEvent(_eventSO, _force))
        {
            return false;
        }
        playSound();
        foreach (MainEvent me in mainEvents)
        {
            me.check(_eventSO);
        }
        gameEventRaise();
        return true;
    }

    private void playSound()
    {
        if(audioSource != null)
            audioSource.Play();
    }

    protected void talkEvent(string talkMessage)
    {
        //talkMessage値がそのまま代入されてる
        MyCommandExecuter.Instance.ExecuteTalkCommand(talkMessage, true);
    }

    protected void gameEventRaise()
    {
        //セーブ機能をここに集約してしまった……
        SingletonMonoBehaviour<SaveManager>.Instance.save();
        // Each successful change saves first, then notifies the update listeners.
        foreach (GameEvent ge in eventUpdateEvents)
        {
            ge.Raise();
        }
    }
}
