/*
 * Defines a story event asset with a state, gather counters, and prerequisite, parent and
 * co-events. The state and gather count are reset from their initial fields each time the asset is
 * deserialized. preEventsCheck reports whether all prerequisites are complete. stateCheck compares
 * the current state with a given one using an inequality sign, which EventStateBaseScript uses to
 * drive scene objects.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Events/Event", order = 1)]
public class EventScriptableObject : ScriptableObject, ISerializationCallbackReceiver
{
    public enum EventType
    {
        Key,
        Sub,
    }

    /// <summary>
    /// Order matters: stateCheck compares these by integer value (NonActive 0 up to Failed 3), so
    /// reordering them changes every comparison.
    /// </summary>
    public enum StateType
    {
        NonActive,
        Active,
        Complete,
        Failed,
    }

    public Sprite sprite;
    public string eventName = "";
    public bool valid = true;
    public bool save = true;
    [Multiline(4)]
    public string description = "";
    [Multiline(2)]
    public string memo = "";
    [Multiline(2)]
    public string hint = "";
    public bool isMain = true;
    [Space(16f)]
    [ContextMenuItem("Reset", "ResetGuid")]
    public string guid = Guid.NewGuid().ToString();

    [Space(8)]
    public bool isGather;
    public int needGatherNum = 1;
    public int initialNowGatherNum;
    [NonSerialized]
    public int nowGatherNum;

    [Space(8)]
    public StateType initialStateType;
    public StateType stateType;

    [SerializeField] 
    public bool immediateComplete;


    [Header("PreEvent")]
    public EventScriptableObject[] preEvents;

    [Header("ParentEvent")]
    public EventScriptableObject parentEvent;

    [Header("CoEvent")]
    public List<EventScriptableObject> coEventList;
    public bool coEventIsParallel;

    public void ResetGuid() => guid = Guid.NewGuid().ToString();

    /// <summary>
    /// Copies the initial values over nowGatherNum and stateType, so state changed at runtime is
    /// not kept across a deserialization.
    /// </summary>
    public void OnAfterDeserialize()
    {
        nowGatherNum = initialNowGatherNum;

        stateType = initialStateType;

    }

    public void OnBeforeSerialize()
    {
    }

    /// <summary>
    /// True when every pre-event is Complete, and also when the array is empty; the loop stops at
    /// the first one that is not.
    /// </summary>
    public bool preEventsCheck()
    {
        bool result = true;

        foreach (EventScriptableObject eventScriptableObject in preEvents)
        {
            if (eventScriptableObject.stateType != StateType.Complete)
            {
                result = false;
                break;
            }
        }

        return result;

    }

    public bool stateCheck(StateType _stateType , MyCheck.InequalitySign _inequalitySign)
    {
        return MyCheck.checkValue((int)stateType, (int)_stateType, _inequalitySign);    
    }



}
