/*
 * Builds small scenes from boxes, a camera and a tagged player, then drives them with mouse
 * positions, clicks, key presses and single frames to check pointer naming, UI hit tests, item and
 * event objects, target highlighting and trigger zones. The pointer tests share the camera placed
 * by MainCamera. The zone tests share the player field, so Player must run before Walk. Zone wires
 * each zone's three events to the shared calls list, so the order of entries, exits and key
 * presses can be compared as plain strings.
 */
using System.Collections.Generic;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Mouse look and click on objects, and the trigger areas with the interaction key.</summary>
public class InteractionTests : Play
{
    /// <summary>
    /// Makes a named object with a solid box collider of the given edge length, so rays from the
    /// camera can hit it.
    /// </summary>
    static GameObject Box(string name, Vector3 position, float size = 1)
    {
        GameObject go = Host.Object(name, null, position);
        Host.Add<BoxCollider>(go, new { size = new Vector3(size, size, size) });
        return go;
    }

    /// <summary>
    /// Adds the camera tagged MainCamera one unit up at the origin; the pointer tests place their
    /// boxes ahead of it along +z at about that height.
    /// </summary>
    static void MainCamera()
    {
        GameObject eye = Host.Object("Eye", null, new Vector3(0, 1, 0));
        eye.tag = "MainCamera";
        Host.Add<Camera>(eye);
    }

    [Fact]
    public void LookShowsTheNameOfThePointedObjectAndAClickActsOnIt()
    {
        // The vase's name variable uses the guid name-vase, so the label shows the text from this
        // row rather than the raw objectName.
        Translation("objects.csv", "Vase,-,name-vase,Old vase,Old vase,-,-");
        Host.Add<CSVImporter>(new GameObject("CSV"), new { fileNames = new[] { "objects.csv" } });
        Host.Add<SaveManager>(new GameObject("Save"));
        Host.Add<ItemManager>(new GameObject("Items"));
        GameObject label = new GameObject("Label");
        TextMeshProUGUI text = Host.Add<TextMeshProUGUI>(Host.Object("Text", label.transform));
        Host.Add<RaycastUIScript>(label, new { tmp = text, ajustPosition = new Vector3(0, 40, 0) });
        MainCamera();
        var look = Host.Add<LookGameRaycast>(new GameObject("Look"));
        var vase = Host.Asset<ItemScriptableObject>("Vase");
        var vaseName = Host.Asset<GlobalVariableStringScriptableObject>("VaseName", new { guid = "name-vase" });
        // Three targets: the vase straight ahead of the camera, a box off to the left and further
        // away, and a smaller box to the right that is already marked done.
        RayCastItemObject near = Host.Add<RayCastItemObject>(Box("Vase", new Vector3(0, 1, 1.5f)), new { objectName = "vase", objectNameSO = vaseName, itemSO = vase });
        Host.Add<RayCastItemObject>(Box("Far", new Vector3(-3, 1, 4)), new { objectName = "far" });
        Host.Add<RayCastItemObject>(Box("Done", new Vector3(1, 1, 1.5f), 0.5f), new { objectName = "done", done = true });

        // Screen centre points straight at the vase, so the label takes its translated name and
        // sits at the ajustPosition offset.
        Host.MouseAt(960, 540);
        Host.Frame();
        Assert.Equal("Old vase", text.text);
        Assert.True(label.transform.localPosition == new Vector3(0, 40, 0));
        // Each of these three points moves the label away to x 9999: one to the left toward the
        // far box, one at the bottom edge, and one to the right in line with the done box.
        Host.MouseAt(260, 540);
        Host.Frame();
        Assert.Equal(9999, label.transform.localPosition.x);
        Host.MouseAt(960, 1079);
        Host.Frame();
        Assert.Equal(9999, label.transform.localPosition.x);
        Host.MouseAt(1583, 540);
        Host.Frame();
        Assert.Equal(9999, label.transform.localPosition.x);
        // The first click on the vase leaves its count at 0; only the second adds one and hides
        // the vase object.
        Host.Click(960, 540);
        Host.Frame();
        Assert.Equal(0, vase.num);
        Host.Click(960, 540);
        Host.Frame();
        Assert.Equal(1, vase.num);
        Assert.False(near.gameObject.activeSelf);
        // A new box takes the vase's place; switching ray casting off hides the label, and
        // switching it back on names the cup by its raw objectName, as it has no name variable.
        Host.Add<RayCastItemObject>(Box("Cup", new Vector3(0, 1, 1.5f)), new { objectName = "cup" });
        look.rayCast(false);
        Host.Frame();
        Assert.Equal(9999, label.transform.localPosition.x);
        look.rayCast(true);
        Host.Frame();
        Assert.Equal("cup", text.text);
    }

    [Fact]
    public void IsUGUIHitTellsWhetherAUiLayerObjectIsUnderThePoint()
    {
        Host.Add<EventSystem>(new GameObject("EventSystem"));
        GameObject panel = ExampleScene.UI("Panel", null, new Vector2(100, 100), new Vector2(100, 100));
        Host.Add<Image>(panel);
        // IsUGUIHit reports the panel only once it is on the UI layer, and 300 100 lies outside
        // the panel, so it misses.
        Assert.False(GameRaycastBase.IsUGUIHit(new Vector3(100, 100)));
        panel.layer = LayerMask.NameToLayer("UI");
        Assert.True(GameRaycastBase.IsUGUIHit(new Vector3(100, 100)));
        Assert.False(GameRaycastBase.IsUGUIHit(new Vector3(300, 100)));
    }

    [Fact]
    public void ItemObjectAddsOneAndHidesOncePossessedOrAtStart()
    {
        Host.Add<SaveManager>(new GameObject("Save"));
        Host.Add<ItemManager>(new GameObject("Items"));
        var shell = Host.Asset<ItemScriptableObject>("Shell");
        var owned = Host.Asset<ItemScriptableObject>("Owned", new { initialPossession = true });
        RayCastItemObject pick = Host.Add<RayCastItemObject>(Box("Shell", Vector3.zero), new { itemSO = shell });
        RayCastItemObject had = Host.Add<RayCastItemObject>(Box("Owned", Vector3.zero), new { itemSO = owned });
        // One frame runs the objects' start: the object whose item is possessed from the start
        // hides, and the other stays.
        Host.Frame();
        Assert.True(pick.gameObject.activeSelf);
        Assert.False(had.gameObject.activeSelf);
        // A click adds exactly one, marks the item possessed and hides the picked object.
        pick.leftClickAction();
        Assert.Equal((1, true), (shell.num, shell.possession));
        Assert.False(pick.gameObject.activeSelf);
    }

    [Fact]
    public void EventObjectTalksOrMovesItsEventOnceAndHidesWhenComplete()
    {
        ExampleScene scene = ExampleScene.Build(opening: false);
        var door = Host.Asset<EventScriptableObject>("Door");
        var opened = Host.Asset<EventScriptableObject>("Opened", new { initialStateType = EventScriptableObject.StateType.Complete });
        Host.Fill(EventManagerScript.Instance, new { eventContentScriptalObject = Host.Asset<EventContentScriptableObject>("Events", new { EventList = new List<EventScriptableObject> { door } }) });
        GameObject lamp = new GameObject("Lamp");
        // The lamp shows only while the door event is at least Active, compared with the GE sign.
        Host.Add<EventStateAppearScript>(lamp, new { eventStateSets = new[] { new EventStateBaseScript.EventStateSet { eventSO = door, stateType = EventScriptableObject.StateType.Active, inequalitySign = MyCheck.InequalitySign.GE } } });
        Host.Add<EventStateManager>(new GameObject("States"));
        GameObject loader = new GameObject("LoadUI");
        GameObject overlay = Host.Object("Overlay", loader.transform);
        Host.Add<LoadUIScript>(loader, new { loadUIObject = overlay, canvasGroup = Host.Add<CanvasGroup>(overlay) });
        // Knock has only a message and no event, so a click just starts the talk registered under
        // knock.
        RayCastEventObject knock = Host.Add<RayCastEventObject>(Box("Knock", Vector3.zero), new { message = "knock" });
        ExampleScene.Talk(null, "Knock", "knock", "Nobody answers.");
        // Handle moves the door event and raises map; key shares that event but also hides and
        // shows the load UI; gone uses an event that starts Complete.
        RayCastEventObject handle = Host.Add<RayCastEventObject>(Box("Handle", Vector3.zero), new { eventSO = door, map = true, mapAppearEvent = Raised("map") });
        RayCastEventObject key = Host.Add<RayCastEventObject>(Box("Key", Vector3.zero), new { eventSO = door, hide = true, loadUI = true });
        RayCastEventObject gone = Host.Add<RayCastEventObject>(Box("Gone", Vector3.zero), new { eventSO = opened, hide = true });
        // After one frame the object whose event starts Complete is already done and hidden, and
        // the lamp is off because the door has not reached Active.
        Host.Frame();
        Assert.True(gone.done);
        Assert.False(gone.gameObject.activeSelf);
        Assert.False(lamp.activeSelf);

        knock.leftClickAction();
        Assert.True(Host.RunUntil(() => scene.talkText.text == "Nobody answers."));
        // The first handle click moves the door to Active and raises map; the lamp appears, and
        // handle is done but stays visible since it does not hide.
        handle.leftClickAction();
        Assert.Equal(EventScriptableObject.StateType.Active, door.stateType);
        Assert.Equal(new[] { "map" }, calls);
        Assert.True(lamp.activeSelf && handle.done && handle.gameObject.activeSelf);
        // A second click on a done object leaves the door Active, so each object moves its event
        // once.
        handle.leftClickAction();
        Assert.Equal(EventScriptableObject.StateType.Active, door.stateType);

        // The lamp is switched off by hand so its return can be seen: right after the key click it
        // is still off, and it shows again only once frames run, with the load overlay off by
        // then.
        lamp.SetActive(false);
        key.leftClickAction();
        Assert.Equal(EventScriptableObject.StateType.Complete, door.stateType);
        Assert.False(key.gameObject.activeSelf);
        Assert.False(lamp.activeSelf);
        Assert.True(Host.RunUntil(() => lamp.activeSelf && !overlay.activeSelf));
    }

    [Fact]
    public void TargetMovesEffectObjectsToTheTargetLayerAndBack()
    {
        GameObject glow = new GameObject("Glow");
        // Lit has targetEffect on and a null slot in its list, which target passes over without
        // throwing; plain shares the glow object but has targetEffect off.
        RayCastObjectBase lit = Host.Add<RayCastObjectBase>(Box("Lit", Vector3.zero), new { targetEffect = true, effectObjects = new[] { glow, null } });
        RayCastObjectBase plain = Host.Add<RayCastObjectBase>(Box("Plain", Vector3.zero), new { effectObjects = new[] { glow } });
        lit.target(true);
        Assert.Equal(LayerMask.NameToLayer("Target"), glow.layer);
        // NameToLayer gives -1 for a missing layer, so this also checks that the Target layer
        // exists and is not the default layer.
        Assert.True(glow.layer > 0);
        // Plain has no target effect, so its target(false) leaves the glow on the Target layer;
        // only lit's call returns it to layer 0.
        plain.target(false);
        Assert.Equal(LayerMask.NameToLayer("Target"), glow.layer);
        lit.target(false);
        Assert.Equal(0, glow.layer);
    }

    /// <summary>
    /// Set by Player and moved by Walk; zone tests must call Player first.
    /// </summary>
    GameObject player;

    /// <summary>
    /// Makes a 2 by 2 by 2 trigger zone and records its enter, exit and key events in calls as the
    /// zone name followed by enter, exit or key.
    /// </summary>
    EnterExitScript Zone(string name, Vector3 at, object fields = null)
    {
        GameObject zone = Host.Object(name, null, at);
        Host.Add<BoxCollider>(zone, new { isTrigger = true, size = new Vector3(2, 2, 2) });
        EnterExitScript script = Host.Add<EnterExitScript>(zone, fields);
        script.enterEvent.AddListener(() => calls.Add(name + " enter"));
        script.exitEvent.AddListener(() => calls.Add(name + " exit"));
        script.enterKeyEvent.AddListener(() => calls.Add(name + " key"));
        return script;
    }

    /// <summary>
    /// Moves the player straight to the point and runs one frame, so trigger enter and exit for
    /// that move are handled before the next assertion.
    /// </summary>
    void Walk(Vector3 to)
    {
        player.transform.position = to;
        Host.Frame();
    }

    /// <summary>
    /// Starts the player at z -10, outside every zone these tests make, tagged Player, with a
    /// character controller and E as the interaction key.
    /// </summary>
    InteractionController Player()
    {
        player = Host.Object("Player", null, new Vector3(0, 0, -10));
        player.tag = "Player";
        Host.Add<CharacterController>(player);
        return Host.Add<InteractionController>(player, new { keyCode = KeyCode.E });
    }

    [Fact]
    public void EnterExitFiresOnceAnEntryAndUnregistersOnceOnLeavingDisablingOrRaising()
    {
        InteractionController controller = Player();
        EnterExitScript zone = Zone("Zone", Vector3.zero);
        // Entering fires enter once and registers the zone with the controller.
        Walk(Vector3.zero);
        Assert.Equal(new[] { "Zone enter" }, calls);
        Assert.Equal(new[] { zone }, controller.enterExitScripts);
        Walk(new Vector3(0, 0, -10));
        Walk(Vector3.zero);
        // Disabling the zone while the player is inside fires its exit; walking out afterwards
        // adds no second exit and logs no warning.
        zone.gameObject.SetActive(false);
        Walk(new Vector3(0, 0, -10));
        Assert.Equal(new[] { "Zone enter", "Zone exit", "Zone enter", "Zone exit" }, calls);
        Assert.DoesNotContain("[warning]", Log);

        calls.Clear();
        // In a one-time zone whose key also exits, raise fires exit before key, and later walking
        // out and back in fires nothing more.
        EnterExitScript once = Zone("Once", new Vector3(5, 0, 0), new { keyWithExit = true, oneTime = true });
        Walk(new Vector3(5, 0, 0));
        once.raise();
        Walk(new Vector3(5, 0, -10));
        Walk(new Vector3(5, 0, 0));
        Assert.Equal(new[] { "Once enter", "Once exit", "Once key" }, calls);
        Assert.Empty(controller.enterExitScripts);
        // Switching it off as an enter-exit zone deactivates its object.
        once.vaildEnterExit(false);
        Assert.False(once.gameObject.activeSelf);
    }

    [Fact]
    public void InteractionShowsTheLastTargetsPromptAndItsKeyRaisesTheNearest()
    {
        GameObject prompt = ExampleScene.UI("Prompt", null, new Vector2(960, 200), new Vector2(100, 40));
        Image key = Host.Add<Image>(Host.Object("Key", prompt.transform));
        TextMeshProUGUI label = Host.Add<TextMeshProUGUI>(ExampleScene.UI("Label", prompt.transform, new Vector2(960, 200), new Vector2(50, 40)));
        // The prompt copies the text and color of the asset it shows, sizes the label and panel to
        // the asset's widths, and fades its group over 0.1 s.
        Host.Add<InteractUIScript>(prompt, new { images = new[] { key }, text = label, adjustSize = true, adjustColor = true, fadeDuration = 0.1f });
        InteractionController controller = Player();
        var talk = Host.Asset<InteractUIScriptableObject>("Talk", new { color = Color.green, text = "Talk", textWidth = 120, UIWidth = 180 });
        var open = Host.Asset<InteractUIScriptableObject>("Open", new { color = Color.red, text = "Open", textWidth = 130, UIWidth = 190 });
        // Far lies ahead of the walk's end point and near lies behind it; both are made before the
        // first frame.
        Zone("Far", new Vector3(0, 0, 1.5f), new { interactUISO = talk });
        Zone("Near", new Vector3(0, 0, -0.5f), new { interactUISO = open });
        Host.Frame();
        // At z 0.2 the player is inside the near zone, and the prompt fades in with the near
        // zone's text, red color and widths 130 and 190.
        Walk(new Vector3(0, 0, 0.2f));
        CanvasGroup group = prompt.GetComponent<CanvasGroup>();
        Assert.True(Host.RunUntil(() => group.alpha == 1, 1));
        Assert.Equal(("Open", Color.red, Color.red), (label.text, label.color, key.color));
        Assert.Equal((130f, 190f), (label.rectTransform.sizeDelta.x, prompt.GetComponent<RectTransform>().sizeDelta.x));
        // Pressing E raises only the near zone's key event, though the far zone is close by.
        Answer(KeyCode.E, () => calls.Contains("Near key"));
        Assert.DoesNotContain("Far key", calls);
        // At z 2.5 the player has left the near zone, which ends at z 0.5, and the prompt switches
        // to the far zone's text.
        Walk(new Vector3(0, 0, 2.5f));
        Assert.Equal("Talk", label.text);
        // Turning the controller off clears its zone list and fades the prompt out.
        controller.setValid(false);
        Assert.Empty(controller.enterExitScripts);
        Assert.True(Host.RunUntil(() => group.alpha == 0, 1));
    }
}
