using System.Collections.Generic;
using Cinemachine;
using MyCommands;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The sub commands, each run inside a MySubCommands step of a chain.</summary>
public class SubCommandTests : Play
{
    /// <summary>
    /// RunChain fails the test if the chain is still running after 30 seconds of stepped time.
    /// </summary>
    static void Run(params SubCommandBase[] subs) => RunChain(Chain(Subs(subs)));

    [Fact]
    public void AudioPlayPlaysSeIn2dOrAtItsPositionWaitsForItAndPlaysOrStopsBgm()
    {
        // beep lasts 1 s and song 60 s. The wait test below depends on the 1 s length.
        AudioClip beep = ExampleScene.Clip("beep", 1f), song = ExampleScene.Clip("song", 60f);
        Run(Sub<SubAudioPlay>(new { audioClip = beep, volume = 0.5f }));
        Assert.Contains("[sound] plays beep on AudioSource, volume 0.5, pitch 1\n", Log);
        // audio3d plays the clip at the command's own position, as the log shows. waitSE holds the
        // chain for the clip: at 0.9 s of the 1 s beep Mark has not fired, and it fires within the
        // next 0.2 s.
        var at = Sub<SubAudioPlay>(new { audioClip = beep, audio3d = true, waitSE = true });
        at.transform.position = new Vector3(1, 2, 3);
        MyCommandController chain = Chain(Subs(at), Mark("after"));
        chain.ExecuteCommand();
        Assert.Contains("[sound] plays beep on AudioSource, volume 1, pitch 1 at (1.00, 2.00, 3.00)", Log);
        Host.Run(0.9f);
        Assert.Empty(calls);
        Assert.True(Host.RunUntil(() => calls.Count == 1, 0.2f));
        // audioType 1 loops the clip as BGM on the AudioManager. audioType 2 stops it.
        Run(Sub<SubAudioPlay>(new { audioType = 1, audioClip = song, volume = 0.3f }));
        Assert.Contains("[sound] loops song on AudioManager, volume 0.3", Log);
        Assert.True(AudioManager.Instance.SourceBGM.isPlaying);
        Run(Sub<SubAudioPlay>(new { audioType = 2 }));
        Assert.False(AudioManager.Instance.SourceBGM.isPlaying);
        // waitSE with no clip set must still end the chain with no exception in the log.
        Run(Sub<SubAudioPlay>(new { waitSE = true }));
        Assert.DoesNotContain("Exception", Log);
    }

    static GameObject Player()
    {
        // The "Player" tag is what marks this object as the player for commands whose target is
        // the player. The CharacterController is checked to be enabled after a move or turn.
        GameObject player = new GameObject("Player") { tag = "Player" };
        Host.Add<CharacterController>(player);
        return player;
    }

    [Fact]
    public void CharacterLookAtTurnsThePlayerOrAnotherTowardsThePointAndLooksWithItsFace()
    {
        GameObject player = Player();
        IKControl playerIK = Host.Add<IKControl>(player);
        Host.Add<CharacterBaseScript>(player, new { iKControl = playerIK });
        GameObject other = new GameObject("Other");
        IKControl otherIK = Host.Add<IKControl>(other);
        Transform head = Host.Object("Head", other.transform, new Vector3(0, 1.6f, 0)).transform;
        // The point (3,5,0) seen from the origin gives a forward of exactly Vector3.right, so
        // height is dropped when turning. face with targetIK makes the player's IK look at Other's
        // Head child.
        Run(Sub<SubCharacterLookAt>(new { toPosition = new Vector3(3, 5, 0), face = true, targetIK = otherIK }));
        Assert.True(player.transform.forward == Vector3.right);
        Assert.Same(head, playerIK.lookObj);
        Assert.True(player.GetComponent<CharacterController>().enabled);
        var mark = new GameObject("Mark").transform;
        mark.position = new Vector3(0, 0, -4);
        // TRANSFORM with a mark at (0,0,-4) and targetType OTHER turns Other instead of the
        // player, towards Vector3.back.
        Run(Sub<SubCharacterLookAt>(new { positionType = SubCharacterLookAt.PositionType.TRANSFORM, toTransform = mark, targetType = SubCharacterLookAt.TargetType.OTHER, targetObject = other }));
        Assert.True(other.transform.forward == Vector3.back);
    }

    [Fact]
    public void CharacterMoveMovesThePlayerOrAnotherToAPointATransformOrAVariable()
    {
        GameObject player = Player();
        Run(Sub<SubCharacterMove>(new { toPosition = new Vector3(1, 0, 2) }));
        Assert.True(player.transform.position == new Vector3(1, 0, 2));
        Assert.True(player.GetComponent<CharacterController>().enabled);
        var spot = new GameObject("Spot").transform;
        spot.position = new Vector3(4, 0, 4);
        spot.rotation = Quaternion.Euler(0, 90, 0);
        // With rotation set, the move also copies the spot's 90-degree yaw, giving forward
        // Vector3.right.
        Run(Sub<SubCharacterMove>(new { positionType = SubCharacterMove.PositionType.TRANSFORM, toTransform = spot, rotation = true }));
        Assert.True(player.transform.forward == Vector3.right);
        GameObject other = new GameObject("Other");
        var place = Host.Asset<GlobalVariableVector3ScriptableObject>("Place", new { initialValue = new Vector3(-2, 0, 7) });
        // GLOVAL_VARIABLE takes the point from the Vector3 variable, and OTHER moves Other instead
        // of the player.
        Run(Sub<SubCharacterMove>(new { positionType = SubCharacterMove.PositionType.GLOVAL_VARIABLE, GV_toPosition = place, targetType = SubCharacterMove.TargetType.OTHER, targetObject = other }));
        Assert.True(other.transform.position == new Vector3(-2, 0, 7));
    }

    [Fact]
    public void EmoteSwapsTheClipOfTheActiveCharacterOrTurnsItOff()
    {
        var hana = Host.Asset<CharacterBaseScriptableObject>("Hana");
        GameObject body = new GameObject("Hana");
        Animator animator = Host.Add<Animator>(body, new { m_Controller = new RuntimeAnimatorController() });
        // The emote finds its body through a CharacterBaseScript whose characterSO is the same
        // asset, Hana.
        Host.Add<CharacterBaseScript>(body, new { characterSO = hana, animator });
        var wave = new AnimationClip();
        Run(Sub<SubEmote>(new { character = hana, emoteClip = wave }));
        // The controller ends up wrapped in an AnimatorOverrideController with the wave clip under
        // "Emote". The EmoteOn trigger is also fired and the Emote bool set.
        Assert.Same(wave, ((AnimatorOverrideController)animator.runtimeAnimatorController)["Emote"]);
        Assert.Contains("EmoteOn", animator.triggers);
        Assert.True(animator.GetBool("Emote"));
        // setType 1 fires SubEmoteOff instead of playing a clip.
        Run(Sub<SubEmote>(new { character = hana, setType = 1 }));
        Assert.Contains("SubEmoteOff", animator.triggers);
    }

    [Fact]
    public void FadeFadesTheScreenAndWaitsOrLogsWithoutAFade()
    {
        // Without a FadeUIScript the error is logged, and Run still sees the chain end.
        Run(Sub<SubFade>());
        Assert.Contains("[error] Not found fadeimage!", Log);
        GameObject fade = new GameObject("Fade");
        Host.Add<FadeUIScript>(fade);
        // IN over 0.5 s ends at alpha 0 with the image tinted by fadeColor. OUT ends at alpha 1.
        Run(Sub<SubFade>(new { fadeType = SubFade.Type.IN, fadeTime = 0.5f, fadeColor = Color.white }));
        Assert.Equal(0, fade.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(Color.white, fade.GetComponent<UnityEngine.UI.Image>().color);
        Run(Sub<SubFade>(new { fadeType = SubFade.Type.OUT, fadeTime = 0.5f }));
        Assert.Equal(1, fade.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void GameEventRaiserGetItemAndUnityEventDoTheirWork()
    {
        var apple = Host.Asset<ItemScriptableObject>("Apple");
        Host.Add<ItemManager>(new GameObject("Items"));
        // Both subs run in one step in list order. The event is heard through the listener that
        // Raised adds, and the item count reaches 2.
        Run(Sub<SubGameEventRaiser>(new { gameEvent = Raised("raised") }), Sub<SubGetItem>(new { itemSO = apple, num = 2, save = false }));
        Assert.Equal(new[] { "raised" }, calls);
        Assert.Equal(2, apple.num);
    }

    [Fact]
    public void InstantiateObjectPlacesACopyUnderItsParentAtTheTarget()
    {
        GameObject prefab = Host.Prefab("Lamp");
        Transform shelf = new GameObject("Shelf").transform, spot = new GameObject("Spot").transform;
        spot.position = new Vector3(1, 1, 1);
        // The copy keeps the "(Clone)" name, becomes the shelf's first child and takes the spot's
        // position.
        Run(Sub<SubInstantiateObject>(new { prefabObject = prefab, parent = shelf, targetTransform = spot }));
        Transform lamp = shelf.GetChild(0);
        Assert.Equal("Lamp(Clone)", lamp.name);
        Assert.True(lamp.position == spot.position);
    }

    [Fact]
    public void KeyWaitAndWaitTimeHoldTheChain()
    {
        // The E key wait holds the chain through the first second. After E is pressed, the 1 s
        // wait still holds it at 0.9 s, and Mark fires within the next 0.2 s, so the two subs run
        // one after the other.
        MyCommandController chain = Chain(Subs(Sub<SubKeyWait>(new { keyCode = KeyCode.E }), Sub<SubWaitTime>(new { waitTime = 1f })), Mark("after"));
        chain.ExecuteCommand();
        Host.Run(1);
        Answer(KeyCode.E, () => true);
        Host.Run(0.9f);
        Assert.Empty(calls);
        Assert.True(Host.RunUntil(() => calls.Count == 1, 0.2f));
    }

    [Fact]
    public void SetActiveSetsOrToggles()
    {
        GameObject lamp = new GameObject("Lamp");
        Run(Sub<SubSetActive>(new { targetObject = lamp, active = false }));
        Assert.False(lamp.activeSelf);
        // toggle flips the current state whatever active says, turning the lamp back on.
        Run(Sub<SubSetActive>(new { targetObject = lamp, toggle = true }));
        Assert.True(lamp.activeSelf);
    }

    [Fact]
    public void SetVariablesSetAddOrTakeAnInstanceId()
    {
        var flag = Host.Asset<GlobalVariableBoolScriptableObject>("Flag");
        var count = Host.Asset<GlobalVariableIntScriptableObject>("Count", new { initialValue = 3 });
        GameObject target = new GameObject("Target");
        // calcType 1 adds: 3 + 2 = 5. The default calcType sets the value, giving 9. setType 1
        // stores the target's instance ID.
        Run(Sub<SubSetGVBool>(new { boolSO = flag, value = true }), Sub<SubSetGVInt>(new { intSO = count, calcType = 1, value = 2 }));
        Assert.True(flag.value);
        Assert.Equal(5, count.value);
        Run(Sub<SubSetGVInt>(new { intSO = count, value = 9 }));
        Assert.Equal(9, count.value);
        Run(Sub<SubSetGVInt>(new { intSO = count, setType = 1, targetObject = target }));
        Assert.Equal(target.GetInstanceID(), count.value);
    }

    [Fact]
    public void VirtualCameraSetsThePriority()
    {
        var vcam = Host.Add<CinemachineVirtualCamera>(new GameObject("Vcam"));
        // The priority is written straight onto the virtual camera.
        Run(Sub<SubVirtualCamera>(new { virtualCamera = vcam, priority = 30 }));
        Assert.Equal(30, vcam.Priority);
    }
}
