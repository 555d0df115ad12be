/*
 * Holds trees of event assets and drives their state machine, with children linked through
 * coEventList and parents through parentEvent. activeEvent moves NonActive events to Active and
 * pushes activation down to children. completeEvent marks an event Complete and climbs its
 * parents, either completing them or starting their next child. Reset, Save and Load walk the same
 * trees recursively and store each event's state under its guid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Events/EventContents", order = 1)]
public class EventContentScriptableObject : BaseContentScriptableObject
{
    [InspectInline(canEditRemoteTarget = true)]
    [SerializeField]
    public List<EventScriptableObject> EventList = new List<EventScriptableObject>();
    
    /// <summary>
    /// Restores every event in each tree to its initialStateType, children included.
    /// </summary>
    public override void Reset()
    {
        foreach(EventScriptableObject eso in EventList)
        {
            AllReset(eso);
        }
    }

    protected void AllReset(EventScriptableObject _e)
    {
        _e.stateType = _e.initialStateType;
        foreach(EventScriptableObject eso in _e.coEventList)
        {
            AllReset(eso);
        }
    }

    public override void Save()
    {
        foreach(EventScriptableObject eso in EventList)
        {
            // Only roots flagged save are written, while Load below reads every root.
            if (eso.save)
                AllEventSave(eso);
        }
    }

    protected void AllEventSave(EventScriptableObject _eso)
    {
        // An event with valid false ends the walk there, so its children are neither saved nor
        // loaded.
        if (!_eso.valid) return;
        eventSave(_eso);
        foreach(EventScriptableObject eso in _eso.coEventList)
        {
            AllEventSave(eso);
        }
    }

    void eventSave(EventScriptableObject eso)
    {
        SaveEvent se = new SaveEvent(eso.guid, eso.stateType);
        MyEasySave<SaveEvent>.Save(se.guid, se, "");
    }

    public override void Load()
    {
        foreach (EventScriptableObject eso in EventList)
        {
            AllEventLoad(eso);
        }
    }

    protected void AllEventLoad(EventScriptableObject _eso)
    {
        if (!_eso.valid) return;
        eventLoad(_eso);
        foreach (EventScriptableObject eso in _eso.coEventList)
        {
            AllEventLoad(eso);
        }
    }

    void eventLoad(EventScriptableObject eso)
    {
        // Events with no stored key keep their current state.
        if (ES3.KeyExists(eso.guid))
        {
            SaveEvent se = MyEasySave<SaveEvent>.Load(eso.guid, "");
            eso.stateType = se.stateType;
        }
    }

    /// <summary>
    /// Counts only root events in EventList, not children; with all false, isMain roots are left
    /// out. Example: three Active roots with one isMain give 3 for all and 2 otherwise.
    /// </summary>
    public int countType(EventScriptableObject.StateType stateType, bool all = true)
    {
        int count = 0;
        foreach (EventScriptableObject eso in EventList)
        {
            if (eso.stateType == stateType)
            {
                if (all)
                {
                    count++;
                }
                else
                {
                    if (!eso.isMain)
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    public void activeEvent(EventScriptableObject _eventSO)
    {
        // Only NonActive events can start; Active or Complete ones are ignored.
        if (_eventSO.stateType != EventScriptableObject.StateType.NonActive)
        {
            return;
        }
        // Immediate events complete at once, forced past the Active check; children get an
        // unforced complete, so only children already Active change.
        if (_eventSO.immediateComplete)
        {
            completeEvent(_eventSO, true);
            foreach (EventScriptableObject co in _eventSO.coEventList)
            {
                completeEvent(co, false);
                // A sequential parent touches only its first child, while a parallel one reaches
                // all of them.
                if (!_eventSO.coEventIsParallel)
                {
                    break;
                }
            }
        }
        else
        {
            _eventSO.stateType = EventScriptableObject.StateType.Active;
            foreach (EventScriptableObject co in _eventSO.coEventList)
            {
                // Activation recurses, so a chain of first children all become Active.
                activeEvent(co);
                if (!_eventSO.coEventIsParallel)
                {
                    break;
                }
            }
        }
    }

    public bool completeEvent(EventScriptableObject _eventSO, bool _force = false)
    {
        // Without _force only Active events complete; false tells the caller that nothing changed.
        if (_eventSO.stateType != EventScriptableObject.StateType.Active && !_force)
        {
            return false;
        }
        _eventSO.stateType = EventScriptableObject.StateType.Complete;
        EventScriptableObject paSO = _eventSO.parentEvent;
        bool _do = true;
        while (_do)
        {
            if (paSO == null)
            {
                break;
            }
            // A parallel parent completes only once every child is Complete.
            if (paSO.coEventIsParallel)
            {
                foreach (EventScriptableObject coeSO in paSO.coEventList)
                {
                    if (coeSO.stateType != EventScriptableObject.StateType.Complete)
                    {
                        _do = false;
                        break;
                    }
                }
            }
            else
            {
                // A sequential parent starts its next NonActive child and stops climbing, and
                // completes when none is left. Example: with children A, B, C, completing A
                // activates B, and completing C completes the parent.
                foreach (EventScriptableObject coeSO in paSO.coEventList)
                {
                    if (coeSO.stateType == EventScriptableObject.StateType.NonActive)
                    {
                        activeEvent(coeSO);
                        _do = false;
                        break;
                    }
                }
            }
            // A completed parent repeats the same check on its own parent.
            if(_do)
            {
                paSO.stateType = EventScriptableObject.StateType.Complete;
                paSO = paSO.parentEvent;
            }
        }
        return true;
    }
}

/// <summary>
/// Plain record of one event's guid and state, written by eventSave and read back by eventLoad.
/// </summary>
public class SaveEvent
{
    public EventScriptableObject.StateType stateType;
    public string guid = "";
    public SaveEvent(string _guid, EventScriptableObject.StateType _stateType)
    {
        guid = _guid;
        stateType = _stateType;
    }
}
