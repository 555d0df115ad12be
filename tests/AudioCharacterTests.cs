using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Audio, footsteps, collision sounds, characters, faces, IK and the bone attachers.</summary>
public class AudioCharacterTests : Play
{
    [Fact]
    public void AudioManagerUsesItsThreeSeSourcesInTurnAndPlaysAndFadesBgm()
    {
        AudioClip beep = ExampleScene.Clip("beep", 1), song = ExampleScene.Clip("song", 60), other = ExampleScene.Clip("other", 60);
        AudioManager audio = AudioManager.Instance;
        for (int i = 1; i <= 4; i++) audio.playSE(beep, i / 10f, 1);
        Assert.Equal(new[] { 0.4f, 0.2f, 0.3f }, audio.SourceSE.ConvertAll(s => s.volume));
        audio.playSE(beep, new Vector3(1, 0, 2), 0.7f, 0.5f, 1.2f);
        Assert.True(audio.SourceSE[1].transform.position == new Vector3(1, 0, 2));
        Assert.Equal((0.7f, 1.2f), (audio.SourceSE[1].spatialBlend, audio.SourceSE[1].pitch));
        audio.playBGM(song, 0.8f);
        Assert.True(audio.SourceBGM.loop && audio.SourceBGM.isPlaying);
        audio.fadeBGM(AudioManager.FadeOutType.FadeOut, 1);
        Host.Run(1.1f);
        Assert.Equal(0, audio.SourceBGM.volume);
        audio.fadeBGM(AudioManager.FadeOutType.FadeIn, 1, 0.5f);
        Host.Run(1.1f);
        Assert.Equal(0.5f, audio.SourceBGM.volume);
        audio.playBGMwithFade(other, 0.6f);
        Host.Run(0.3f);
        Assert.Same(song, audio.SourceBGM.clip);
        Host.Run(0.3f);
        Assert.True(audio.SourceBGM.clip == other && audio.SourceBGM.volume < 0.2f);
        Host.Run(1.2f);
        Assert.Equal((other, 0.6f), (audio.SourceBGM.clip, audio.SourceBGM.volume));
        audio.stopBGM();
        Assert.False(audio.SourceBGM.isPlaying);

        var sounds = Host.Add<SoundPlayScript>(new GameObject("Sounds"), new { soundPlayObjects = new[] { new { tag = "knock", audioClip = new[] { beep }, volume = 0.5f } } });
        output.GetStringBuilder().Clear();
        sounds.playSound("knock");
        Assert.Equal("[sound] plays beep on AudioSource, volume 0.5, pitch 1\n", Log);
        Transform door = Host.Object("Door", null, new Vector3(5, 0, 0)).transform;
        Host.Fill(sounds, new { targetPosition = door });
        sounds.playSound("knock");
        Assert.Contains("[sound] plays beep on AudioSource, volume 0.5, pitch 1 at (5.00, 0.00, 0.00)", Log);
    }

    [Fact]
    public void FootstepsPlayTheGroundTagsSoundOrTheTerrainsStrongestLayersAndMoveTheParticleAndDecal()
    {
        AudioClip grass = ExampleScene.Clip("grass", 0.2f), stone = ExampleScene.Clip("stone", 0.2f);
        GameObject walker = Host.Object("Walker", null, new Vector3(0, 0.5f, 0));
        walker.transform.rotation = Quaternion.Euler(0, 30, 0);
        Host.Object("FootL", Host.Object("Body", walker.transform).transform);
        GameObject decal = new GameObject("Decal");
        var dust = Host.Add<ParticleSystem>(new GameObject("Dust"));
        Host.Add<AudioSource>(walker);
        FootStepScript steps = Host.Add<FootStepScript>(walker, new
        {
            listAudioClips = new[] { new { groundTypeTag = "Grass", audioClips = new[] { grass }, footParticle = dust }, new { groundTypeTag = "Stone", audioClips = new[] { stone }, footParticle = (ParticleSystem)null } },
            terrainLayerToTag = new[] { "Grass", "Stone" }, targetGameObject = walker, leftFootBoneName = "FootL", decalObjectLeft = decal, panChange = true,
        });
        GameObject lawn = Host.Object("Lawn", null, new Vector3(0, -0.5f, 0));
        lawn.tag = "Grass";
        Host.Add<BoxCollider>(lawn);
        Host.Frame();
        steps.leftFootStep();
        Assert.Contains("[sound] plays grass on Walker", Log);
        Assert.True(dust.isPlaying && dust.transform.position == Vector3.zero);
        Assert.Equal(30, decal.transform.eulerAngles.y, 3);
        float pan = walker.GetComponent<AudioSource>().panStereo;
        steps.leftFootStep();
        Assert.Equal(-pan, walker.GetComponent<AudioSource>().panStereo);

        Host.Reset();
        output.GetStringBuilder().Clear();
        var data = new TerrainData { size = new Vector3(10, 1, 10) };
        data.SetAlphamaps(0, 0, new float[,,] { { { 0.6f, 0.4f } } });
        GameObject ground = Host.Object("Terrain", null, new Vector3(-5, -0.5f, -5));
        Host.Add<Terrain>(ground, new { terrainData = data });
        Host.Add<BoxCollider>(ground, new { center = new Vector3(5, 0, 5), size = new Vector3(10, 1, 10) });
        walker = Host.Object("Walker", null, new Vector3(0, 0.5f, 0));
        Host.Add<AudioSource>(walker);
        steps = Host.Add<FootStepScript>(walker, new
        {
            listAudioClips = new[] { new { groundTypeTag = "Grass", audioClips = new[] { grass } }, new { groundTypeTag = "Stone", audioClips = new[] { stone } } },
            terrainLayerToTag = new[] { "Grass", "Stone" }, targetGameObject = walker, leftFootBoneName = "Walker",
        });
        Host.Frame();
        steps.leftFootStep();
        Assert.Contains("plays grass", Log);
        Assert.Contains("plays stone", Log);
        output.GetStringBuilder().Clear();
        data.SetAlphamaps(0, 0, new float[,,] { { { 0.2f, 0.8f } } });
        steps.leftFootStep();
        Assert.DoesNotContain("plays grass", Log);
        Assert.Contains("plays stone", Log);
    }

    [Fact]
    public void ACollisionPlaysTheSourceAtAVolumeFromTheImpulse()
    {
        Host.Add<BoxCollider>(new GameObject("Floor"));
        GameObject ball = Host.Object("Ball", null, new Vector3(0, 1.05f, 0));
        Host.Add<BoxCollider>(ball);
        Host.Add<Rigidbody>(ball, new { velocity = new Vector3(0, -0.05f, 0) });
        Host.Add<AudioSource>(ball, new { m_Clip = ExampleScene.Clip("bump", 0.2f) });
        Host.Add<RigidbodySoundScript>(ball);
        Assert.True(Host.RunUntil(() => Log.Contains("[sound] plays bump"), 3));
        Assert.Equal(0.5f, ball.GetComponent<AudioSource>().volume, 3);
    }

    static (CharacterBaseScript, Animator) Character(GameObject body, object fields = null)
    {
        Animator animator = Host.Add<Animator>(body, new { m_Controller = new RuntimeAnimatorController { layers = 2 } });
        return (Host.Add<CharacterBaseScript>(body, fields ?? new { animator }), animator);
    }

    [Fact]
    public void CharacterWrapsItsControllerWearsTheFirstMatchingOutfitAndSwapsEmotesKeepingLayerStates()
    {
        GameObject body = new GameObject("Hana");
        GameObject coat = Host.Object("Coat", body.transform), hat = Host.Object("Hat", body.transform);
        Animator animator = Host.Add<Animator>(body, new { m_Controller = new RuntimeAnimatorController { layers = 2 } });
        CharacterBaseScript hana = Host.Add<CharacterBaseScript>(body, new
        {
            animator,
            clothTypes = new[]
            {
                new { typeTag = "winter", clothObjects = new[] { new { on = true, obj = coat }, new { on = false, obj = hat } } },
                new { typeTag = "winter", clothObjects = new[] { new { on = true, obj = hat } } },
            }
        });
        Assert.IsType<AnimatorOverrideController>(animator.runtimeAnimatorController);
        hat.SetActive(true);
        hana.setCloth("winter");
        Assert.True(coat.activeSelf && !hat.activeSelf);
        animator.Play(11, 1, 0.25f);
        var bow = new AnimationClip();
        hana.setSubEmote(bow);
        Assert.Contains("SubEmoteOn", animator.triggers);
        Assert.Equal((11, 0.25f), (animator.GetCurrentAnimatorStateInfo(1).fullPathHash, animator.GetCurrentAnimatorStateInfo(1).normalizedTime));
        hana.setEmote(null);
        Assert.Contains("EmoteOff", animator.triggers);
        Assert.False(animator.GetBool("Emote"));
        hana.setAnimationTrigger("Jump");
        Assert.Contains("Jump", animator.triggers);
    }

    [Fact]
    public void FaceBlinksOnItsTimerAndChangesByTag()
    {
        Texture open = new Texture2D(1, 1), shut = new Texture2D(1, 1);
        FaceScriptableObject Eyes(params Texture[] t) => Host.Asset<FaceScriptableObject>("Eyes", new { textures = t });
        var normal = Host.Asset<FaceControlScriptableObject>("Normal", new { faceTag = "nomal", faceSO = Eyes(open, shut), mouthSO = Eyes(open) });
        var sad = Host.Asset<FaceControlScriptableObject>("Sad", new { faceTag = "sad", faceSO = Eyes(shut), mouthSO = Eyes(shut) });
        var material = new Material("Face");
        FaceScript face = Host.Add<FaceScript>(new GameObject("Face"), new
        {
            faceControlScriptableObjects = new List<FaceControlScriptableObject> { normal, sad }, materialFace = material, durationFace = 1f, yuragiFace = 0f, durationFaceTime = 0.2f
        });
        face.changeFace("sad");
        Assert.Same(shut, material.GetTexture("_MainTex"));
        face.changeFace("");
        Assert.Same(open, material.GetTexture("_MainTex"));
        Host.Run(0.3f);
        Assert.Same(shut, material.GetTexture("_MainTex"));
        Host.Run(0.2f);
        Assert.Same(open, material.GetTexture("_MainTex"));
        Host.Run(0.6f);
        Assert.Same(open, material.GetTexture("_MainTex"));
        Host.Run(0.2f);
        Assert.Same(shut, material.GetTexture("_MainTex"));
    }

    [Fact]
    public void IkRampsTheLookAtWeightAimsAtTheCameraOrTargetAndSetsGoals()
    {
        GameObject eye = Host.Object("Eye", null, new Vector3(0, 2, -3));
        eye.tag = "MainCamera";
        Host.Add<Camera>(eye);
        GameObject body = new GameObject("Hana");
        Transform hand = Host.Object("Cup", null, new Vector3(1, 1, 0)).transform;
        IKControl ik = Host.Add<IKControl>(body, new { ikActive = true, lookFrameSpeed = 4f, rightHandObj = hand });
        Animator animator = body.GetComponent<Animator>();
        ik.lookAt(true, true);
        Host.Frame();
        Host.Frame();
        Assert.Equal(0.5f, animator.lookAtWeight);
        Assert.True(animator.lookAtPosition == new Vector3(0, 2, -3));
        Assert.Equal((1f, new Vector3(1, 1, 0)), (animator.ik[AvatarIKGoal.RightHand].position, animator.ik[AvatarIKGoal.RightHand].goal));
        GameObject other = new GameObject("Other");
        Transform head = Host.Object("Head", other.transform, new Vector3(0, 1.5f, 2)).transform;
        ik.lookAt(true, Host.Add<IKControl>(other));
        ik.lookCamera = false;
        Host.Frame();
        Assert.True(animator.lookAtPosition == head.position);
        ik.setLookAt(false);
        Host.Frame();
        Assert.Equal(0.5f, animator.lookAtWeight);
        ik.ikActive = false;
        Host.Frame();
        Assert.Equal((0f, 0f), (animator.lookAtWeight, animator.ik[AvatarIKGoal.RightHand].position));
    }

    [Fact]
    public void AttachersMovePartsOntoTheBodysBones()
    {
        GameObject body = new GameObject("Body");
        Transform spine = Host.Object("Spine", body.transform).transform;
        Transform hand = Host.Object("Hand", spine, new Vector3(0.5f, 1, 0)).transform;
        hand.localScale = new Vector3(2, 2, 2);
        Transform hair = Host.Object("Hair", body.transform).transform;
        Transform tip = Host.Object("Tip", hair).transform;
        GameObject shirt = new GameObject("Shirt");
        Transform shirtSpine = Host.Object("Spine", shirt.transform).transform;
        GameObject ring = new GameObject("Ring");
        var chain = Host.Add<DynamicBone>(new GameObject("Tail"));
        GameObject holder = new GameObject("Holder");
        holder.SetActive(false);
        Host.Add<ClothAttacherScript>(holder, new { bodyObject = body, clothTopObject = shirt });
        Host.Add<ObjectBoneAttacherScript>(holder, new { targetObject = body, objectBoneAttaches = new[] { new { boneName = "Hand", attachObject = ring, adjustmentLocalPosition = new Vector3(0, 0.1f, 0) } } });
        Host.Add<DynamicBoneAttacherScript>(holder, new { targetBoneRootObject = body, dynamicBoneObjects = new[] { new { boneName = "Hair", dynamicBone = chain } } });
        holder.SetActive(true);
        Host.Frame();
        Assert.Same(spine, shirtSpine.parent);
        Assert.Same(hand, ring.transform.parent);
        Assert.True(ring.transform.position == new Vector3(0.5f, 1.2f, 0));
        Assert.Equal(new[] { hair, tip }, chain.particles);
        Assert.Same(hand, BoneSearchScript.searchBone(body, "Hand"));
    }

    [Fact]
    public void PlaneColliderPushesAParticleBackOntoThePlaneOnItsBoundSide()
    {
        GameObject wall = Host.Object("Wall", null, new Vector3(0, 1, 0));
        DynamicBonePlaneCollider plane = Host.Add<DynamicBonePlaneCollider>(wall);
        Vector3 below = new Vector3(2, 0.8f, 0), above = new Vector3(2, 1.5f, 0);
        Assert.True(plane.Collide(ref below, 0.1f));
        Assert.True(below == new Vector3(2, 1, 0));
        Assert.False(plane.Collide(ref above, 0.1f));
        plane.m_Bound = DynamicBoneColliderBase.Bound.Inside;
        plane.m_Direction = DynamicBoneColliderBase.Direction.X;
        Vector3 right = new Vector3(0.5f, 0, 0);
        Assert.True(plane.Collide(ref right, 0.1f));
        Assert.True(right == new Vector3(0, 0, 0));
    }
}
