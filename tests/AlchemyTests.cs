/*
 * Tests of the alchemy station and of opening item cards, built on the EngineTest helpers. Station
 * sets up a station over a saved inventory and a loot table of three items, in which the level-one
 * Herb upgrades to the level-two Herb+. Each test then drops cards on the A, B, C and TrashBin
 * slots and checks several results: the line materials between slots, the station's item list, the
 * save written at close, and the spawned cards. Cards and Lines read back the state that the
 * assertions compare.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AlchemyTests : EngineTest
{
    /// <summary>
    /// Set by Station and read by Cards and Lines, so each test must call Station before using
    /// them.
    /// </summary>
    AlchemyStation station;
    /// <summary>
    /// Two separate instances, so the assertions can tell a plain line from a glowing one by
    /// reference.
    /// </summary>
    Material line = new Material(), glow = new Material();

    /// <summary>
    /// items is a comma-separated list of quoted item names, passed unchanged to SaveInventory.
    /// </summary>
    void Station(string items)
    {
        var herbPlus = Item("Herb+", level: 2);
        var herb = Item("Herb");
        // Only Herb has an upgrade target, and Crown sits at level 3, which the no-merge test
        // relies on.
        herb.upgradeTarget = herbPlus;
        Loot(herb, herbPlus, Item("Crown", level: 3));
        SaveInventory(items);
        station = Add<AlchemyStation>("AlchemyStation");
        station.lootHandler = LootHandler.Instance;
        station.lootCardSquare = Prefab("LootCard", new[] { "Title", "Description", "Value", "Level" }, new[] { "Icon", "Back" });
        station.lootCardSquare.AddComponent<DragAndDropAlchemy>();
        station.backPack = Obj("Backpack", station).transform;
        station.line = line;
        station.glow = glow;
        station.lineAB = Add<Image>("AB", station);
        station.lineAC = Add<Image>("AC", station);
        station.lineBC = Add<Image>("BC", station);
        station.mergeEffekt = Prefab("MergeEffect");
        station.effectSpawnLocation = Obj("EffectSpawn");
        // The slots are children with fixed names, so the tests can reach them through
        // GameObject.Find.
        foreach (string slot in new[] { "A", "B", "C", "TrashBin" }) Obj(slot, station);
    }

    /// <summary>
    /// The returned array keeps its references after a drop moves a card out of the backpack, so
    /// the tests can keep using herbs[i] after slotting them.
    /// </summary>
    DragAndDropAlchemy[] Cards(string title) =>
        station.backPack.GetComponentsInChildren<DragAndDropAlchemy>().Where(c => TextOf(c, "Title") == title).ToArray();

    /// <summary>
    /// The order AB, AC, BC is the order of the expected arrays in the assertions.
    /// </summary>
    Material[] Lines() => new[] { station.lineAB.material, station.lineAC.material, station.lineBC.material };

    [Fact]
    public void ThreeSameItemsInTheSlotsMergeIntoTheirUpgrade()
    {
        Station("\"Herb\",\"Herb\",\"Herb\",\"Crown\"");
        var opener = Asleep<openAlchemyCollider>("AlchemyTrigger");
        opener.alchemyPanel = Obj("AlchemyPanel");
        opener.alchemyPanel.AddComponent<Animator>();
        opener.gameObject.SetActive(true);
        var player = Player();

        // Entering the trigger with the player is expected to fire the panel's fly-in and fill the
        // backpack with one card per saved item: four here.
        opener.SendMessage("OnTriggerEnter2D", player);

        Assert.Contains("alchemyFlyIn", opener.alchemyPanel.GetComponent<Animator>().triggers);
        Assert.Equal(4, station.backPack.childCount);
        var herbs = Cards("Herb");
        Drop(herbs[0], GameObject.Find("A"));
        Assert.Same(GameObject.Find("A").transform, herbs[0].transform.parent);
        // With one card slotted, all three lines keep the plain material.
        Assert.Equal(new[] { line, line, line }, Lines());
        Drop(herbs[1], GameObject.Find("B"));
        // Two matching herbs in A and B make only the AB line glow.
        Assert.Equal(new[] { glow, line, line }, Lines());
        // The Crown goes to the trash, so the merge below consumes only herbs.
        Drop(Cards("Crown")[0], GameObject.Find("TrashBin"));
        Drop(herbs[2], GameObject.Find("C"));
        Engine.Step();

        Assert.Equal(new[] { glow, glow, glow }, Lines());
        // Three herbs merged and the crown trashed leave the list holding only the upgrade.
        Assert.Equal(new[] { "Herb+" }, station.items);
        Assert.Equal(0, GameObject.Find("A").transform.childCount + GameObject.Find("C").transform.childCount);
        Assert.Equal("Herb+", TextOf(station.effectSpawnLocation.transform, "Title"));
        Assert.Equal("2", TextOf(station.effectSpawnLocation.transform, "Level"));
        // The effect clones are expected to last a bounded time; after 101 more frames none
        // remains.
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "MergeEffect(Clone)"));
        Engine.Step(101);
        Assert.Null(GameObject.Find("MergeEffect(Clone)"));
    }

    [Fact]
    public void LevelThreeItemsDoNotMergeAndClosingSavesAndClears()
    {
        // Level-3 items have no upgrade, so three crowns leave every line material unassigned and
        // the item list unchanged.
        Station("\"Crown\",\"Crown\",\"Crown\"");
        station.LoadMyInventory();
        var crowns = Cards("Crown");
        foreach (var (card, slot) in crowns.Zip(new[] { "A", "B", "C" })) Drop(card, GameObject.Find(slot));
        // Dropping the third crown back on the backpack takes it out of slot C, while the crown in
        // B stays put.
        Drop(crowns[2], GameObject.Find("Backpack"));
        Engine.Step();

        Assert.Equal(new Material[] { null, null, null }, Lines());
        Assert.Equal(new[] { "Crown", "Crown", "Crown" }, station.items);
        Assert.Same(GameObject.Find("B").transform, crowns[1].transform.parent);

        // One crown is removed from the list before closing, so the expected save shows that it is
        // written from station.items and not from the cards.
        station.items.Remove("Crown");
        station.SaveItemsAtClose();
        Engine.Step();
        Assert.Equal("{\"items\":[\"Crown\",\"Crown\"],\"eqList\":[]}", SaveItems.Load());
        // Closing is expected to destroy every alchemy card.
        Assert.Empty(Object.FindObjectsOfType<DragAndDropAlchemy>());

        // An empty save must give an empty item list rather than failing.
        SaveItems.Save("");
        station.LoadMyInventory();
        Assert.Empty(station.items);
    }

    [Fact]
    public void AnAlchemyOrInventoryItemOpensTheCardOfItsLootOption()
    {
        var crown = Item("Crown", level: 3);
        // The 300x600 art checks aspect handling: the icon is expected at 190x380, the same 1:2
        // ratio.
        crown.image = Art("Crown", 300, 600);
        Loot(Item("Herb"), crown);
        var shopCanvas = Add<Canvas>("Shop");
        var canvas = Add<Canvas>("Canvas");
        GameObject Entry(string name)
        {
            var entry = Obj(name);
            Add<TextMeshProUGUI>("Title", entry.transform).text = "Crown";
            return entry;
        }
        var alchemyItem = Entry("AlchemyItem").AddComponent<OpenCloseAlchemyItem>();
        var inventoryItem = Entry("InventoryItem").AddComponent<OpenCloseInventoryItem>();
        // Both entries share one card prefab, so any difference in where the cards appear comes
        // from the entry type.
        alchemyItem.cardUIPrefab = inventoryItem.cardUIPrefab = Prefab("CardUI", new[] { "Title", "Description", "Level" }, new[] { "Icon" });
        Engine.Step();

        // The alchemy entry is expected to open its card under Shop and the inventory entry under
        // Canvas; each card is found by matching the entry's Title text to the loot item.
        alchemyItem.OpenObject();
        inventoryItem.OpenObject();
        // After CloseObject the opened card is still under Canvas, but the inventory entry itself
        // is expected to end up inactive.
        inventoryItem.CloseObject();

        foreach (var opened in new[] { shopCanvas.transform.GetChild(0), canvas.transform.GetChild(0) })
        {
            Assert.Equal(new[] { "Crown", "Crown text", "3" }, new[] { "Title", "Description", "Level" }.Select(t => TextOf(opened, t)));
            Assert.Equal(new Vector3(2, 2, 2), opened.localScale);
            Assert.Equal(new Vector2(190, 380), opened.GetComponentInChildren<Image>().rectTransform.sizeDelta);
        }
        Assert.Equal(1, shopCanvas.transform.childCount);
        Assert.False(inventoryItem.gameObject.activeSelf);
    }
}
