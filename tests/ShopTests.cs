/*
 * Drives the shop scripts through the test engine: a trigger opens the shop panel and its item
 * list, a buy button spends saved gold, and the upgrade tree fills from its list. Each test builds
 * and wires objects, seeds PlayerPrefs, steps the engine so start-up code runs, then reads back UI
 * text, PlayerPrefs and the save strings.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : EngineTest
{
    [Fact]
    public void TheShopOpensForThePlayerAndListsItsItemsWithPricesAndGold()
    {
        // Gold is seeded before the first engine step, so the gold line can read "your gold: 75".
        PlayerPrefs.SetInt("Gold", 75);
        var panel = Obj("ShopPanel");
        var manager = Add<ShopManager>("ShopManager", panel.transform);
        manager.goldText = Add<TextMeshProUGUI>("GoldText", panel.transform);
        var sword = Item("Sword");
        sword.image = Art("Sword", 300, 150);
        manager.card.AddRange(new[] { sword, Item("Ring") });
        // The list and trigger are wired while inactive and switched on only after their fields
        // are set.
        var controller = Asleep<ShopItemController>("Content");
        var list = controller.gameObject;
        controller.shopManager = manager;
        controller.shopPanel = Obj("ItemPanel");
        controller.shopItemPrefab = Prefab("ShopItem", new[] { "Title", "Description", "Cost" }, new[] { "Icon" });
        var collider = Asleep<openShopCollider>("ShopTrigger");
        collider.shopPanel = panel;
        collider.gameObject.SetActive(true);
        list.SetActive(true);
        Assert.False(panel.activeSelf);
        Assert.False(controller.shopPanel.activeSelf);

        // A collider that is not the player must leave the panel closed. Only the player's
        // collider opens it.
        collider.SendMessage("OnTriggerEnter2D", Add<Collider2D>("Skeleton"));
        Assert.False(panel.activeSelf);
        var player = Player();
        collider.SendMessage("OnTriggerEnter2D", player);
        Assert.True(panel.activeSelf);
        Engine.Step();

        Assert.Equal("your gold: 75", manager.goldText.text);
        // One child card per entry in the manager's card list, so two for the sword and the ring.
        Assert.Equal(2, list.transform.childCount);
        var first = list.transform.GetChild(0);
        Assert.Equal(new[] { "Sword", "Sword text", "50" }, new[] { "Title", "Description", "Cost" }.Select(t => TextOf(first, t)));
        // The 300 by 150 sword art is expected at 150 by 75, half size with the same aspect ratio.
        Assert.Equal(new Vector2(150, 75), first.GetComponentInChildren<Image>().rectTransform.sizeDelta);
    }

    [Fact]
    public void BuyingTakesTheGoldSavesTheItemAndRefusesWithTooLittleGold()
    {
        var card = Obj("ShopItem");
        Add<TextMeshProUGUI>("Title", card.transform).text = "Ring";
        Add<TextMeshProUGUI>("Cost", card.transform).text = "40";
        var buy = Add<BuyAtShop>("Buy", card.transform);
        var effect = Prefab("BuyEffect");
        effect.AddComponent<ParticleSystem>();
        Serialized(buy, "buyEffect", effect);
        // The card shows a cost of 40 against 50 gold, so exactly one purchase can succeed.
        PlayerPrefs.SetInt("Gold", 50);
        Engine.Step();

        buy.BuySelectedItem();
        Engine.Step();
        // This second buy finds only 10 gold against a cost of 40 and must be refused.
        buy.BuySelectedItem();

        // 50 minus 40 leaves 10, and the save lists the ring once, so the refused buy neither
        // charged nor saved.
        Assert.Equal(10, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("{\"items\":[\"Ring\"],\"eqList\":[]}", SaveItems.Load());
        Assert.True(Object.FindObjectOfType<ParticleSystem>().isPlaying);
        // The buy effect played once, and no second particle system exists from the refused buy.
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>());

        // With the save emptied, a further refused buy must not write anything back.
        SaveItems.Save("");
        buy.BuySelectedItem();
        Assert.Equal("", SaveItems.Load());
    }

    [Fact]
    public void TheSkillTreeListsItsUpgradesAndShowsAstralEnergy()
    {
        PlayerPrefs.SetInt("AstralEnergy", 30);
        var manager = Add<UpgradeShopManager>("UpgradeShopManager");
        manager.astralEnergyText = Add<TextMeshProUGUI>("AE");
        var upgrade = ScriptableObject.CreateInstance<Upgrades>();
        upgrade.Name = "Thick Skin";
        upgrade.description = "more toughness";
        upgrade.astralEnergyCost = 25;
        upgrade.Icon = Art("skin", 64, 64);
        manager.upgradeItems.Add(upgrade);
        var controller = Add<ShopUpgradeItemController>("Content");
        controller.shopManager = manager;
        controller.shopItemPrefab = Prefab("UpgradeItem", new[] { "Title", "Description", "Cost" }, new[] { "Icon" });
        var link = Add<UpgradeButtonLinkToScriptable>("UpgradeButton");
        Serialized(link, "linkedUpgrade", upgrade);
        Engine.Step();

        Assert.Equal("Astral Energy: 30", manager.astralEnergyText.text);
        var item = controller.transform.GetChild(0);
        // Upgrade costs are shown with a "Cost: " prefix, unlike the bare number on shop cards.
        Assert.Equal(new[] { "Thick Skin", "more toughness", "Cost: 25" }, new[] { "Title", "Description", "Cost" }.Select(t => TextOf(item, t)));
        Assert.Same(upgrade.Icon, item.GetComponentInChildren<Image>().sprite);
        // The button link returns the very upgrade asset set on its serialized field.
        Assert.Same(upgrade, link.GetLinkedUpgrade());

        // No upgrade save exists at first, and a saved string is loaded back unchanged.
        Assert.Null(SaveUpgrades.Load());
        SaveUpgrades.Save("{\"levels\":[1]}");
        Assert.Equal("{\"levels\":[1]}", SaveUpgrades.Load());
    }
}
