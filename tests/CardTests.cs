/*
 * Tests of the upgrade card shop, the card detail popup and the deck editor. Unlocked cards come
 * from a save_cards.json written by SaveCards, where each listed name counts as one unlocked copy.
 * Cards are built by NewCard from an UpgradeShopCardManager list, and the tests check the texts,
 * the icon sizes and the deck editor's refusal of cards beyond their unlocked copies or the deck
 * limit.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CardTests : EngineTest
{
    /// <summary>
    /// Every card gets cost "2", damage "6", the description name + " text", and 800x400 art, so
    /// the assertions can predict the texts and the 2:1 icon size.
    /// </summary>
    static Card NewCard(string name, int astralEnergyCost, int maxQuantity)
    {
        var card = ScriptableObject.CreateInstance<Card>();
        card.Name = name;
        card.Cost = "2";
        card.Damage = "6";
        card.Description = name + " text";
        card.astralEnergyCost = astralEnergyCost;
        card.maxQuantity = maxQuantity;
        card.Icon = Art(name, 800, 400);
        return card;
    }

    /// <summary>
    /// Writes the unlocked list straight to the save file; a repeated name adds another copy, e.g.
    /// "ice kick" twice counts 2.
    /// </summary>
    static void SaveCards(params string[] unlocked) =>
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "save_cards.json"),
            "{\"unlockedCards\":[" + string.Join(",", unlocked.Select(c => "\"" + c + "\"")) + "]}");

    [Fact]
    public void TheCardShopListsEachCardWithItsCostMaximumAndUnlockedCount()
    {
        // Two kicks and one wall unlocked give the Amount texts "2" and "1" checked below.
        SaveCards("ice kick", "ice wall", "ice kick");
        var manager = Add<UpgradeShopCardManager>("UpgradeShopCardManager");
        manager.upgradeCards.AddRange(new[] { NewCard("ice kick", 30, 3), NewCard("ice wall", 50, 2) });
        var shop = Add<ShopUpgradeCardController>("Content");
        shop.shopManager = manager;
        shop.shopItemPrefab = Prefab("ShopCard", new[] { "Cost", "AmountMax", "Title", "Amount" }, new[] { "Icon" });
        Engine.Step();

        Assert.Equal(2, shop.transform.childCount);
        var first = shop.transform.GetChild(0);
        Assert.Equal("ice kick", TextOf(first, "Title"));
        Assert.Equal("Cost: 30", TextOf(first, "Cost"));
        // The double space is part of the expected text and must match exactly.
        Assert.Equal("of maximum  3", TextOf(first, "AmountMax"));
        Assert.Equal("2", TextOf(first, "Amount"));
        Assert.Equal("1", TextOf(shop.transform.GetChild(1), "Amount"));
        // The 800x400 art keeps its 2:1 ratio in a 145x72.5 icon.
        Assert.Equal(new Vector2(145, 72.5f), first.GetComponentInChildren<Image>().rectTransform.sizeDelta);
    }

    [Fact]
    public void ClickingAShopEntryOpensTheDetailOfItsCard()
    {
        var manager = Add<UpgradeShopCardManager>("UpgradeShopCardManager");
        manager.upgradeCards.AddRange(new[] { NewCard("ice kick", 30, 3), NewCard("ice wall", 50, 2) });
        var canvas = Add<Canvas>("Canvas");
        canvas.tag = "MainCanvas";
        var list = Obj("Content", null, typeof(RectTransform));
        Obj("First", list.transform);
        // The entry is the second child of Content, and clicking it is expected to open the second
        // card in upgradeCards, ice wall, so the list position selects the card.
        var entry = Add<OpenCloseObject>("Second", list.transform);
        entry.cardUIPrefab = Prefab("CardDetail", new[] { "Name", "Cost", "Damage", "Description", "CostAE" }, new[] { "Icon" });
        Engine.Step();

        entry.cardClicked();

        var detail = canvas.transform.GetChild(0);
        Assert.Equal("ice wall", TextOf(detail, "Name"));
        Assert.Equal("50", TextOf(detail, "CostAE"));
        Assert.Equal("ice wall text", TextOf(detail, "Description"));
        // The detail icon keeps the 2:1 ratio at 400x200.
        Assert.Equal(new Vector2(400, 200), detail.GetComponentInChildren<Image>().rectTransform.sizeDelta);

        // A second click closes the detail; the Step lets the destroy take effect before the count
        // is checked.
        entry.cardClicked();
        Engine.Step();
        Assert.Equal(0, canvas.transform.childCount);
    }

    [Fact]
    public void TheDeckEditorAddsACardOnlyWhileItsCopiesStayUnderTheUnlockedCount()
    {
        // Two kick copies are unlocked and no wall copies, which caps what the editor accepts
        // below.
        SaveCards("ice kick", "ice kick");
        var editor = Add<DeckEditor>("DeckEditorPanel");
        var container = Obj("Container", Add<Canvas>("Canvas"), typeof(RectTransform));
        var deck = Obj("DeckForGame");
        var frame = Obj("Frame");
        DragAndDropDeckEditor ListCard(string name)
        {
            var card = Obj(name, container.transform, typeof(RectTransform));
            Add<TMPro.TextMeshProUGUI>("Name", card.transform).text = name;
            var drag = card.AddComponent<DragAndDropDeckEditor>();
            drag.cardInDeckUI = Prefab("DeckEntry", new[] { "Name" });
            return drag;
        }
        var kick = ListCard("ice kick");
        var wall = ListCard("ice wall");
        Engine.Step();

        // Of three kick drops on the frame only two are expected to stick, matching the two
        // unlocked copies, and the wall, with none unlocked, is refused.
        Drop(kick, frame);
        Drop(kick, container);
        Drop(kick, frame);
        Drop(kick, frame);
        Drop(wall, frame);
        Engine.Step();

        Assert.Equal(new[] { "ice kick", "ice kick" }, editor.iceDeck);
        Assert.Equal(2, editor.deckCount);
        Assert.Equal(2, deck.transform.childCount);
        Assert.Equal("ice kick", TextOf(deck.transform.GetChild(1), "Name"));
        // Each list card returns to the container while a DeckEntry copy is spawned under
        // DeckForGame, and the kick keeps its place at sibling index 0.
        Assert.Same(container.transform, kick.transform.parent);
        Assert.Same(container.transform, wall.transform.parent);
        Assert.Equal(0, kick.transform.GetSiblingIndex());

        // With the limit below the current count, no drop adds a card and a drop on nothing leaves
        // the card in the list.
        editor.maxDeckCount = 1;
        Drop(wall, frame);
        Drop(kick, null);
        Engine.Step();
        Assert.Equal(2, deck.transform.childCount);
        Assert.Same(container.transform, wall.transform.parent);
        Assert.Same(container.transform, kick.transform.parent);

        // Even with the wall unlocked, a deck already at the limit of 2 refuses it.
        editor.maxDeckCount = 2;
        editor.unlockedCards.Add("ice wall");
        Drop(wall, frame);
        Assert.Equal(new[] { "ice kick", "ice kick" }, editor.iceDeck);
    }
}
