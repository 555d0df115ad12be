/*
 * Drives scene behaviours through the Host engine that the Play base sets up. Each test builds
 * objects and components with Host.Add and anonymous field sets, then moves time forward with
 * Host.Frame or Host.Run, or calls a method directly. It then checks the resulting transforms,
 * activity, colours and values. The tests share Play's calls list and Log output, and they rely on
 * Play calling Host.Reset before each test. Order inside a test matters: state is changed first,
 * then a frame or a direct call applies it, and only then do the assertions read it.
 */
using System.Collections.Generic;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Appear points, UI effects and the small behaviours, run from their start.</summary>
public class EffectTests : Play
{
    /// <summary>
    /// The prefab has two appear points. The porch point needs the Met event to be Complete, while
    /// the garden point has no condition, so before Met changes the clone lands under the garden.
    /// After Met becomes Complete and setPosition runs, the same clone moves to the porch. The
    /// porch sign turns on and the garden sign off, the apron is hidden (its work cloth entry has
    /// on = false) and the EmoteOn trigger fires for the wave clip.
    /// </summary>
    [Fact]
    public void AppearPointsPutTheCharacterAtTheFirstPointWhoseConditionHolds()
    {
        var met = Host.Asset<EventScriptableObject>("Met");
        // Each point sits at an x equal to its name's length, so Porch (5) and Garden (6) get
        // distinct positions. Each point gets one child sign listed in addObjedts, which the
        // assertions expect to be active only on the point that holds the character.
        GameObject PointWithSign(string name, out GameObject sign)
        {
            GameObject point = Host.Object(name, null, new Vector3(name.Length, 0, 0));
            sign = Host.Object(name + "Sign", point.transform);
            Host.Add<AppearPointsScript>(point, new { addObjedts = new[] { sign } });
            return point;
        }
        GameObject porch = PointWithSign("Porch", out GameObject porchSign), garden = PointWithSign("Garden", out GameObject gardenSign);
        GameObject prefab = Host.Prefab("Hana");
        GameObject apron = Host.Object("Apron", prefab.transform);
        Animator animator = Host.Add<Animator>(prefab);
        // The anonymous object mirrors the component's serialized layout: one cloth type tagged
        // work whose only entry sets apron inactive (on = false) when that type is applied.
        Host.Add<CharacterBaseScript>(prefab, new { animator, clothTypes = new[] { new { typeTag = "work", clothObjects = new[] { new { on = false, obj = apron } } } } });
        GameObject statue = new GameObject("Statue");
        var wave = new AnimationClip();
        // The first entry spawns prefab at the first base whose condition holds. The second entry
        // uses instanceObject instead of targetObject and toggles the existing statue, which the
        // test expects to be inactive after the first frame.
        var controller = Host.Add<AppearPointsController>(new GameObject("Appear"), new
        {
            apperPoints = new object[]
            {
                new
                {
                    targetObject = prefab,
                    apperPointBases = new object[]
                    {
                        new { apperPoint = porch.GetComponent<AppearPointsScript>(), eventFlag = true, eso = met, stateType = EventScriptableObject.StateType.Complete, emote = wave, type = "work" },
                        new { apperPoint = garden.GetComponent<AppearPointsScript>() },
                    }
                },
                new { instanceObject = statue, apperPointBases = new object[] { new { eventFlag = true, eso = met, stateType = EventScriptableObject.StateType.Active } } },
            }
        });
        Host.Frame();
        // GetChild(1) is used because the sign made by PointWithSign is child 0, and the spawned
        // clone is added after it.
        Transform hana = garden.transform.GetChild(1);
        Assert.Equal("Hana(Clone)", hana.name);
        Assert.True(gardenSign.activeSelf && !porchSign.activeSelf);
        Assert.False(statue.activeSelf);
        // Changing the asset alone moves nothing. setPosition re-evaluates the bases in order, so
        // the porch base, now satisfied, wins over the unconditional garden base listed after it.
        met.stateType = EventScriptableObject.StateType.Complete;
        controller.setPosition();
        Assert.Same(porch.transform, hana.parent);
        Assert.True(porchSign.activeSelf && !gardenSign.activeSelf);
        Assert.False(hana.GetChild(0).gameObject.activeSelf);
        Assert.Contains("EmoteOn", hana.GetComponent<Animator>().triggers);

        // A fixed seed makes the pick repeatable. The assertion only needs the result to be one of
        // the two transforms, and a component with no transforms returns null.
        Random.InitState(2);
        Transform[] spots = { porch.transform, garden.transform };
        var random = Host.Add<AppearPointsRandomScript>(new GameObject("Random"), new { transforms = spots });
        Assert.Contains(random.getPoint(), spots);
        Assert.Null(Host.Add<AppearPointsRandomScript>(new GameObject("Empty")).getPoint());
    }

    [Fact]
    public void FadesTweensAndAnimationsReachTheirEndValues()
    {
        // The empty field set still yields a CanvasGroup and an Image on the object. The coloured
        // call sets the image colour at once. Alpha still reads 0 at 0.2 s and reads exactly 1 at
        // 0.8 s. The colourless overload resets the colour to black.
        GameObject fade = new GameObject("Fade");
        Host.Add<FadeUIScript>(fade, new { });
        CanvasGroup screen = fade.GetComponent<CanvasGroup>();
        screen.alpha = 0;
        FadeUIScript.Instance.fadeUI(FadeUIScript.FadeType.FADEOUT, Color.red, 0.5f, 0.2f);
        Assert.Equal(Color.red, fade.GetComponent<Image>().color);
        Host.Run(0.2f);
        Assert.Equal(0, screen.alpha);
        Host.Run(0.6f);
        Assert.Equal(1, screen.alpha);
        FadeUIScript.Instance.fadeUI(FadeUIScript.FadeType.FADEIN, 0.5f);
        Assert.Equal(Color.black, fade.GetComponent<Image>().color);

        // Fading to alpha 1 over 1 s with the true flag makes the group interactable and
        // raycast-blocking immediately. At 0.5 s alpha is about 0.5, checked to one decimal. After
        // 1.1 s it is exactly 1, so the end value is set rather than left at the last interpolated
        // step.
        CanvasGroup panel = Host.Add<CanvasGroup>(new GameObject("Panel"), new { alpha = 0f, interactable = false });
        CanvasGroupFadeScript.Instance.canvasFade(panel, 1, 1, true);
        Assert.True(panel.interactable && panel.blocksRaycasts);
        Host.Run(0.5f);
        Assert.Equal(0.5f, panel.alpha, 1);
        Host.Run(0.6f);
        Assert.Equal(1, panel.alpha);

        // The coroutine reports its first value synchronously inside StartCoroutine, so there is
        // exactly one entry before time passes, and the last value is exactly 10. A linear tween
        // over 0.5 s would advance 10 × dt / 0.5 = 20 × dt per frame. seen[1] must exceed that
        // bound, so the curve starts faster than linear.
        var seen = new List<float>();
        TweenScript.Instance.StartCoroutine(TweenScript.Instance.tweenFloatCoroutine(v => seen.Add(v), 0, 10, 0.5f));
        Assert.Single(seen);
        Host.Run(0.6f);
        Assert.Equal(10, seen[seen.Count - 1]);
        Assert.True(seen[1] > 10 * Time.deltaTime * 2);

        // Box sits under a shelf at x = 1. Animating LocalPosition to (0, 2, 0) leaves world x at
        // 1, while the later GlovalPosition run moves world x to 0. The position and scale
        // animations run together on one transform, and the comparer allows 0.2 on both values.
        Transform box = Host.Object("Box", Host.Object("Shelf", null, new Vector3(1, 0, 0)).transform).transform;
        Vecter3AnimationScript.Instance.animationVector3(box, Vecter3AnimationScript.ValueType.LocalPosition, Vector3.zero, new Vector3(0, 2, 0), 0.3f);
        Host.Run(0.5f);
        Assert.Equal(1, box.position.x, 3);
        Vecter3AnimationScript.Instance.animationVector3(box, Vecter3AnimationScript.ValueType.GlovalPosition, Vector3.zero, new Vector3(0, 2, 0), 0.3f);
        Vecter3AnimationScript.Instance.animationVector3(box, Vecter3AnimationScript.ValueType.Scale, Vector3.one, new Vector3(2, 2, 2), 0.3f);
        Host.Run(0.5f);
        Assert.Equal((0f, 2f), (box.position.x, box.localScale.x), new ToleranceComparer());
    }

    /// <summary>
    /// Pairs count as equal when each item is within 0.2 of the other. GetHashCode returns a
    /// constant, so hashing never separates values that Equals treats as equal.
    /// </summary>
    class ToleranceComparer : IEqualityComparer<(float, float)>
    {
        public bool Equals((float, float) a, (float, float) b) => Mathf.Abs(a.Item1 - b.Item1) < 0.2f && Mathf.Abs(a.Item2 - b.Item2) < 0.2f;
        public int GetHashCode((float, float) v) => 0;
    }

    /// <summary>
    /// Hovering at (200, 200), over the item placed there with size 100 × 50, scales x to 1.2
    /// within 0.3 s while z stays 1. Moving to (500, 200) leaves the rect and scales the item back.
    /// In the button group, a stays white and only the clicked b takes selectedColor.
    /// </summary>
    [Fact]
    public void PointerHoverScalesAFocusedButtonAndAButtonGroupMarksTheChosenOne()
    {
        Host.Add<EventSystem>(new GameObject("EventSystem"));
        GameObject item = ExampleScene.UI("Item", null, new Vector2(200, 200), new Vector2(100, 50));
        Host.Add<Image>(item);
        Host.Add<UIFocusScript>(item, new { scale = 1.2f, duration = 0.1f });
        Host.MouseAt(200, 200);
        Host.Run(0.3f);
        Assert.Equal(1.2f, item.transform.localScale.x, 1);
        Assert.Equal(1f, item.transform.localScale.z, 1);
        Host.MouseAt(500, 200);
        Host.Run(0.3f);
        Assert.Equal(1f, item.transform.localScale.x, 1);

        Button Make(string name) => Host.Add<Button>(Host.Add<Image>(new GameObject(name)).gameObject);
        Button a = Make("A"), b = Make("B");
        var group = Host.Add<ButtonGroupScript>(new GameObject("Group"), new { buttons = new List<Button> { a, b }, selectedColor = Color.red });
        Assert.Equal(Color.white, a.image.color);
        group.clickButton(b);
        Assert.Equal((Color.white, Color.red), (a.image.color, b.image.color));
    }

    /// <summary>
    /// With no argument, setArrow shows t and hides d for an arrow at y = -10. An explicit LEFT
    /// shows l and hides t and r. endSelect then turns selectObject off.
    /// </summary>
    [Fact]
    public void TalkArrowSelectEndAndScreenToCanvasPointsPlaceTheUi()
    {
        Image Arrow(string name) => Host.Add<Image>(new GameObject(name));
        Image t = Arrow("t"), d = Arrow("d"), l = Arrow("l"), r = Arrow("r");
        var arrow = Host.Add<TalkWindowArrowScript>(Host.Object("Arrow", null, new Vector3(0, -10, 0)), new { t, d, l, r });
        arrow.setArrow();
        Assert.True(t.gameObject.activeSelf && !d.gameObject.activeSelf);
        arrow.setArrow(TalkWindowArrowScript.ArrowType.LEFT);
        Assert.True(l.gameObject.activeSelf && !t.gameObject.activeSelf && !r.gameObject.activeSelf);

        GameObject choices = new GameObject("Choices");
        Host.Add<SelectControlUIScript>(new GameObject("Select"), new { selectObject = choices }).endSelect();
        Assert.False(choices.activeSelf);

        // screenCanvas finds the camera tagged MainCamera. The eye sits at z = -10 facing the
        // origin, and the scaler's reference resolution is set through its serialized
        // m_ReferenceResolution field.
        GameObject eye = Host.Object("Eye", null, new Vector3(0, 0, -10));
        eye.tag = "MainCamera";
        Host.Add<Camera>(eye);
        var scaler = Host.Add<CanvasScaler>(new GameObject("Canvas"), new { m_ReferenceResolution = new Vector2(1280, 720) });
        Assert.True((Vector2)CanvasPositionScript.screenCanvas(Vector3.zero, scaler) == Vector2.zero);
        RectTransform window = ExampleScene.UI("Window", null, Vector2.zero, new Vector2(400, 200)).GetComponent<RectTransform>();
        // When the 400 × 200 window is passed, the test expects screen point (20, 0, 0) to give
        // (440, -200), whereas the origin alone maps to (0, 0).
        Vector3 placed = CanvasPositionScript.screenCanvas(new Vector3(20, 0, 0), scaler, window);
        Assert.Equal((440f, -200f), (placed.x, placed.y));

        // NotifyUIScript places its icons during a frame, so Host.Frame must run before the icon
        // position is read. A target at the world origin maps to canvas (0, 0).
        GameObject icon = new GameObject("Icon");
        Transform house = Host.Object("House", null, Vector3.zero).transform;
        Host.Add<NotifyUIScript>(new GameObject("Notify"), new { canvasScaler = scaler, roomIconObjects = new[] { new { targetTransform = house, roomIconObject = icon } } });
        Host.Frame();
        Assert.True((Vector2)icon.transform.localPosition == Vector2.zero);

        TextMeshProUGUI label = Host.Add<TextMeshProUGUI>(new GameObject("Label"));
        var ui = Host.Add<RaycastUIScript>(new GameObject("RaycastUI"), new { tmp = label, ajustPosition = new Vector3(0, 50, 0) });
        // setUI places the object from the screen point plus ajustPosition. The string comparison
        // pins the result to two decimals, and resetUI moves it to x = 9999.
        ui.setUI(new Vector3(900, 500, 0), "Door");
        Assert.Equal("(530.00, 283.33, 0.00)", ui.transform.localPosition.ToString());
        ui.resetUI();
        Assert.Equal(9999, ui.transform.localPosition.x);
    }

    [Fact]
    public void SmallBehavioursDoTheirOneThing()
    {
        GameObject room = new GameObject("Room");
        // Calling rotateRoom again at 0.2 s, while the first 0.5 s turn is still running, adds no
        // second turn, so the room ends at 90 degrees. A call after that turn finishes brings it
        // to 180.
        var rotate = Host.Add<RotateRoomScript>(new GameObject("Lever"), new { targetObject = room, duration = 0.5f });
        rotate.rotateRoom();
        Host.Run(0.2f);
        rotate.rotateRoom();
        Host.Run(0.5f);
        Assert.Equal(90, room.transform.eulerAngles.y, 0);
        rotate.rotateRoom();
        Host.Run(0.7f);
        Assert.Equal(180, room.transform.eulerAngles.y, 0);

        GameObject fan = new GameObject("Fan"), localFan = new GameObject("LocalFan");
        // Both fans start pitched 90 degrees about x, so their up points along forward, and both
        // spin at 2 about y for 0.5 s. The world-space fan swings up toward world right. The LOCAL
        // fan spins about its own up axis, which leaves up fixed along forward.
        fan.transform.rotation = localFan.transform.rotation = Quaternion.Euler(90, 0, 0);
        Host.Add<RotationScript>(fan, new { rotationSpeed = new Vector3(0, 2, 0) });
        Host.Add<RotationScript>(localFan, new { rotationType = RotationScript.RotationType.LOCAL, rotationSpeed = new Vector3(0, 2, 0) });
        Host.Run(0.5f);
        Assert.True(Vector3.Distance(fan.transform.up, Vector3.right) < 0.05f);
        Assert.True(Vector3.Distance(localFan.transform.up, Vector3.forward) < 0.001f);

        Mesh Quad() => new Mesh { vertices = new[] { Vector3.zero, Vector3.right } };
        GameObject whole = new GameObject("Whole");
        // The script is added while its object is inactive, so it does not start until the part
        // and its mesh exist. On activation the part's vertices are merged into the parent's
        // MeshFilter at the part's offset (y = 1), and the part is turned off.
        whole.SetActive(false);
        Host.Add<MeshCombineScript>(whole);
        GameObject part = Host.Object("Part", whole.transform, new Vector3(0, 1, 0));
        Host.Add<MeshFilter>(part).sharedMesh = Quad();
        whole.SetActive(true);
        Host.Frame();
        Assert.Equal(new[] { new Vector3(0, 1, 0), new Vector3(1, 1, 0) }, whole.GetComponent<MeshFilter>().mesh.vertices);
        Assert.True(whole.activeSelf && !part.activeSelf);

        // The version text gets the prefix ver. Pressing M invokes the key's UnityEvent. Shown has
        // no active value set and stays on, while hidden, with active = false, is turned off by
        // the true flag.
        Host.Version = "1.2.3";
        TextMeshProUGUI version = Host.Add<TextMeshProUGUI>(new GameObject("Version"));
        Host.Add<versionTextScript>(new GameObject("VersionText"), new { versionTMP = version });
        var pressed = new UnityEngine.Events.UnityEvent();
        pressed.AddListener(() => calls.Add("key"));
        Host.Add<KeyActionScript>(new GameObject("Key"), new { keyCode = KeyCode.M, unityEvent = pressed });
        var flag = Host.Asset<GlobalVariableBoolScriptableObject>("Flag", new { initialValue = true });
        GameObject shown = new GameObject("Shown"), hidden = new GameObject("Hidden");
        Host.Add<GlobalVariableBoolAppearScript>(shown, new { globalBool = flag });
        Host.Add<GlobalVariableBoolAppearScript>(hidden, new { globalBool = flag, active = false });
        var vcam = Host.Add<SceneCinemachineVcamScript>(new GameObject("Vcam"));
        Host.Frame();
        Answer(KeyCode.M, () => calls.Contains("key"));
        Assert.Equal("ver1.2.3", version.text);
        Assert.True(shown.activeSelf && !hidden.activeSelf);
        Assert.Same(vcam.GetComponent<Cinemachine.CinemachineVirtualCamera>(), vcam.vcam);

        // The second Raise happens after the only GameEventListener's object is deactivated, so
        // bell is recorded once, right after the earlier key entry.
        GameEvent bell = Raised("bell");
        bell.Raise();
        Object.FindFirstObjectByType<GameEventListener>(FindObjectsInactive.Exclude).gameObject.SetActive(false);
        bell.Raise();
        Assert.Equal(new[] { "key", "bell" }, calls);

        // addRating keeps the rating between 0 and 5: 4 + 3 gives 5, and 5 - 9 gives 0.
        var rating = Host.Asset<GlobalVariableFloatScriptableObject>("Rating", new { initialValue = 4f });
        var hana = Host.Asset<CharacterBaseScriptableObject>("Hana", new { ratingFloatSO = rating });
        hana.addRating(3);
        Assert.Equal(5, hana.rating);
        hana.addRating(-9);
        Assert.Equal(0, hana.rating);
    }
}
