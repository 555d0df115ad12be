/*
 * Checks memo investigation, the number lock, notes and the character window by wiring their
 * scripts to virtual cameras, item and event assets and talk commands, then clicking objects and
 * calling UI methods in order. Opening a memo, the lock or a character raises its camera to
 * priority 999, and closing drops it back to 0. The talk checks build the example scene, register
 * lines with Says or the scene's Talk helper, and wait until the scene's talk text shows the
 * expected line.
 */
using System.Collections.Generic;
using Cinemachine;
using MyCommands;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Memo investigation, the number lock, notes and the character UI, run from their start.</summary>
public class MemoTests : Play
{
    /// <summary>
    /// Virtual cameras start at priority 0 so the raise to 999 on opening is visible.
    /// </summary>
    static CinemachineVirtualCamera Camera(string name) => Host.Add<CinemachineVirtualCamera>(new GameObject(name), new { m_Priority = 0 });

    /// <summary>
    /// Gives the object talk commands under message that speak one line; the memo check picks the
    /// ones on the checked character.
    /// </summary>
    static void Says(GameObject on, string message, string line)
    {
        SubTalk talk = Host.Add<SubTalk>(on, new { talk = line });
        Host.Add<MyTalkCommands>(on, new { message, subCommandBases = new List<SubCommandBase> { talk } });
    }

    [Fact]
    public void MemoClickOpensTheMemoWithItsCameraAndASecondOpenClosesTheFirst()
    {
        MemoUIScript ui = ItemTests.MemoUI(new GameObject("MemoUI"));
        var vase = Host.Asset<MemoScriptableObject>("Vase", new { memoName = "Vase", memo = "An old vase.", weight = 2.5f });
        CinemachineVirtualCamera first = Camera("First"), second = Camera("Second");
        GameObject shelf = Host.Object("Shelf", null, new Vector3(0, 1.2f, 0));
        // The memo asset has no height, and the 1.2m shown later matches the shelf's y position.
        RayCastMemoObject vaseObject = Host.Add<RayCastMemoObject>(shelf, new { memoSO = vase, virtualCamera = first });
        RayCastMemoObject other = Host.Add<RayCastMemoObject>(new GameObject("Other"), new { memoSO = vase, virtualCamera = second });
        Host.Frame();
        Assert.False(ui.gameObject.activeSelf);
        // Opening shows the memo's name, text, height and weight and raises its camera; opening a
        // second memo lowers the first camera and raises the second.
        vaseObject.leftClickAction();
        Assert.True(ui.on && ui.gameObject.activeSelf);
        Assert.Equal("\"Vase\"\n\"An old vase.\"\n\"1.2m\"\n\"2.5Kg\"\n", Program.Read());
        Assert.Equal(999, first.Priority);
        other.leftClickAction();
        Assert.Equal((0, 999), (first.Priority, second.Priority));
        // Closing lowers the open camera and hides the window.
        ui.offUI();
        Assert.Equal(0, second.Priority);
        Assert.False(ui.gameObject.activeSelf);
    }

    [Fact]
    public void MemoCheckTalksOfReachOrWeightOnTheCheckedCharacterElseRaisesTheCheck()
    {
        ExampleScene scene = ExampleScene.Build(opening: false);
        ItemTests.MemoUI(new GameObject("MemoUI"));
        var checking = Host.Asset<GlobalVariableBoolScriptableObject>("Checking");
        Host.Add<GameManager>(new GameObject("GameManager"), new { checkBool = checking });
        // A matching message on another object must not be the one spoken.
        Says(new GameObject("Elsewhere"), "height", "Wrong speaker.");
        GameObject hana = new GameObject("Hana");
        var hanaSO = Host.Asset<CharacterBaseScriptableObject>("Hana", new { height = 150f, power = 5f });
        RayCastCharacterObject character = Host.Add<RayCastCharacterObject>(hana, new { characterSO = hanaSO });
        Says(hana, "height", "Too high for me.");
        Says(hana, "weight", "Too heavy.");
        Says(hana, "look", "Someone used this.");
        var vase = Host.Asset<MemoScriptableObject>("Vase", new { weight = 6f });
        GameObject shelf = Host.Object("Shelf", null, new Vector3(0, 2, 0));
        RayCastMemoObject memo = Host.Add<RayCastMemoObject>(shelf, new { memoSO = vase, talkMessage = "look" });
        Host.Frame();
        // Starting a check with Hana sets the shared checking flag, so the later memo clicks
        // answer in her lines.
        GameManager.Instance.check(true, character);
        Assert.True(checking.value);

        // Clicks the memo, runs its click action, waits for the expected line and presses Space
        // until the commands finish.
        void Check(string heard)
        {
            memo.leftClickAction();
            MemoUIScript.Instance.clickAction();
            Assert.True(Host.RunUntil(() => scene.talkText.text == heard));
            Answer(KeyCode.Space, () => !MyCommandExecuter.Instance.runtime);
        }
        // Hana has height 150 and power 5. At y 2 the vase is out of her reach; at 1.8 it is in
        // reach, but weight 6 is above power 5; at weight 5 it passes and the memo's own look talk
        // plays.
        Check("Too high for me.");
        shelf.transform.position = new Vector3(0, 1.8f, 0);
        Check("Too heavy.");
        vase.weight = 5;
        Check("Someone used this.");
    }

    [Fact]
    public void MemoCheckItemMarksItDoneRunsItsEventTakesTheItemAndResetsStates()
    {
        var power = Host.Asset<EventScriptableObject>("Power", new { initialStateType = EventScriptableObject.StateType.Active });
        var fuse = Host.Asset<ItemScriptableObject>("Fuse", new { initialNum = 1 });
        Host.Add<SaveManager>(new GameObject("Save"));
        Host.Add<ItemManager>(new GameObject("Items"));
        Host.Add<EventManagerScript>(new GameObject("Events"), new { eventContentScriptalObject = Host.Asset<EventContentScriptableObject>("Events") });
        GameObject lamp = new GameObject("Lamp");
        // Lamp appears once power is Complete.
        Host.Add<EventStateAppearScript>(lamp, new { eventStateSets = new[] { new EventStateBaseScript.EventStateSet { eventSO = power, stateType = EventScriptableObject.StateType.Complete } } });
        Host.Add<EventStateManager>(new GameObject("States"));
        MemoUIScript ui = ItemTests.MemoUI(new GameObject("MemoUI"));
        var box = Host.Asset<MemoScriptableObject>("Fuse box", new
        {
            memoItems = new[] { new MemoScriptableObject.MemoItem { itemSO = fuse, reduceItem = true, eventSO = power, eventType = MemoScriptableObject.EventType.COMPLETE } }
        });
        Host.Frame();
        Assert.False(lamp.activeSelf);
        // With no memo set the fuse is refused. Once the fuse box memo is open it is accepted: its
        // event completes, reduceItem takes the one fuse and the lamp appears.
        Assert.False(ui.checkItem(fuse));
        ui.setMemo(box);
        Assert.True(ui.checkItem(fuse));
        Assert.Equal((EventScriptableObject.StateType.Complete, 0), (power.stateType, fuse.num));
        Assert.True(lamp.activeSelf);
        // After the check the memo counts one item overall and zero when asked with true.
        Assert.Equal((1, 0), (box.memoItemCount(), box.memoItemCount(true)));
    }

    [Fact]
    public void NumberLockWrapsItsDigitsAndOpensOnTheRightCode()
    {
        ExampleScene scene = ExampleScene.Build(opening: false);
        ExampleScene.Talk(null, "Wrong", "num_ng", "It does not open.");
        GameObject lockUI = new GameObject("NumberUI");
        var digits = System.Array.ConvertAll(new[] { 0, 1, 2 }, i => Host.Add<TextMeshProUGUI>(Host.Object("Digit" + i, lockUI.transform)));
        var ui = Host.Add<NumberUIScript>(lockUI, new { texts = digits, upClip = ExampleScene.Clip("up", 0.1f) });
        CinemachineVirtualCamera view = Camera("View");
        var opened = new UnityEngine.Events.UnityEvent();
        opened.AddListener(() => calls.Add("opened"));
        // The code is 1, 0, 9, and the digits start at 0.
        RayCastNumObject safe = Host.Add<RayCastNumObject>(new GameObject("Safe"), new { anss = new[] { 1, 0, 9 }, addAction = opened, virtualCamera = view });
        Host.Frame();
        Assert.False(lockUI.activeSelf);
        safe.leftClickAction();
        Assert.True(lockUI.activeSelf);
        Assert.Equal(999, view.Priority);
        // Adding at digit 0 gives 1 and subtracting at digit 2 wraps 0 to 9, so the check matches
        // and runs the added action.
        ui.addNum(0);
        ui.subtractNum(2);
        ui.check();
        Assert.Equal(new[] { "opened" }, calls);
        Assert.Contains("[sound] plays up", Log);
        // Ten adds bring digit 0 back round to 1; one subtract makes it 0, so 0 0 9 fails and the
        // wrong-code line is talked.
        for (int i = 0; i < 10; i++) ui.addNum(0);
        Assert.Equal("1", digits[0].text);
        ui.subtractNum(0);
        ui.check();
        Assert.True(Host.RunUntil(() => scene.talkText.text == "It does not open."));
        // Closing lowers the lock's camera and hides the lock UI.
        ui.close();
        Assert.Equal(0, view.Priority);
        Assert.False(lockUI.activeSelf);
    }

    [Fact]
    public void NotesMakeAPagePerNoteAndGetNoteShowsItAndTogglesThePage()
    {
        var diary = Host.Asset<NoteScriptableObject>("Diary", new { noteTitle = "Diary", noteText = "Day one.", noteMemo = "Mine.", get = true });
        var letter = Host.Asset<NoteScriptableObject>("Letter", new { noteTitle = "Letter", noteText = "Dear you.", noteMemo = "Found it." });
        GameObject ui = new GameObject("NoteUI");
        TextMeshProUGUI Line(string name) => Host.Add<TextMeshProUGUI>(Host.Object(name, ui.transform));
        GameObject page = Host.Object("Page", ui.transform);
        Transform pages = Host.Object("Pages", ui.transform).transform;
        Host.Add<NoteUIScript>(ui, new
        {
            noteScriptableObjects = new[] { diary, letter }, titleTMP = Line("Title"), noteTMP = Line("Text"), memoTMP = Line("Memo"),
            pagePrefab = Host.Prefab("PagePrefab"), pageParent = pages, pageObject = page,
            showClip = ExampleScene.Clip("open", 0.1f), closeClip = ExampleScene.Clip("close", 0.1f),
        });
        Host.Frame();
        // One page per note is made; only the page of the diary, already got, starts active, and
        // the page view starts closed.
        Assert.Equal((2, true, false), (pages.childCount, pages.GetChild(0).gameObject.activeSelf, pages.GetChild(1).gameObject.activeSelf));
        Assert.False(page.activeSelf);
        // Getting the letter marks it got, activates its page, shows its title, text and memo and
        // plays the open clip; getting it again closes the page view with the close clip.
        NoteUIScript.Instance.getNote(letter);
        Assert.True(letter.get && page.activeSelf && pages.GetChild(1).gameObject.activeSelf);
        Assert.Equal("\"Letter\"\n\"Dear you.\"\n\"Found it.\"\n", Program.Read());
        Assert.Contains("[sound] plays open", Log);
        NoteUIScript.Instance.getNote(letter);
        Assert.False(page.activeSelf);
        Assert.Contains("[sound] plays close", Log);
    }

    [Fact]
    public void CharacterClickOpensTheCharacterUIAndOffUIClosesIt()
    {
        GameObject ui = new GameObject("CharacterUI");
        // The close event is raised once at start, before any click, which is why calls begins
        // with close.
        Host.Add<CharacterUIScript>(ui, new { openGameEvent = Raised("open"), closeGameEvent = Raised("close"), showClip = ExampleScene.Clip("show", 0.1f) });
        CinemachineVirtualCamera view = Camera("View");
        RayCastCharacterObject hana = Host.Add<RayCastCharacterObject>(new GameObject("Hana"), new { characterSO = Host.Asset<CharacterBaseScriptableObject>("Hana"), virtualCamera = view });
        Host.Frame();
        Assert.False(ui.activeSelf);
        // Clicking the character shows the window, raises its camera and plays the show clip;
        // offUI hides it, lowers the camera and raises close.
        hana.leftClickAction();
        Assert.True(ui.activeSelf && CharacterUIScript.Instance.on);
        Assert.Equal(999, view.Priority);
        Assert.Contains("[sound] plays show", Log);
        CharacterUIScript.Instance.offUI();
        Assert.False(ui.activeSelf);
        Assert.Equal(0, view.Priority);
        Assert.Equal(new[] { "close", "open", "close" }, calls);
    }
}
