/*
 * Tests of MyCommandController and the simple chain steps. Each test builds a chain with the Play
 * helpers, starts it, and checks the labels that Mark steps and event listeners add to calls. They
 * also check side effects such as log lines, the cursor, scene loads, saved keys and event states.
 * Timing is driven by Host.Run and RunUntil, key presses by Answer and Host.Press, and a chain's
 * runtime flag shows whether it is still going.
 */
using System.Collections.Generic;
using System.IO;
using MyCommands;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>MyCommandController and the chain steps, each run from its start.</summary>
public class ChainTests : Play
{
    [Fact]
    public void ChainRaisesStartEventsRunsEachStepThenEndEvents()
    {
        GameEvent started = Raised("startGameEvent"), ended = Raised("endGameEvent");
        MyCommandController chain = Chain(Mark("one"), Mark("two"));
        // The null start game event is skipped. The expected order is startEvent, the start game
        // events, the steps, endEvent, then the end game events.
        Host.Fill(chain, new { startGameEvents = new GameEvent[] { null, started }, endGameEvents = new[] { ended } });
        chain.startEvent.AddListener(() => calls.Add("startEvent"));
        chain.endEvent.AddListener(() => calls.Add("endEvent"));
        RunChain(chain);
        Assert.Equal(new[] { "startEvent", "startGameEvent", "one", "two", "endEvent", "endGameEvent" }, calls);
    }

    [Fact]
    public void ASecondStartWhileRunningIsRefused()
    {
        MyCommandController chain = Chain(Mark("step"), Step<MyWait>(new { waitTime = 1f }));
        chain.ExecuteCommand();
        // The second call comes while runtime is still true, so the steps run only once.
        chain.ExecuteCommand();
        Host.RunUntil(() => !chain.runtime);
        Assert.Equal(new[] { "step" }, calls);
    }

    [Fact]
    public void StartsOnStartOnEnableOnDisableAndOnItsKey()
    {
        // An OnStart controller fires on the first frame, not when the component is added.
        Host.Add<MyCommandController>(new GameObject("s"), new { executeType = MyCommandController.OnExecuteType.OnStart, nextCommand = Mark("start") });
        Assert.Empty(calls);
        Host.Frame();
        Host.Add<MyCommandController>(new GameObject("e"), new { executeType = MyCommandController.OnExecuteType.OnEnable, nextCommand = Mark("enable") });
        var onDisable = Host.Add<MyCommandController>(new GameObject("d"), new { executeType = MyCommandController.OnExecuteType.OnDisable, nextCommand = Mark("disable") });
        // Disabling the OnDisable controller starts it; the key controller waits for K.
        onDisable.enabled = false;
        Host.Add<MyCommandController>(new GameObject("k"), new { keyCode = KeyCode.K, nextCommand = Mark("key") });
        Host.Run(0.5f);
        Answer(KeyCode.K, () => calls.Contains("key"));
        Assert.Equal(new[] { "start", "enable", "disable", "key" }, calls);
    }

    [Fact]
    public void StopCommandsRaisesTheEndEventsAndStopsTheChain()
    {
        MyCommandController chain = Chain(Step<MyWait>(new { waitTime = 1f }), Mark("after"));
        chain.endEvent.AddListener(() => calls.Add("end"));
        chain.ExecuteCommand();
        Host.Run(0.5f);
        // Stopping during the wait raises endEvent, the step after the wait never runs, and
        // runtime goes false.
        chain.stopCommands();
        Host.Run(2);
        Assert.Equal(new[] { "end" }, calls);
        Assert.False(chain.runtime);
    }

    [Fact]
    public void CallCommandsWaitsForTheWholeCalledChainWithoutMarkingItRunning()
    {
        MyCommandController called = Chain(Step<MyWait>(new { waitTime = 1f }), Mark("called"));
        MyCommandController caller = Chain(Step<MyCallCommands>(new { myCommand = called }), Mark("after"));
        caller.ExecuteCommand();
        Host.Run(0.5f);
        // Halfway through the called chain's wait, called.runtime is still false, yet the caller
        // goes on only after "called".
        Assert.False(called.runtime);
        Assert.True(Host.RunUntil(() => !caller.runtime));
        Assert.Equal(new[] { "called", "after" }, calls);
    }

    [Fact]
    public void StopCommandStopsTheControllerOfItsTarget()
    {
        // MyStopCommand with no fields set stops the very chain it is in: endEvent fires and
        // "after" is skipped.
        MyCommandController chain = Chain(Step<MyStopCommand>(), Mark("after"));
        chain.endEvent.AddListener(() => calls.Add("end"));
        chain.ExecuteCommand();
        Host.Run(0.5f);
        Assert.Equal(new[] { "end" }, calls);
        Assert.False(chain.runtime);
    }

    [Fact]
    public void WaitCountsScaledSeconds()
    {
        // At timeScale 0.5, a 1-second wait takes 2 real seconds: nothing has run by 1.9, and the
        // chain is done by 2.1.
        Time.timeScale = 0.5f;
        MyCommandController chain = Chain(Step<MyWait>(new { waitTime = 1f }), Mark("after"));
        chain.ExecuteCommand();
        Host.Run(1.9f);
        Assert.Empty(calls);
        Host.Run(0.2f);
        Assert.Equal(new[] { "after" }, calls);
    }

    [Fact]
    public void KeyWaitEndsOnItsKeyOrEscapeButNotOnTheFrameItStarts()
    {
        MyCommandController chain = Chain(Step<MyKeyWait>(new { keyCode = KeyCode.Return }), Mark("return"), Step<MyKeyWait>(new { keyCode = KeyCode.Return }), Mark("escape"));
        // Return is already down in the frame the chain starts; the key wait ignores that press,
        // and only a later one ends it.
        Host.Press(KeyCode.Return);
        Host.Frame();
        chain.ExecuteCommand();
        Host.Run(0.5f);
        Assert.Empty(calls);
        Answer(KeyCode.Return, () => calls.Count == 1);
        Host.Run(0.2f);
        // Escape also ends a key wait that is set to Return.
        Answer(KeyCode.Escape, () => calls.Count == 2);
    }

    [Fact]
    public void CommentPlayerOffAndCharacterStatusLetTheChainGoOn()
    {
        // None of these steps adds a label, and each lets the chain reach "after".
        RunChain(Chain(Step<MyComment>(new { comment = "note" }), Step<MyPlayerOff>(), Step<MyCharacterStatus>(), Mark("after")));
        Assert.Equal(new[] { "after" }, calls);
    }

    [Fact]
    public void AnimatorFiresTriggersAndSetsWeightsOrLogsWithoutAnimator()
    {
        Animator animator = Host.Add<Animator>(new GameObject("Body"));
        // The second MyAnimator has no animator: it logs an error and the chain still goes on.
        RunChain(Chain(Step<MyAnimator>(new { animator, triggers = new[] { "Wave" }, layerSettings = new[] { new LayerSetting { layerIndex = 1, weight = 0.5f } } }),
            Step<MyAnimator>(), Mark("after")));
        Assert.Contains("Wave", animator.triggers);
        Assert.Equal(0.5f, animator.GetLayerWeight(1));
        Assert.Contains("[error] MyAnimation: don't set target animator.", Log);
        Assert.Equal(new[] { "after" }, calls);
    }

    [Fact]
    public void MouseSettingSetsTheCursor()
    {
        RunChain(Chain(Step<MyMouseSetting>(new { lockMode = CursorLockMode.Locked, visible = false })));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        RunChain(Chain(Step<MyMouseSetting>(new { lockMode = CursorLockMode.None, visible = true })));
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void ApplicationQuitEndsTheRun()
    {
        RunChain(Chain(Step<MyApplicationQuit>()));
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PlaySEPlaysItsClip()
    {
        RunChain(Chain(Step<MyPlaySE>(new { audioClip = ExampleScene.Clip("chime", 0.5f), volume = 0.5f })));
        // The log line names the clip, the source and the volume.
        Assert.Contains("[sound] plays chime on AudioSource, volume 0.5", Log);
    }

    [Fact]
    public void LoadSceneFadesLoadsTheNamedSceneAndFadesBack()
    {
        GameObject loader = new GameObject("LoadUI");
        GameObject overlay = Host.Object("Overlay", loader.transform);
        var group = Host.Add<CanvasGroup>(overlay, new { alpha = 0f });
        Host.Add<LoadUIScript>(loader, new { loadUIObject = overlay, canvasGroup = group });
        string loaded = null;
        // The handler records the loaded scene's name and builds an object for it; it is removed
        // in finally because sceneLoaded is a static event that outlives the test.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> build = (scene, mode) => { loaded = scene.name; new GameObject("Room2Floor"); };
        SceneManager.sceneLoaded += build;
        try
        {
            MyCommandController chain = Chain(Step<MyLoadScene>(new { sceneName = "Room2" }));
            chain.ExecuteCommand();
            // The overlay shows and fades in before the load, then hides after it.
            Assert.True(Host.RunUntil(() => overlay.activeSelf && group.alpha == 1));
            Assert.True(Host.RunUntil(() => loaded == "Room2" && !overlay.activeSelf));
            // The controller compares equal to null, so its object is gone once the new scene is
            // loaded.
            Assert.True(chain == null);
            Assert.Equal(0, group.alpha);
        }
        finally { SceneManager.sceneLoaded -= build; }
    }

    [Fact]
    public void SaveLoadSavesAndLoadsThroughTheSaveManager()
    {
        // The save flag and guid make the variable part of the save, and the guid is the ES3 key
        // checked below.
        var score = Host.Asset<GlobalVariableIntScriptableObject>("Score", new { save = true, guid = "score" });
        var variables = Host.Asset<GlobalVariableContentScriptableObject>("Variables", new { list = new[] { score } });
        Host.Add<SaveManager>(new GameObject("Save"), new { baseContentScriptableObjects = new BaseContentScriptableObject[] { variables } });
        score.value = 7;
        RunChain(Chain(Step<MySaveLoad>(new { sVType = MySaveLoad.SVType.SAVE })));
        // The key may appear only after some frames, so the test waits for it; loading then brings
        // back 7 over the 0.
        Assert.True(Host.RunUntil(() => ES3.KeyExists("score")));
        score.value = 0;
        RunChain(Chain(Step<MySaveLoad>(new { sVType = MySaveLoad.SVType.LOAD })));
        Assert.Equal(7, score.value);
    }

    [Fact]
    public void EventStateActivatesThenCompletesAnEvent()
    {
        var quest = Host.Asset<EventScriptableObject>("Quest");
        var events = Host.Asset<EventContentScriptableObject>("Events", new { EventList = new List<EventScriptableObject> { quest } });
        Host.Add<SaveManager>(new GameObject("Save"));
        Host.Add<EventManagerScript>(new GameObject("Events"), new { eventContentScriptalObject = events });
        // ACTIVE sets the event Active and COMPLETE sets it Complete; a save manager and an event
        // manager are put in place first.
        RunChain(Chain(Step<MyEventState>(new { eventSO = quest, changeType = EventManagerScript.ChangeType.ACTIVE })));
        Assert.Equal(EventScriptableObject.StateType.Active, quest.stateType);
        RunChain(Chain(Step<MyEventState>(new { eventSO = quest, changeType = EventManagerScript.ChangeType.COMPLETE })));
        Assert.Equal(EventScriptableObject.StateType.Complete, quest.stateType);
    }

    [Fact]
    public void EventStateApplyReachesInactiveEventStates()
    {
        var quest = Host.Asset<EventScriptableObject>("Quest");
        var door = new GameObject("Door");
        Host.Add<EventStateAppearScript>(door, new
        {
            eventStateSets = new[] { new EventStateBaseScript.EventStateSet { eventSO = quest, stateType = EventScriptableObject.StateType.Complete } }
        });
        // After one frame the door is hidden, because the quest isn't Complete yet.
        Host.Frame();
        Assert.False(door.activeSelf);
        quest.stateType = EventScriptableObject.StateType.Complete;
        // MyEventStateApply makes the door's state script check again even though the door is
        // inactive, and the door turns on.
        RunChain(Chain(Step<MyEventStateApply>()));
        Assert.True(door.activeSelf);
    }
}
