/*
 * Builds a small playable scene in code: Build has Make create the data assets, managers and UI,
 * then MakeOpening links command steps into one chain under an OpeningEvent object. Clip, UI, Step
 * and Talk are helpers that make an audio clip, a sized UI object, a step on its own child object,
 * and a talk step with its lines. MakeOpening reads the apple and strength assets that Make stores
 * in fields, so Make must run first. The chain is built from its end backward, so each nextCommand
 * already exists when it is set.
 */
using System.Collections.Generic;
using MyCommands;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The one small scene of the start, built in code as a scene file would hold it: the level's
/// singletons and one command chain that starts on Start (fade in, two talk lines, a menu of two
/// choices each followed by a talk line, then a save).
/// </summary>
public class ExampleScene
{
    public ItemScriptableObject apple;
    public GlobalVariableIntScriptableObject strength;
    public Button[] menuButtons;
    public TextMeshProUGUI talkText;
    /// <summary>
    /// Set only by MakeOpening, so it stays null after Build(false).
    /// </summary>
    public MyCommandController opening;

    /// <summary>The level's singletons and UI, and the opening chain unless told otherwise.</summary>
    public static ExampleScene Build(bool opening = true)
    {
        var scene = new ExampleScene();
        Host.BuildScene(() =>
        {
            scene.Make(opening);
            // With opening false the fade layer also starts at alpha 0; see Make.
            if (opening) scene.MakeOpening();
        });
        return scene;
    }

    /// <summary>
    /// For example Clip("click", 0.2f) asks for 8820 one-channel samples at 44100 Hz; the cast
    /// truncates any fraction of a sample.
    /// </summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    public static GameObject UI(string name, Transform parent, Vector2 position, Vector2 size)
    {
        GameObject go = Host.Object(name, parent);
        Host.Add<RectTransform>(go, new { m_SizeDelta = size });
        // The position is set as a world position, so a child given the same numbers as its
        // parent, like each menu Label, sits on it.
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Each step gets its own child object of chain, so the chain's children list the steps in the
    /// order they were made.
    /// </summary>
    public static T Step<T>(Transform chain, string name, object fields = null) where T : MyCommandBase
        => Host.Add<T>(Host.Object(name, chain), fields);

    public static MyTalkCommands Talk(Transform chain, string name, string message, params string[] lines)
    {
        GameObject go = Host.Object(name, chain);
        var subs = new List<SubCommandBase>();
        // subs.Count before each Add is the line's index, so Talk_Intro's two lines get the guids
        // Talk_Intro-0 and Talk_Intro-1.
        foreach (string line in lines) subs.Add(Host.Add<SubTalk>(go, new { talk = line, guid = name + "-" + subs.Count }));
        return Host.Add<MyTalkCommands>(go, new { message, subCommandBases = subs });
    }

    void Make(bool opening)
    {
        apple = Host.Asset<ItemScriptableObject>("Apple", new { initialItemName = "Apple", guid = "item-apple" });
        strength = Host.Asset<GlobalVariableIntScriptableObject>("Strength", new { guid = "gv-strength", save = true, maxValueCheckFlag = true, maxValue = 99 });
        var variables = Host.Asset<GlobalVariableContentScriptableObject>("Variables", new { list = new[] { strength } });
        var items = Host.Asset<ItemContentScriptableObject>("Items", new { itemList = new[] { apple } });
        var events = Host.Asset<EventContentScriptableObject>("Events");

        GameObject system = Host.Object("GameSystem");
        Host.Add<AudioManager>(Host.Object("AudioManager"));
        Host.Add<CSVImporter>(system);
        // SaveManager gets the variable, event and item content assets made above, which hold the
        // same strength and apple that the opening's steps change.
        Host.Add<SaveManager>(system, new { loadInAwake = true, baseContentScriptableObjects = new BaseContentScriptableObject[] { variables, events, items } });
        Host.Add<ItemManager>(system, new { itemGetClip = Clip("item_get", 1f) });
        Host.Add<EventManagerScript>(system, new { eventContentScriptalObject = events });
        Host.Add<EventSystem>(Host.Object("EventSystem"));

        // A 1920x1080 canvas centred at (960, 540) spans 0 to 1920 by 0 to 1080, the range the
        // positions below are given in.
        Transform canvas = UI("Canvas", null, new Vector2(960, 540), new Vector2(1920, 1080)).transform;
        Host.Add<Canvas>(canvas.gameObject);

        GameObject talk = UI("TalkUI", canvas, new Vector2(960, 180), new Vector2(1600, 240));
        talkText = Host.Add<TextMeshProUGUI>(UI("TalkText", talk.transform, new Vector2(960, 180), new Vector2(1500, 200)));
        Host.Add<TalkUIScript>(talk, new { TalkText = talkText, fadeTime = 0.25f, typeDuration = 0.04f });

        GameObject menu = UI("MenuUI", canvas, new Vector2(960, 540), new Vector2(600, 400));
        menuButtons = new Button[2];
        for (int i = 0; i < menuButtons.Length; i++)
        {
            // Button 0 sits at y 600 and button 1 at 480; centres 120 apart with a height of 90
            // leave a gap of 30.
            GameObject button = UI("MenuButton" + i, menu.transform, new Vector2(960, 600 - 120 * i), new Vector2(500, 90));
            Host.Add<Image>(button);
            menuButtons[i] = Host.Add<Button>(button);
            Host.Add<TextMeshProUGUI>(UI("Label", button.transform, new Vector2(960, 600 - 120 * i), new Vector2(480, 80)));
            button.SetActive(false);
        }
        Host.Add<MenuUIScript>(menu, new { buttons = menuButtons, audioClip = Clip("click", 0.2f), barFadeTime = 0.25f });

        GameObject fade = UI("FadeUI", canvas, new Vector2(960, 540), new Vector2(1920, 1080));
        // Alpha starts at 1 when the opening's one-second fade-in will run and at 0 otherwise;
        // blocksRaycasts false keeps this full-screen layer from taking clicks meant for the menu
        // buttons.
        Host.Add<CanvasGroup>(fade, new { alpha = opening ? 1f : 0f, blocksRaycasts = false });
        Host.Add<FadeUIScript>(fade);
    }

    void MakeOpening()
    {
        // Run order: the controller on Start, FadeIn, Talk_Intro, Choice, then GetApple or Train,
        // its talk line, and Save.
        Transform chain = Host.Object("OpeningEvent").transform;
        MySaveLoad save = Step<MySaveLoad>(chain, "Save", new { sVType = MySaveLoad.SVType.SAVE });

        MyTalkCommands appleTalk = Talk(chain, "Talk_Apple", "apple", "You put the apple in your bag.");
        // Both branches end on the same Save step.
        appleTalk.nextCommand = save;
        GameObject getApple = Host.Object("GetApple", chain);
        SubGetItem getItem = Host.Add<SubGetItem>(getApple, new { itemSO = apple, num = 1 });
        // Added on the same object as the SubGetItem it runs, where the Choice menu item later
        // finds it with GetComponent.
        Host.Add<MySubCommands>(getApple, new { subCommandBases = new List<SubCommandBase> { getItem }, nextCommand = appleTalk });

        MyTalkCommands strengthTalk = Talk(chain, "Talk_Strength", "strength", "Ten push-ups. Your strength went up by one.");
        strengthTalk.nextCommand = save;
        GameObject train = Host.Object("Train", chain);
        SubSetGVInt addStrength = Host.Add<SubSetGVInt>(train, new { intSO = strength, calcType = 1, value = 1 });
        Host.Add<MySubCommands>(train, new { subCommandBases = new List<SubCommandBase> { addStrength }, nextCommand = strengthTalk });

        MyMenu choice = Step<MyMenu>(chain, "Choice", new
        {
            menuItems = new[]
            {
                new MyMenu.MenuItem { menuName = "Take the apple", nextCommand = getApple.GetComponent<MySubCommands>() },
                new MyMenu.MenuItem { menuName = "Do push-ups", nextCommand = train.GetComponent<MySubCommands>() },
            }
        });
        MyTalkCommands intro = Talk(chain, "Talk_Intro", "intro", "Morning. The cottage is quiet.", "What will you do first?");
        intro.nextCommand = choice;
        GameObject fadeIn = Host.Object("FadeIn", chain);
        SubFade subFade = Host.Add<SubFade>(fadeIn, new { fadeType = SubFade.Type.IN, fadeTime = 1f });
        MySubCommands fadeStep = Host.Add<MySubCommands>(fadeIn, new { subCommandBases = new List<SubCommandBase> { subFade }, nextCommand = intro });
        // Added last, on the chain's root object, with nextCommand pointing at the fade-in step.
        opening = Host.Add<MyCommandController>(chain.gameObject, new { executeType = MyCommandController.OnExecuteType.OnStart, nextCommand = fadeStep });
    }
}
