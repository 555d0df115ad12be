/*
 * Exercises the save layer. It covers global variables that clamp, raise their change event and
 * write themselves under their guid; the MyEasySave wrapper's logging and defaults for missing
 * data; and the SaveManager, which runs content saves on a thread and restores or resets
 * variables, events and items. Values are read back either straight from ES3 or by rebuilding
 * assets after Host.Reset with loadStart or loadInAwake set. HeldContent blocks inside Save so the
 * test can observe the save thread while it is still running.
 */
using System.Collections.Generic;
using System.Threading;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Global variables, MyEasySave, the SaveManager and its contents.</summary>
public class SaveTests : Play
{
    /// <summary>A content whose Save blocks until released, to catch the save thread alive.</summary>
    public class HeldContent : BaseContentScriptableObject
    {
        /// <summary>
        /// The test sets this to let a blocked Save finish. Wait gives up after 5000 ms, so a save
        /// left unreleased still ends.
        /// </summary>
        public readonly ManualResetEventSlim release = new ManualResetEventSlim();
        public int saves;
        public override void Save()
        {
            // Interlocked is used because Save runs on the save thread while the test polls the
            // count from its own thread.
            Interlocked.Increment(ref saves);
            release.Wait(5000);
        }
    }

    [Fact]
    public void SetValueClampsToTheMaximumRaisesTheChangeEventAndSavesUnderTheGuid()
    {
        // maxValueCheckFlag turns the clamp on: setValue(15) with maxValue 10 keeps 10, raises
        // valueChangeEvent once and saves 10 under "hp".
        var hp = Host.Asset<GlobalVariableIntScriptableObject>("HP", new { guid = "hp", save = true, maxValueCheckFlag = true, maxValue = 10, valueChangeEvent = Raised("changed") });
        hp.setValue(15);
        Assert.Equal(10, hp.value);
        Assert.Equal(new[] { "changed" }, calls);
        Assert.Equal(10, ES3.Load<int>("hp"));
        // Without maxValueCheckFlag the same maxValue of 10 does not clamp, so 15 is kept.
        var free = Host.Asset<GlobalVariableIntScriptableObject>("Free", new { maxValue = 10 });
        free.setValue(15);
        Assert.Equal(15, free.value);
    }

    [Fact]
    public void EveryKindOfVariableSavesItselfAndLoadsOnEnable()
    {
        Host.Asset<GlobalVariableBoolScriptableObject>("B", new { guid = "b", save = true }).setValue(true);
        Host.Asset<GlobalVariableIntScriptableObject>("I", new { guid = "i", save = true }).setValue(4);
        var f = Host.Asset<GlobalVariableFloatScriptableObject>("F", new { guid = "f", save = true, initialValue = 1f });
        // The initial 1 plus 0.5 gives the 1.5 read back after the reload.
        f.addValue(0.5f);
        Host.Asset<GlobalVariableStringScriptableObject>("S", new { guid = "s", save = true }).setValue("hello");
        Host.Asset<GlobalVariableVector3ScriptableObject>("V", new { guid = "v", save = true }).setValue(new Vector3(1, 2, 3));
        // A Vector3 is stored as a JSON string with x, y and z fields.
        Assert.Equal("{\"x\":1.0,\"y\":2.0,\"z\":3.0}", ES3.Load<string>("v"));
        // Everything is rebuilt after Reset with loadStart, so each value asserted below must come
        // from storage.
        Host.Reset();
        Assert.True(Host.Asset<GlobalVariableBoolScriptableObject>("B", new { guid = "b", save = true, loadStart = true }).value);
        Assert.Equal(4, Host.Asset<GlobalVariableIntScriptableObject>("I", new { guid = "i", save = true, loadStart = true }).value);
        Assert.Equal(1.5f, Host.Asset<GlobalVariableFloatScriptableObject>("F", new { guid = "f", save = true, loadStart = true }).value);
        Assert.Equal("hello", Host.Asset<GlobalVariableStringScriptableObject>("S", new { guid = "s", save = true, loadStart = true }).value);
        Assert.True(new Vector3(1, 2, 3) == Host.Asset<GlobalVariableVector3ScriptableObject>("V", new { guid = "v", save = true, loadStart = true }).value);
        // Fresh shares the guid "i" but has no save flag, so the 4 stored under "i" is not picked
        // up and the initial 0 stays.
        Assert.Equal(0, Host.Asset<GlobalVariableIntScriptableObject>("Fresh", new { guid = "i", initialValue = 0, loadStart = true }).value);
        // Nothing is stored under "new", so the initial 3 stays. The log check below shows that no
        // missing-key error is written in this case.
        Assert.Equal(3, Host.Asset<GlobalVariableIntScriptableObject>("New", new { guid = "new", save = true, initialValue = 3, loadStart = true }).value);
        Assert.DoesNotContain("not found load key", Log);
    }

    [Fact]
    public void MyEasySaveLogsAndGivesTheDefaultForAMissingFileOrKey()
    {
        // A missing key gives the type's default: 0 for int and null for SaveEvent. The first load
        // runs before any file exists and the second after "one" was saved, so the same error line
        // is expected twice.
        Assert.Equal(0, MyEasySave<int>.Load("nothing"));
        MyEasySave<int>.Save("one", 1);
        Assert.Null(MyEasySave<SaveEvent>.Load("nothing"));
        Assert.Equal(2, Regex("[error] not found load key:nothing"));
        Assert.Equal(1, MyEasySave<int>.Load("one"));
    }

    /// <summary>
    /// Counts literal occurrences of the text in the log. Escaping makes the square brackets match
    /// as characters.
    /// </summary>
    int Regex(string text) => System.Text.RegularExpressions.Regex.Matches(Log, System.Text.RegularExpressions.Regex.Escape(text)).Count;

    [Fact]
    public void SaveRunsOnAThreadAndASaveAskedWhileTheLastIsAliveWaitsForIt()
    {
        var held = Host.Asset<HeldContent>("Held");
        var manager = Host.Add<SaveManager>(new GameObject("Save"), new { baseContentScriptableObjects = new BaseContentScriptableObject[] { held } });
        // The first save blocks inside HeldContent.Save because release is still unset.
        manager.save();
        Assert.True(SpinWait.SpinUntil(() => held.saves == 1, 2000));
        // A pool thread releases the first save after 100 ms, while the second save is already
        // asked. A count of 2 shows that the second save ran after the first ended instead of
        // being dropped.
        ThreadPool.QueueUserWorkItem(_ => { Thread.Sleep(100); held.release.Set(); });
        manager.save();
        Assert.True(SpinWait.SpinUntil(() => held.saves == 2, 2000));
    }

    [Fact]
    public void SaveLoadAndResetCoverVariablesEventsAndItems()
    {
        var gold = Host.Asset<GlobalVariableIntScriptableObject>("Gold", new { guid = "gold", save = true, initialValue = 5 });
        var quest = Host.Asset<EventScriptableObject>("Quest", new { guid = "quest" });
        var apple = Host.Asset<ItemScriptableObject>("Apple", new { guid = "apple", initialNum = 1 });
        var contents = new BaseContentScriptableObject[]
        {
            Host.Asset<GlobalVariableContentScriptableObject>("Variables", new { list = new[] { gold } }),
            Host.Asset<EventContentScriptableObject>("Events", new { EventList = new List<EventScriptableObject> { quest } }),
            Host.Asset<ItemContentScriptableObject>("Items", new { itemList = new[] { apple } }),
        };
        var manager = Host.Add<SaveManager>(new GameObject("Save"), new { baseContentScriptableObjects = contents });
        // gold moves from 5 to 8, the quest becomes Active and apple goes from 1 to 3 through
        // add(2).
        gold.value = 8;
        quest.stateType = EventScriptableObject.StateType.Active;
        apple.add(2);
        manager.save();
        // The save runs on a thread, so the test waits for the "apple" key to appear before going
        // on.
        Assert.True(SpinWait.SpinUntil(() => ES3.KeyExists("apple"), 2000));

        // Reset puts the initial values back: 5, NonActive, 1 and no possession.
        manager.Reset();
        Assert.Equal((5, EventScriptableObject.StateType.NonActive, 1, false), (gold.value, quest.stateType, apple.num, apple.possession));

        Host.Reset();
        // The rebuilt assets get no initial values, and loadInAwake makes the new manager load
        // while it is added. The 8, Active, 3 and possession asserted below therefore come from
        // the earlier save.
        gold = Host.Asset<GlobalVariableIntScriptableObject>("Gold", new { guid = "gold", save = true });
        quest = Host.Asset<EventScriptableObject>("Quest", new { guid = "quest" });
        apple = Host.Asset<ItemScriptableObject>("Apple", new { guid = "apple" });
        Host.Add<SaveManager>(new GameObject("Save"), new
        {
            loadInAwake = true,
            baseContentScriptableObjects = new BaseContentScriptableObject[]
            {
                Host.Asset<GlobalVariableContentScriptableObject>("Variables", new { list = new[] { gold } }),
                Host.Asset<EventContentScriptableObject>("Events", new { EventList = new List<EventScriptableObject> { quest } }),
                Host.Asset<ItemContentScriptableObject>("Items", new { itemList = new[] { apple } }),
            }
        });
        Assert.Equal((8, EventScriptableObject.StateType.Active, 3, true), (gold.value, quest.stateType, apple.num, apple.possession));
    }

    [Fact]
    public void EventContentSavesOnlySavedValidEventsWithTheirCoEventsAndLoadsOnlyKeysThatExist()
    {
        var child = Host.Asset<EventScriptableObject>("Child", new { guid = "child" });
        var invalid = Host.Asset<EventScriptableObject>("Invalid", new { guid = "invalid", valid = false });
        // Only events with save left on are written, and a parent writes its coEvents too, except
        // one whose valid is false. Here parent and child are stored, while invalid and unsaved
        // are not.
        var parent = Host.Asset<EventScriptableObject>("Parent", new { guid = "parent", coEventList = new List<EventScriptableObject> { child, invalid } });
        var unsaved = Host.Asset<EventScriptableObject>("Unsaved", new { guid = "unsaved", save = false });
        var events = Host.Asset<EventContentScriptableObject>("Events", new { EventList = new List<EventScriptableObject> { parent, unsaved } });
        child.stateType = EventScriptableObject.StateType.Complete;
        events.Save();
        Assert.True(ES3.KeyExists("parent") && ES3.KeyExists("child"));
        Assert.False(ES3.KeyExists("invalid") || ES3.KeyExists("unsaved"));
        child.stateType = unsaved.stateType = EventScriptableObject.StateType.Active;
        // Load touches only keys that exist. So child returns to Complete, unsaved keeps Active,
        // and no error is logged for the absent keys.
        events.Load();
        Assert.Equal(EventScriptableObject.StateType.Complete, child.stateType);
        Assert.Equal(EventScriptableObject.StateType.Active, unsaved.stateType);
        Assert.Equal(0, Regex("[error]"));
    }
}
