/*
 * Checks item handling by building managers, item assets and UI objects directly, running frames
 * and reading counts, logs, saved keys and printed screen text. Item gives each asset its name as
 * guid and shown name, so save keys and translation rows can use that name. MemoUI builds a memo
 * window that the memo tests reuse. The UI tests run a frame before acting so their scripts have
 * started.
 */
using System.Collections.Generic;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The item manager, the item content and the item UI, run from their start.</summary>
public class ItemTests : Play
{
    /// <summary>
    /// Sets guid and ItemName to the given name, so the save key checked later and the translation
    /// row both match it.
    /// </summary>
    static ItemScriptableObject Item(string name, object fields = null)
    {
        ItemScriptableObject item = Host.Asset<ItemScriptableObject>(name, fields);
        item.guid = name;
        item.ItemName = name;
        return item;
    }

    [Fact]
    public void AddItemClampsTheCountPlaysSavesAndRaisesTheGetEvent()
    {
        ItemScriptableObject apple = Item("apple");
        var items = Host.Asset<ItemContentScriptableObject>("Items", new { itemList = new[] { apple } });
        Host.Add<SaveManager>(new GameObject("Save"), new { baseContentScriptableObjects = new BaseContentScriptableObject[] { items } });
        Host.Add<ItemManager>(new GameObject("Items"), new { itemGetClip = ExampleScene.Clip("get", 1), gameEvent = Raised("got") });
        // 1200 is clamped to 999; the add marks the item possessed, plays the get clip, raises the
        // get event once and later saves under apple.
        ItemManager.Instance.addItem(apple, 1200);
        Assert.Equal((999, true), (apple.num, apple.possession));
        Assert.Contains("[sound] plays get", Log);
        Assert.Equal(new[] { "got" }, calls);
        Assert.True(Host.RunUntil(() => ES3.KeyExists("apple")));
        // -1000 clamps the count at 0 while possession stays true; with false, no second get sound
        // is logged.
        ItemManager.Instance.addItem(apple, -1000, false);
        Assert.Equal((0, true), (apple.num, apple.possession));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Log, "plays get"));
    }

    [Fact]
    public void TradeGivesOneLotOrEveryLotAndIsRefusedWhenShort()
    {
        Host.Add<SaveManager>(new GameObject("Save"));
        Host.Add<ItemManager>(new GameObject("Items"));
        ItemScriptableObject wood = Item("wood", new { initialNum = 7 }), plank = Item("plank");
        // With 7 wood, one lot of 3 for 1 leaves 4 and 1. Every lot of 2 for 3 then takes two
        // lots, leaving 0 wood and 1 + 6 = 7 planks. With no wood the trade is refused and nothing
        // changes.
        Assert.True(ItemManager.Instance.tradeItem(wood, plank, 3, 1, false));
        Assert.Equal((4, 1), (wood.num, plank.num));
        Assert.True(ItemManager.Instance.tradeItem(wood, plank, 2, 3, true));
        Assert.Equal((0, 7), (wood.num, plank.num));
        Assert.False(ItemManager.Instance.tradeItem(wood, plank, 1, 1));
        Assert.Equal((0, 7), (wood.num, plank.num));
    }

    [Fact]
    public void PossessionItemsListsThePossessedOrTheCounted()
    {
        ItemScriptableObject kept = Item("kept", new { initialPossession = true }), counted = Item("counted", new { initialNum = 2 });
        var items = Host.Asset<ItemContentScriptableObject>("Items", new { itemList = new[] { kept, counted, Item("none") } });
        // Without an argument only the possessed item is listed; with true only the item with a
        // count is listed, and the item with neither is never listed.
        Assert.Equal(new[] { kept }, items.possessionItems());
        Assert.Equal(new[] { counted }, items.possessionItems(true));
    }

    static TextMeshProUGUI Text(string name, Transform parent) => Host.Add<TextMeshProUGUI>(ExampleScene.UI(name, parent, new Vector2(400, 500), new Vector2(200, 50)));

    [Fact]
    public void ItemListMakesAButtonPerItemAndAClickOpensTheTranslatedDetail()
    {
        Translation("items.csv", "apple,-,apple,Pomme,Une pomme rouge,-,-");
        Host.Add<CSVImporter>(new GameObject("CSV"), new { fileNames = new[] { "items.csv" } });
        Host.Add<EventSystem>(new GameObject("EventSystem"));
        Sprite icon = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        ItemScriptableObject apple = Item("apple", new { initialNum = 2, initialPossession = true, sprite = icon, prefabObject = Host.Prefab("AppleModel") });
        apple.description = "A red apple";
        ItemScriptableObject pear = Item("pear");

        // The button object carries its own Image and has the icon Image as a child, which makes
        // the icon the second Image found under each listed button.
        GameObject prefab = Host.Prefab("ItemButton");
        GameObject buttonObject = ExampleScene.UI("Button", prefab.transform, new Vector2(0, 0), new Vector2(200, 50));
        Host.Add<Image>(buttonObject);
        Host.Add<ItemListButtonScript>(prefab, new
        {
            button = Host.Add<Button>(buttonObject),
            iconImage = Host.Add<Image>(ExampleScene.UI("Icon", buttonObject.transform, Vector2.zero, new Vector2(50, 50))),
            itemNameTMP = Text("Name", buttonObject.transform),
            itemNumTMP = Text("Num", buttonObject.transform),
        });
        GameObject detailUI = new GameObject("DetailUI");
        GameObject detail = Host.Object("Detail", detailUI.transform);
        Image window = Host.Add<Image>(ExampleScene.UI("Window", detail.transform, new Vector2(960, 540), new Vector2(400, 300)));
        GameObject render = Host.Object("Render", detail.transform);
        TextMeshProUGUI detailName = Text("DetailName", detail.transform), detailText = Text("DetailText", detail.transform);
        Host.Add<ItemDetailUIScript>(detailUI, new { detailObject = detail, nameTMP = detailName, detailTMP = detailText, windowImage = window, renderObject = render, step = 4 });
        var list = ExampleScene.UI("List", null, new Vector2(400, 500), new Vector2(200, 400));
        Host.Add<ItemListUIScript>(list, new { itemContentSO = Host.Asset<ItemContentScriptableObject>("Items", new { itemList = new[] { apple, pear } }), prefabButton = prefab.GetComponent<ItemListButtonScript>() });
        Host.Frame();

        // After one frame the list holds two children, and the printed output shows the apple's
        // count 2 and its translated name at the list's spot.
        Assert.Equal(2, list.transform.childCount);
        Assert.Equal("\"2\"\n[Pomme] at 400 500\n", Program.Read());
        Assert.Same(icon, list.transform.GetChild(0).GetComponentsInChildren<Image>()[1].sprite);
        Assert.False(detail.activeSelf);
        // Clicking that spot opens the detail with the translated name and description; the window
        // starts narrower than 400 and grows to 400 by 300, and the apple's model is placed under
        // the render object.
        Host.Click(400, 500);
        Host.Frame();
        Assert.True(detail.activeSelf);
        Assert.Equal(("Pomme", "Une pomme rouge"), (detailName.text, detailText.text));
        Assert.True(window.rectTransform.sizeDelta.x < 400);
        Assert.True(Host.RunUntil(() => window.rectTransform.sizeDelta == new Vector2(400, 300), 1));
        Assert.Equal("AppleModel(Clone)", render.transform.GetChild(0).name);
    }

    /// <summary>
    /// Builds a memo window on the given object with title, memo, height and weight texts and open
    /// and close events; the memo tests use it as well.
    /// </summary>
    internal static MemoUIScript MemoUI(GameObject on)
    {
        TextMeshProUGUI Line(string name) => Host.Add<TextMeshProUGUI>(Host.Object(name, on.transform));
        return Host.Add<MemoUIScript>(on, new
        {
            memoTitleTMP = Line("Title"), memoTMP = Line("Memo"), heightTMP = Line("Height"), weightTMP = Line("Weight"),
            openGameEvent = Host.Asset<GameEvent>("MemoOpen"), closeGameEvent = Host.Asset<GameEvent>("MemoClose"),
        });
    }

    [Fact]
    public void UseItemChecksTheItemAgainstTheOpenMemoOrTalks()
    {
        ExampleScene scene = ExampleScene.Build(opening: false);
        MemoUI(new GameObject("MemoUI"));
        GameObject detailUI = new GameObject("DetailUI");
        Host.Add<ItemDetailUIScript>(detailUI, new
        {
            detailObject = Host.Object("Detail", detailUI.transform), windowImage = Host.Add<Image>(new GameObject("Window")),
            nameTMP = Host.Add<TextMeshProUGUI>(new GameObject("Name")), detailTMP = Host.Add<TextMeshProUGUI>(new GameObject("Text")),
        });
        ItemScriptableObject key = Item("key", new { initialNum = 1 }), stone = Item("stone");
        ExampleScene.Talk(null, "None1", "item_none01", "Nothing to use it on.");
        ExampleScene.Talk(null, "None2", "item_none02", "That does not fit.");
        Host.Frame();

        // With no memo open, using the key talks the first fallback line; Space then ends the
        // talk.
        ItemDetailUIScript.Instance.setDetail(key);
        ItemDetailUIScript.Instance.useItem();
        Assert.True(Host.RunUntil(() => scene.talkText.text == "Nothing to use it on."));
        Answer(KeyCode.Space, () => !TalkUIScript.Instance.talking);

        // With a memo that asks for the key open, the stone gets the second fallback line, and the
        // key marks the memo's entry done, read from its memoItems field.
        var memo = Host.Asset<MemoScriptableObject>("Door", new { memoItems = new[] { new MemoScriptableObject.MemoItem { itemSO = key } } });
        MemoUIScript.Instance.setMemo(memo);
        ItemDetailUIScript.Instance.setDetail(stone);
        ItemDetailUIScript.Instance.useItem();
        Assert.True(Host.RunUntil(() => scene.talkText.text == "That does not fit."));
        ItemDetailUIScript.Instance.setDetail(key);
        ItemDetailUIScript.Instance.useItem();
        Assert.True(Field<MemoScriptableObject.MemoItem[]>(memo, "memoItems")[0].done);
    }

    [Fact]
    public void ItemGetPopupShowsTheNameThenFadesAndMoves()
    {
        Host.Add<ItemManager>(new GameObject("Items"));
        GameObject popup = new GameObject("Popup");
        CanvasGroup group = Host.Add<CanvasGroup>(Host.Object("Panel", popup.transform, new Vector3(0, 100, 0)), new { alpha = 0f });
        TextMeshProUGUI text = Host.Add<TextMeshProUGUI>(Host.Object("Text", group.transform));
        var ui = Host.Add<ItemGetUIScript>(popup, new { canvasGroup = group, icon = Host.Add<Image>(Host.Object("Icon", group.transform)), tmp = text });
        Host.Frame();
        ItemManager.Instance.addItem(Item("Shell"), 1, false);
        // Showing the popup sets its text to the added item's name followed by a fixed suffix.
        ui.showUI();
        Assert.Equal("Shellを入手した", text.text);
        // At 0.6 s the panel is fully shown and has moved from y 100 to 50; after 1.6 s more it
        // has faded out and reached y 0.
        Host.Run(0.6f);
        Assert.Equal(1, group.alpha);
        Assert.Equal(50, group.transform.localPosition.y, 3);
        Host.Run(1.6f);
        Assert.Equal(0, group.alpha);
        Assert.Equal(0, group.transform.localPosition.y, 3);
    }

    [Fact]
    public void ItemHoldTakesTheFirstCountedItemCyclesAndDropsItAtZero()
    {
        ItemScriptableObject a = Item("a", new { prefabObject = Host.Prefab("A") }), b = Item("b", new { initialNum = 1, prefabObject = Host.Prefab("B") }),
            c = Item("c", new { initialNum = 1, prefabObject = Host.Prefab("C") });
        GameObject hand = new GameObject("Hand");
        var hold = Host.Add<ItemHoldScript>(hand, new { itemContentSO = Host.Asset<ItemContentScriptableObject>("Items", new { itemList = new[] { a, b, c } }) });
        // Holding takes the first item with a count above zero, skipping a; changeItem steps to c
        // and then wraps to b, passing over a.
        hold.holdItem();
        Assert.Same(b, hold.nowItemSO);
        hold.changeItem();
        Assert.Same(c, hold.nowItemSO);
        hold.changeItem();
        Assert.Same(b, hold.nowItemSO);
        // After a frame the held item's model is a child of the hand.
        Host.Frame();
        Assert.Equal("B(Clone)", hand.transform.GetChild(0).name);
        // Once b's count drops to zero, holding again moves on to c.
        b.num = 0;
        hold.holdItem();
        Assert.Same(c, hold.nowItemSO);
    }
}
