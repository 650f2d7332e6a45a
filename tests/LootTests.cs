/*
 * Tests the loot screen. They cover the loot catalogue that keeps one instance across scene loads,
 * the adapter that builds a card for each ShopItem, the panel that flips at most two card buttons,
 * dragging a card to the backpack or the shop, and the keep button. The card prefab carries one
 * text child for each name in CardTexts plus an Icon image. Saved inventory and gold are set
 * through SaveInventory and PlayerPrefs before a drop, and read back afterwards.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LootTests : EngineTest
{
    /// <summary>
    /// Child text names on the card prefab, in the same order as the values expected in the adapter
    /// test.
    /// </summary>
    static readonly string[] CardTexts = { "Title", "Description", "Value", "Level" };

    [Fact]
    public void TheLootCatalogStaysASingleInstanceAcrossSceneLoads()
    {
        // The first handler survives its step; the second, created after scene 4 loads, is
        // expected to be destroyed, leaving only Sword in the catalogue.
        var first = Loot(Item("Sword"));
        Engine.Step();
        SceneManager.LoadScene(4);
        var second = Loot(Item("Axe"));
        Engine.Step();

        Assert.True(first != null);
        // Unity's overloaded == is true for a destroyed object, so Assert.True is used here
        // instead of Assert.Null.
        Assert.True(second == null);
        Assert.Same(first, LootHandler.Instance);
        Assert.Equal("Sword", LootHandler.Instance.lootCardOptions.Single().itemName);
    }

    /// <summary>
    /// Each adapter gets its own LootHandler with the given items; built cards are expected under
    /// dumpPanel.
    /// </summary>
    ShopItemToLootPanelAdapter Adapter(params ShopItem[] items)
    {
        var panel = Obj("LootPanel");
        var adapter = panel.AddComponent<ShopItemToLootPanelAdapter>();
        adapter.lootHandler = Loot(items);
        adapter.lootCardUI = Prefab("LootCard", CardTexts, new[] { "Icon" });
        adapter.dumpPanel = Obj("Dump").transform;
        return adapter;
    }

    [Fact]
    public void TheAdapterBuildsOneCardPerLootOption()
    {
        var axe = Item("Axe", level: 2, sellValue: 35);
        // A 360 x 540 image is expected to show at 120 x 180, one third on each side, so the
        // aspect ratio is kept.
        axe.image = Art("Axe", 360, 540);
        var adapter = Adapter(Item("Sword"), axe);
        Engine.Step();

        Assert.Equal(2, adapter.createdLootCards.Count);
        var card = adapter.createdLootCards[1];
        Assert.Same(adapter.dumpPanel, card.transform.parent);
        // Expected in CardTexts order: name, description, sell value 35 and level 2.
        Assert.Equal(new[] { "Axe", "Axe text", "35", "2" }, CardTexts.Select(t => TextOf(card.transform, t)));
        Assert.Equal(new Vector2(120, 180), card.GetComponentInChildren<Image>().rectTransform.sizeDelta);
    }

    [Fact]
    public void TheLootPanelTurnsAtMostTwoCardsIntoLootCards()
    {
        var adapter = Adapter(Item("Sword"), Item("Axe"));
        var lootPanel = adapter.gameObject.AddComponent<LootPanel>();
        var row = Obj("Cards", null, typeof(RectTransform));
        lootPanel.cardAsButton1 = Add<Button>("Card1", row.transform);
        lootPanel.cardAsButton2 = Add<Button>("Card2", row.transform);
        lootPanel.cardAsButton3 = Add<Button>("Card3", row.transform);
        Engine.Step();

        // Card1 is clicked twice and the other cards once each, with 40 steps to finish; Card3
        // stays untouched first in the row, and the two turned cards are expected to carry loot
        // titles and a quaternion y of 1, a half turn about the y axis.
        lootPanel.OnCard1Click();
        Engine.Step();
        lootPanel.OnCard1Click();
        lootPanel.OnCard2Click();
        lootPanel.OnCard3Click();
        Engine.Step(40);

        Assert.Equal(3, row.transform.childCount);
        Assert.Equal("Card3", row.transform.GetChild(0).name);
        var turned = row.transform.Cast<Transform>().Skip(1).ToList();
        Assert.All(turned, t => Assert.Contains(TextOf(t, "Title"), new[] { "Sword", "Axe" }));
        Assert.All(turned, t => Assert.Equal(180f, t.localRotation.y * 180, 1));
    }

    [Fact]
    public void ALootCardGoesToTheBackpackOrIsSoldOrReturns()
    {
        // Builds a screen with Backpack, Shop and a Row holding one card titled Sword worth 35;
        // both effects share one prefab with a ParticleSystem.
        DragAndDropLoot Screen()
        {
            var root = Obj("LootScreen");
            Obj("Backpack", root.transform);
            Obj("Shop", root.transform);
            var card = Obj("LootCard", Obj("Row", root.transform).transform, typeof(RectTransform));
            Add<TextMeshProUGUI>("Title", card.transform).text = "Sword";
            Add<TextMeshProUGUI>("Value", card.transform).text = "35";
            var loot = card.AddComponent<DragAndDropLoot>();
            loot.keepEffect = loot.sellEffect = Prefab("Effect");
            loot.keepEffect.AddComponent<ParticleSystem>();
            return loot;
        }

        var full = Screen();
        // Sixteen saved items fill the backpack, so a drop there sends the card back to Row, as
        // does a drop onto Row itself.
        SaveInventory(string.Join(",", Enumerable.Repeat("\"Axe\"", 16)));
        Drop(full, GameObject.Find("Backpack"));
        Assert.Equal("Row", full.transform.parent.name);
        Drop(full, GameObject.Find("Row"));
        Assert.Equal("Row", full.transform.parent.name);

        // With room in the backpack, Sword is appended to items while eqList is untouched, the
        // card and both drop targets are destroyed, and the keep effect plays.
        SaveInventory("\"Axe\"", "\"Axe\"");
        Drop(full, GameObject.Find("Backpack"));
        Engine.Step();
        Assert.Equal("{\"items\":[\"Axe\",\"Sword\"],\"eqList\":[\"Axe\"]}", SaveItems.Load());
        Assert.True(full == null);
        Assert.Null(GameObject.Find("Backpack"));
        Assert.Null(GameObject.Find("Shop"));
        Assert.True(Object.FindObjectOfType<ParticleSystem>().isPlaying);

        var sold = Screen();
        // Selling adds the card's Value to Gold: 120 + 35 = 155.
        PlayerPrefs.SetInt("Gold", 120);
        Drop(sold, GameObject.Find("Shop"));
        Engine.Step();
        Assert.Equal(155, PlayerPrefs.GetInt("Gold"));
        Assert.True(sold == null);
        Assert.Null(GameObject.Find("Backpack"));
    }

    [Fact]
    public void KeepingACardEnlargesItAndRemovesTheKeepButtons()
    {
        // After KeepItem, the card parent grows to 1.2 and both Keep Button components are gone
        // while a Keep object still exists, leaving Leave as the only Button.
        var keep = Add<KeepLoot>("KeepLoot");
        keep.parentObject = Obj("Card1");
        Add<Button>("Keep");
        Add<Button>("Keep");
        var leave = Add<Button>("Leave");

        keep.KeepItem();
        Engine.Step();

        Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), keep.parentObject.transform.localScale);
        Assert.Equal(new[] { leave }, Object.FindObjectsOfType<Button>());
        Assert.NotNull(GameObject.Find("Keep"));
    }
}
