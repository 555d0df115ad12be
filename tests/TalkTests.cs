using System.Collections.Generic;
using MyCommands;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Talk steps, sub talk lines and the talk executer, run from their start.</summary>
public class TalkTests : Play
{
    /// <summary>
    /// Set by TalkUI so tests can check the portrait and the sub image.
    /// </summary>
    Image characterImage, subImage;

    TextMeshProUGUI TalkUI(bool portraitGroup = true)
    {
        GameObject ui = new GameObject("TalkUI");
        TextMeshProUGUI text = Host.Add<TextMeshProUGUI>(Host.Object("Text", ui.transform));
        characterImage = Host.Add<Image>(Host.Object("Character", ui.transform));
        if (portraitGroup) Host.Add<CanvasGroup>(characterImage.gameObject);
        subImage = Host.Add<Image>(Host.Object("SubImage", ui.transform));
        // typeDuration is 0.05 s per character: the typing test catches "Hi there" with 3
        // characters shown, and all 8 are shown a second later. fadeTime 0.1 s is why 0.3 s is
        // enough for the portrait to fade out.
        Host.Add<TalkUIScript>(ui, new { TalkText = text, characterImage, subImage, fadeTime = 0.1f, typeDuration = 0.05f });
        return text;
    }

    /// <summary>
    /// The message is the name that the executer and MyCallTalk look the talk up by. The lines run
    /// in list order.
    /// </summary>
    static MyTalkCommands Talk(GameObject on, string message, params SubCommandBase[] lines)
        => Host.Add<MyTalkCommands>(on, new { message, subCommandBases = new List<SubCommandBase>(lines) });

    [Fact]
    public void TalkTypesEachLineAndWaitsForAClickOrSpace()
    {
        TextMeshProUGUI text = TalkUI();
        MyCommandController chain = Chain(ExampleScene.Talk(null, "Talk", "hello", "Hi there", "Bye"));
        chain.ExecuteCommand();
        // Typing is caught part way, with 3 of the 8 characters visible.
        Assert.True(Host.RunUntil(() => text.text == "Hi there" && text.maxVisibleCharacters == 3));
        Host.Run(1);
        Assert.Equal(("Hi there", 8), (text.text, text.maxVisibleCharacters));
        // A click advances the first line, and Space ends the last. After that the UI is no longer
        // talking and its CanvasGroup alpha is 0.
        Host.Click(5, 5);
        Assert.True(Host.RunUntil(() => text.text == "Bye"));
        Answer(KeyCode.Space, () => !chain.runtime);
        Assert.False(TalkUIScript.Instance.talking);
        Assert.Equal(0, TalkUIScript.Instance.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void TalkWaitsWhileAnotherTalkShows()
    {
        TextMeshProUGUI text = TalkUI();
        MyCommandController first = Chain(ExampleScene.Talk(null, "A", "a", "First"));
        MyCommandController second = Chain(ExampleScene.Talk(null, "B", "b", "Second"));
        // Both talks start on the same frame. The second stays hidden until the first is dismissed
        // with Space and only then shows "Second".
        first.ExecuteCommand();
        second.ExecuteCommand();
        Host.Run(1);
        Assert.Equal("First", text.text);
        Answer(KeyCode.Space, () => text.text == "Second");
    }

    [Fact]
    public void SubTalkShowsTheTranslationTheCharacterAndItsFaceWithLipSync()
    {
        // The id column "line-1" matches the guid of the first SubTalk, and <LF> in the text
        // becomes a line break in what is shown.
        Translation("talk.csv", "-,1,line-1,Bonjour<LF>monde,-,-,-");
        Host.Add<CSVImporter>(new GameObject("CSV"), new { fileNames = new[] { "talk.csv" } });
        TextMeshProUGUI text = TalkUI();
        Sprite portrait = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        var hana = Host.Asset<CharacterBaseScriptableObject>("Hana", new { characterSprite = portrait });
        // Eye textures come first open, then shut, and the open one is shown when the face is
        // chosen. The mouth shows mouthOpen while speaking and mouthShut once the line is over.
        Texture open = new Texture2D(1, 1), shut = new Texture2D(1, 1), mouthShut = new Texture2D(1, 1), mouthOpen = new Texture2D(1, 1);
        var smile = Host.Asset<FaceControlScriptableObject>("Smile", new
        {
            faceTag = "smile",
            faceSO = Host.Asset<FaceScriptableObject>("Eyes", new { textures = new[] { open, shut } }),
            mouthSO = Host.Asset<FaceScriptableObject>("Mouth", new { textures = new[] { mouthShut, mouthOpen } }),
        });
        Material face = new Material("Face"), mouth = new Material("Mouth");
        GameObject body = new GameObject("Hana");
        Host.Add<FaceScript>(Host.Object("Head", body.transform), new { materialFace = face, materialMouth = mouth });
        Host.Add<CharacterBaseScript>(body, new { characterSO = hana });
        GameObject line = new GameObject("Line");
        // The first line's text "Hello" is replaced by the translation found through its guid. The
        // second line has no character, so the portrait is expected to fade.
        MyCommandController chain = Chain(Talk(line, "hello", Host.Add<SubTalk>(line, new { talk = "Hello", guid = "line-1", characterSO = hana, selectFaceType = smile }),
            Host.Add<SubTalk>(line, new { talk = "Narration" })));
        chain.ExecuteCommand();
        Assert.True(Host.RunUntil(() => text.text == "Bonjour\nmonde"));
        Assert.Same(portrait, characterImage.sprite);
        Assert.Same(open, face.GetTexture("_MainTex"));
        Assert.True(Host.RunUntil(() => mouth.GetTexture("_MainTex") == mouthOpen));
        Answer(KeyCode.Space, () => text.text == "Narration");
        // On the narration line the mouth is back to shut. After 0.3 s, past the 0.1 s fade, the
        // portrait's alpha is 0.
        Assert.Same(mouthShut, mouth.GetTexture("_MainTex"));
        Host.Run(0.3f);
        Assert.Equal(0, characterImage.GetComponent<CanvasGroup>().alpha);
        Answer(KeyCode.Space, () => !chain.runtime);
    }

    [Fact]
    public void ACharacterLineRunsWithNoFaceChosenAndNoCanvasGroupOnThePortrait()
    {
        TalkUI(portraitGroup: false);
        var hana = Host.Asset<CharacterBaseScriptableObject>("Hana");
        GameObject body = new GameObject("Hana");
        // The head has only a mouth material, no face is chosen and the portrait has no
        // CanvasGroup. Both lines must still run with no exception in the log.
        Host.Add<FaceScript>(Host.Object("Head", body.transform), new { materialMouth = new Material("Mouth") });
        Host.Add<CharacterBaseScript>(body, new { characterSO = hana });
        GameObject line = new GameObject("Line");
        MyCommandController chain = Chain(Talk(line, "hm", Host.Add<SubTalk>(line, new { talk = "Hm", characterSO = hana }),
            Host.Add<SubTalk>(line, new { talk = "Yes", characterSO = hana })));
        chain.ExecuteCommand();
        Host.Run(0.2f);
        Answer(KeyCode.Space, () => TalkUIScript.Instance.TalkText.text == "Yes");
        Answer(KeyCode.Space, () => !chain.runtime);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void HeldTabSkipsALineAndWithoutWaitKeyTheLineTimesOut()
    {
        TextMeshProUGUI text = TalkUI();
        GameObject lines = new GameObject("Lines");
        MyCommandController chain = Chain(Talk(lines, "t",
            Host.Add<SubTalk>(lines, new { talk = "Skipped" }),
            Host.Add<SubTalk>(lines, new { talk = "Timed", waitKey = false, timeOut = 1f })));
        chain.ExecuteCommand();
        Assert.True(Host.RunUntil(() => text.text == "Skipped"));
        // Holding Tab skips "Skipped" within 0.5 s with no key press.
        Host.Hold(KeyCode.Tab);
        Assert.True(Host.RunUntil(() => text.text == "Timed", 0.5f));
        Host.Release(KeyCode.Tab);
        // "Timed" needs no key and times out after 1 s, so the chain is still running 0.8 s after
        // Tab is released and ends within a further second.
        Host.Run(0.8f);
        Assert.True(chain.runtime);
        Assert.True(Host.RunUntil(() => !chain.runtime, 1f));
    }

    [Fact]
    public void SubTalkSubImageShowsAndHidesTheSubImage()
    {
        TalkUI();
        Sprite map = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        // Each chain runs to its end. The sub image's object is switched on with the given sprite,
        // and on false switches it off.
        RunChain(Chain(Subs(Sub<SubTalkSubImage>(new { sprite = map }))));
        Assert.True(subImage.gameObject.activeSelf);
        Assert.Same(map, subImage.sprite);
        RunChain(Chain(Subs(Sub<SubTalkSubImage>(new { on = false }))));
        Assert.False(subImage.gameObject.activeSelf);
    }

    MyTalkCommands Spoken(string message, GameObject on = null)
    {
        on = on ?? new GameObject(message);
        // A one-line talk that needs no key and times out after 0.2 s. A MyCommandController on
        // the same object records its start and end events in calls. The executer is expected to
        // use that controller's events when it runs the talk.
        MyTalkCommands talk = Talk(on, message, Host.Add<SubTalk>(on, new { talk = message, waitKey = false, timeOut = 0.2f }));
        var controller = Host.Add<MyCommandController>(on);
        controller.startEvent.AddListener(() => calls.Add(message + " start"));
        controller.endEvent.AddListener(() => calls.Add(message + " end"));
        return talk;
    }

    [Fact]
    public void ExecuterRunsTheTalkWithThatMessageWithItsControllersEvents()
    {
        TextMeshProUGUI text = TalkUI();
        // endGameEvents are raised after the end event, so "greet ended" comes last.
        Host.Fill(Spoken("greet").GetComponent<MyCommandController>(), new { endGameEvents = new[] { Raised("greet ended") } });
        GameObject bye = new GameObject("bye");
        Talk(bye, "bye", Host.Add<SubTalk>(bye, new { talk = "bye", waitKey = false, timeOut = 0.2f }));
        MyCommandExecuter.Instance.ExecuteTalkCommand("greet");
        Assert.True(Host.RunUntil(() => text.text == "greet"));
        Host.Run(1);
        Assert.Equal(new[] { "greet start", "greet end", "greet ended" }, calls);
        // A command run directly once the executer is free adds its mark.
        MyCommandExecuter.Instance.ExecuteCommand(Mark("direct"));
        Host.Run(0.2f);
        Assert.Equal(new[] { "greet start", "greet end", "greet ended", "direct" }, calls);
        MyCommandExecuter.Instance.ExecuteTalkCommand("bye");
        // The bye talk has no controller, so it adds no calls. The command asked while it runs
        // adds nothing either, leaving four calls with the executer idle.
        MyCommandExecuter.Instance.ExecuteCommand(Mark("during"));
        Assert.True(Host.RunUntil(() => text.text == "bye"));
        Host.Run(1);
        Assert.False(MyCommandExecuter.Instance.runtime);
        Assert.Equal(4, calls.Count);
    }

    [Fact]
    public void ExecuterQueuesACallWhileOneRunsAndRunsItAfter()
    {
        TalkUI();
        Spoken("first");
        Spoken("second");
        // ExecuteTalkCommand returns the started talk, and null for an unknown message. "second"
        // also returns null because "first" is running, but it is queued.
        Assert.NotNull(MyCommandExecuter.Instance.ExecuteTalkCommand("first"));
        Assert.Null(MyCommandExecuter.Instance.ExecuteTalkCommand("missing"));
        Assert.Null(MyCommandExecuter.Instance.ExecuteTalkCommand("second"));
        // At three calls, first has ended and second has started. 0.1 s later the executer still
        // reports runtime, and second's end makes the fourth call.
        Assert.True(Host.RunUntil(() => calls.Count == 3));
        Host.Run(0.1f);
        Assert.True(MyCommandExecuter.Instance.runtime);
        Assert.True(Host.RunUntil(() => calls.Count == 4));
        Assert.Equal(new[] { "first start", "first end", "second start", "second end" }, calls);
    }

    [Fact]
    public void ExecuterLooksOnTheTargetOrOnTheTargetAndItsChildren()
    {
        TalkUI();
        GameObject target = new GameObject("Target");
        Spoken("inside", Host.Object("Child", target.transform));
        // With the target given and the last argument left out, the talk on the target's child is
        // not found and a warning is logged. Passing true as the last argument finds it.
        Assert.Null(MyCommandExecuter.Instance.ExecuteTalkCommand("inside", true, target));
        Assert.Contains("[warning] TalkExecuter:not found TalkCommand:inside", Log);
        Assert.NotNull(MyCommandExecuter.Instance.ExecuteTalkCommand("inside", true, target, true));
        Assert.True(Host.RunUntil(() => calls.Contains("inside end")));
    }

    [Fact]
    public void CallTalkRunsTheTalkAndEveryCommandLinkedAfterIt()
    {
        TalkUI();
        MyTalkCommands talk = Spoken("story");
        talk.nextCommand = Mark("after talk");
        // MyCallTalk runs the talk with that message, then the commands linked after the talk
        // ("after talk"), and only then its own next step ("after call").
        RunChain(Chain(Step<MyCallTalk>(new { message = "story" }), Mark("after call")));
        GameObject elsewhere = new GameObject("Elsewhere");
        Spoken("story", elsewhere).nextCommand = null;
        // With targetObject set, the talk on Elsewhere is used. Its nextCommand is null, so no
        // calls are added, and the ct1 log line names the object.
        RunChain(Chain(Step<MyCallTalk>(new { message = "story", targetObject = elsewhere })));
        Assert.Equal(new[] { "after talk", "after call" }, calls);
        Assert.Contains("[log] ct1:Elsewhere", Log);
    }
}
