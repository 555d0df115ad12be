/*
 * Tests event state changes through EventManagerScript and EventContentScriptableObject, plus the
 * components that react to event states. Every event asset comes from the Event helper, which uses
 * the name as guid, so save entries can be checked by name. Follow-ups, update events and talk
 * messages are observed through the shared calls list, the Log output and the example scene's talk
 * text.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;
using State = EventScriptableObject.StateType;

/// <summary>The event manager, the event content's rules and the event-state scripts.</summary>
public class EventTests : Play
{
    /// <summary>
    /// Sets guid to the name so that ES3.KeyExists(name) can find the event's save entry.
    /// </summary>
    static EventScriptableObject Event(string name, object fields = null)
    {
        EventScriptableObject e = Host.Asset<EventScriptableObject>(name, fields);
        e.guid = name;
        return e;
    }

    [Fact]
    public void ManagerActivatesAndCompletesWithSoundSaveFollowUpsAndUpdateEvents()
    {
        ExampleScene scene = ExampleScene.Build(opening: false);
        EventScriptableObject main = Event("Main"), next = Event("Next");
        var content = Host.Asset<EventContentScriptableObject>("Events", new { EventList = new List<EventScriptableObject> { main, next } });
        Host.Fill(SaveManager.Instance, new { baseContentScriptableObjects = new BaseContentScriptableObject[] { content } });
        var chime = Host.Add<AudioSource>(new GameObject("Chime"), new { m_Clip = ExampleScene.Clip("chime", 1) });
        Host.Fill(EventManagerScript.Instance, new
        {
            eventContentScriptalObject = content,
            audioSource = chime,
            eventUpdateEvents = new[] { Raised("updated") },
            mainEvents = new[] { new EventManagerScript.MainEvent { targetEvenSO = main, nextEventSO = next, talkMessage = "done", itemSO = scene.apple } },
        });
        ExampleScene.Talk(null, "Done", "done", "Well done.");

        // Completing an event that is not active returns false with no side effects: no update
        // event and no sound. Activating it plays the chime, raises the update event once and
        // eventually saves under the guid. A second activation returns false.
        Assert.False(EventManagerScript.Instance.changeEventState(main, EventManagerScript.ChangeType.COMPLETE));
        Assert.Empty(calls);
        Assert.DoesNotContain("[sound]", Log);
        Assert.True(EventManagerScript.Instance.changeEventState(main, EventManagerScript.ChangeType.ACTIVE) && main.stateType == State.Active);
        Assert.Contains("[sound] plays chime on Chime", Log);
        Assert.Equal(new[] { "updated" }, calls);
        Assert.True(Host.RunUntil(() => ES3.KeyExists("Main")));
        Assert.False(EventManagerScript.Instance.activeEvent(main));

        // Completing adds two more calls, activates nextEventSO, gives one apple and shows the
        // talk message. A repeat complete returns false and raises nothing.
        Assert.True(EventManagerScript.Instance.completeEvent(main));
        Assert.Equal(3, calls.Count);
        Assert.Equal((State.Complete, State.Active, 1), (main.stateType, next.stateType, scene.apple.num));
        Assert.True(Host.RunUntil(() => scene.talkText.text == "Well done."));
        Assert.False(EventManagerScript.Instance.completeEvent(main));
        Assert.Equal(3, calls.Count);
    }

    [Fact]
    public void CoEventsActivateInTurnOrTogetherAndCompletionClimbsTheParents()
    {
        EventScriptableObject a = Event("A"), b = Event("B"), c = Event("C"), d = Event("D");
        EventScriptableObject inTurn = Event("InTurn", new { coEventList = new List<EventScriptableObject> { a, b } });
        EventScriptableObject together = Event("Together", new { coEventIsParallel = true, coEventList = new List<EventScriptableObject> { c, d } });
        a.parentEvent = b.parentEvent = inTurn;
        c.parentEvent = d.parentEvent = together;
        var content = Host.Asset<EventContentScriptableObject>("Events", new { EventList = new List<EventScriptableObject> { inTurn, together } });

        // Without coEventIsParallel, activating the parent activates only the first co-event.
        // Completing it activates the next, and completing the last one completes the parent. With
        // the flag set, all co-events start together, and the parent completes only when both are
        // complete. An event that was never activated cannot be completed.
        content.activeEvent(inTurn);
        Assert.Equal((State.Active, State.Active, State.NonActive), (inTurn.stateType, a.stateType, b.stateType));
        Assert.True(content.completeEvent(a));
        Assert.Equal((State.Active, State.Active), (inTurn.stateType, b.stateType));
        content.completeEvent(b);
        Assert.Equal(State.Complete, inTurn.stateType);

        content.activeEvent(together);
        Assert.Equal((State.Active, State.Active), (c.stateType, d.stateType));
        content.completeEvent(c);
        Assert.Equal(State.Active, together.stateType);
        content.completeEvent(d);
        Assert.Equal(State.Complete, together.stateType);
        Assert.False(content.completeEvent(Event("Idle")));
        // countType yields 2, the two parents in EventList, even though the four co-events are
        // Complete too.
        Assert.Equal(2, content.countType(State.Complete));
    }

    /// <summary>
    /// immediateComplete takes the event from activation straight to Complete. countType with false
    /// counts it as 1, and Reset returns it to NonActive.
    /// </summary>
    [Fact]
    public void ImmediateCompleteCompletesTheEventAtOnce()
    {
        EventScriptableObject found = Event("Found", new { immediateComplete = true, isMain = false });
        var content = Host.Asset<EventContentScriptableObject>("Events", new { EventList = new List<EventScriptableObject> { found, Event("Other") } });
        content.activeEvent(found);
        Assert.Equal(State.Complete, found.stateType);
        Assert.Equal(1, content.countType(State.Complete, false));
        content.Reset();
        Assert.Equal(State.NonActive, found.stateType);
    }

    [Fact]
    public void PreEventsMustAllBeCompleteAndStateCheckComparesBySign()
    {
        // preEventsCheck holds only once every listed pre-event is Complete. stateCheck compares
        // the event's own state with the given state using the sign: Complete is GT Active, but
        // Complete is not LT Complete.
        EventScriptableObject first = Event("First", new { initialStateType = State.Complete }), second = Event("Second");
        EventScriptableObject later = Event("Later", new { preEvents = new[] { first, second } });
        Assert.False(later.preEventsCheck());
        second.stateType = State.Complete;
        Assert.True(later.preEventsCheck());
        Assert.True(first.stateCheck(State.Active, MyCheck.InequalitySign.GT));
        Assert.False(second.stateCheck(State.Complete, MyCheck.InequalitySign.LT));
    }

    [Fact]
    public void EventStatesApplyAtStartAndOnResetState()
    {
        // The first frame applies each set. While power is not Complete, the lamp is hidden and
        // the group uses falseValue 0.25. After the state changes, resetState reapplies the sets,
        // showing the lamp and setting alpha to 1.
        EventScriptableObject power = Event("Power");
        var sets = new[] { new EventStateBaseScript.EventStateSet { eventSO = power, stateType = State.Complete } };
        GameObject lamp = new GameObject("Lamp"), panel = new GameObject("Panel");
        Host.Add<EventStateAppearScript>(lamp, new { eventStateSets = sets });
        Host.Add<EventStateCanvasGroupScript>(panel, new { eventStateSets = sets, falseValue = 0.25f });
        Host.Add<EventStateManager>(new GameObject("States"));
        Host.Frame();
        Assert.False(lamp.activeSelf);
        Assert.Equal(0.25f, panel.GetComponent<CanvasGroup>().alpha);
        power.stateType = State.Complete;
        EventStateManager.Instance.resetState();
        Assert.True(lamp.activeSelf);
        Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
    }
}
