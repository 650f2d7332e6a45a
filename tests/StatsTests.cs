/*
 * Checks the player-stat scripts against PlayerPrefs: gold and key pickups, the exit door,
 * sarcophagus cards and the inventory's equip and save flow. Level builds the shared scene for
 * every test: it seeds base and current stats, then creates the stats component, its UI, the
 * player collider and a floating-text prefab. Tests then send trigger messages or invoke clicks
 * and step the engine. They assert on PlayerPrefs, UI text, scene changes and destroyed objects.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StatsTests : EngineTest
{
    /// <summary>
    /// Set by Level, which each test calls first.
    /// </summary>
    PlayerStats stats;
    Collider2D player;
    GameObject floatingText;

    void Level()
    {
        // Each stat gets a base and a current key. HP starts at 100 of a 120 maximum, so damage is
        // visible and the bar keeps the same range.
        foreach (var (key, value) in new[] { ("baseHP", 120), ("maxHP", 120), ("HP", 100), ("baseStrength", 10), ("strength", 10),
            ("baseDex", 10), ("dex", 10), ("baseStamina", 12), ("stamina", 12), ("baseWisdom", 10), ("wisdom", 10), ("baseToughness", 12), ("toughness", 12) })
            PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetFloat("dmgMod", 1);
        PlayerPrefs.SetFloat("critMod", 0.05f);
        PlayerPrefs.SetFloat("critModSpellBase", 0.05f);
        stats = Add<PlayerStats>("PlayerStats");
        stats.keyIcon = Obj("KeyIcon");
        stats.keyIcon.SetActive(false);
        stats.keyText = Obj("KeyHint");
        stats.goldText = Add<TextMeshProUGUI>("Gold");
        var hpBar = Add<Slider>("PlayerHPBar");
        hpBar.maxValue = 120;
        player = Player();
        floatingText = Prefab("FloatingText", new[] { "Text" });
        floatingText.AddComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Single throws unless exactly one floating-text clone exists, so each check also proves only
    /// one message was spawned.
    /// </summary>
    static string Floating() => Object.FindObjectsOfType<TextMeshProUGUI>().Single(t => t.name == "FloatingText(Clone)").text;

    [Fact]
    public void WalkingOverGoldAddsItToGold()
    {
        Level();
        var gold = Add<GoldPickupSmall>("Gold");
        gold.floatingTextPrefab = floatingText;
        PlayerPrefs.SetInt("Gold", 20);
        Engine.Step();

        gold.SendMessage("OnTriggerEnter2D", player);
        Engine.Step();

        // The pickup amount varies, so it is recovered from the saved total and checked to lie
        // between 5 and 15.
        int added = PlayerPrefs.GetInt("Gold") - 20;
        Assert.InRange(added, 5, 15);
        Assert.Equal("+" + added, Floating());
        Assert.Equal((20 + added).ToString(), stats.goldText.text);
        // Unity's overloaded equality reports a destroyed object as null, so this shows the pickup
        // removed itself.
        Assert.True(gold == null);
    }

    [Fact]
    public void TheKeyOpensTheExitDoorAndConfirmingLoadsTheLootScene()
    {
        Level();
        var key = Add<KeyLvL1>("Key");
        var confirm = Obj("MessageToPlayer2");
        var door = Add<ExitDoorLvL1>("Door");
        door.floatingTextPrefab = floatingText;
        Engine.Step();
        Assert.False(confirm.activeSelf);

        door.SendMessage("OnTriggerEnter2D", player);
        Assert.Equal("You have no Key", Floating());
        Assert.False(confirm.activeSelf);

        // A non-player collider such as an arrow must not collect the key.
        key.SendMessage("OnTriggerEnter2D", Add<Collider2D>("Arrow"));
        Assert.False(PlayerPrefs.HasKey("Key"));
        key.SendMessage("OnTriggerEnter2D", player);
        Engine.Step();
        Assert.True(PlayerPrefs.HasKey("Key"));
        Assert.True(stats.keyIcon.activeSelf);
        // Collecting the key shows the key icon and hides the key hint.
        Assert.False(stats.keyText.activeSelf);
        Assert.True(key == null);

        door.SendMessage("OnTriggerEnter2D", player);
        Assert.True(confirm.activeSelf);
        // The key flag must already be written to the prefs file on disk before the exit is
        // confirmed.
        Assert.Contains("\"Key\":1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json")));
        door.ConfirmLevelExit();
        // Confirming the exit loads the scene at build index 4.
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ASarcophagusCardDealsDamageOrGivesAstralEnergy()
    {
        Level();
        Engine.Step();
        // Builds a panel whose only front image is named after the given sprite. The name decides
        // whether the card is bad or good.
        Sarcophagus Panel(string sprite)
        {
            var panel = Add<Sarcophagus>("SarcoPanel");
            panel.frontImages = new[] { Art(sprite, 100, 150) };
            panel.cardAsButton1 = Add<Button>("Card1", panel);
            panel.cardAsButton1.gameObject.AddComponent<Image>();
            return panel;
        }
        var bad = Panel("SarcoCardTemplate3_bad");
        var good = Panel("SarcoCardTemplate3_good");

        bad.OnCard1Click();
        good.OnCard1Click();
        // The second click on the same good card must do nothing, because the first one removes
        // its button.
        good.OnCard1Click();
        Engine.Step(60);

        // The bad card takes 20 HP, from 100 down to 80, and the HP bar shows the same value.
        Assert.Equal(80, PlayerPrefs.GetInt("HP"));
        Assert.Equal(80, GameObject.Find("PlayerHPBar").GetComponent<Slider>().value);
        // Two clicks on the good card still give only 15 astral energy, the amount of a single
        // reveal.
        Assert.Equal(15, PlayerPrefs.GetInt("AstralEnergy"));
        Assert.Equal("SarcoCardTemplate3_good", good.cardAsButton1.GetComponent<Image>().sprite.name);
        // After a reveal the card face shows the front sprite and the Button component is gone.
        Assert.Null(good.cardAsButton1.GetComponent<Button>());
    }

    [Fact]
    public void TheInventoryEquipsFromTheSaveRaisesStatsAndSavesAndClearsAtClose()
    {
        Level();
        Loot(Item("Sword", stat: "strength", increase: 2), Item("Ring", stat: "dex", increase: 3));
        SaveInventory("\"Sword\",\"Ring\"", "\"Sword\"");
        var panel = Obj("InventoryOpen");
        var inventory = panel.AddComponent<LoadInventory>();
        inventory.lootHandler = LootHandler.Instance;
        inventory.lootCardSquare = Prefab("LootCard", new[] { "Title", "Description", "Value", "Level" }, new[] { "Icon", "Back" });
        inventory.lootCardSquare.AddComponent<DragAndDropInventory>();
        inventory.backPack = Obj("Backpack", panel.transform).transform;
        // Slots are named Equipped1 to Equipped4. Substring(8) removes the eight letters of
        // "Equipped", so each child is named "1" to "4".
        var slots = Enumerable.Range(1, 4).Select(i => Obj("Equipped" + i, panel.transform)).ToArray();
        foreach (var slot in slots) Obj(slot.name.Substring(8), slot.transform);
        var display = Add<StatDisplayController>("StatsDisplay");
        foreach (string stat in new[] { "maxHP", "strength", "dex" }) Add<TextMeshProUGUI>(stat, display);
        var opener = Add<InventoryOpener>("InventoryButton");
        opener.gameObject.AddComponent<Button>();
        opener.panel = panel;
        Engine.Step();

        opener.GetComponent<Button>().onClick.Invoke();
        // Opening the inventory pauses time, and closing it later restores a time scale of 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Sword", TextOf(slots[0].transform, "Title"));
        var ring = inventory.backPack.GetComponentInChildren<DragAndDropInventory>();
        Assert.Equal("Ring", TextOf(ring, "Title"));
        // The sword from the saved equip list adds 2 to a strength of 10, giving 12 in PlayerPrefs
        // and in the display.
        Assert.Equal(12, PlayerPrefs.GetInt("strength"));
        Assert.Equal("12", TextOf(display, "strength"));

        // Dropping the ring from the backpack onto the second slot equips it: dex goes from 10 to
        // 13.
        Drop(ring, slots[1].transform.GetChild(0).gameObject);
        Assert.Equal(13, PlayerPrefs.GetInt("dex"));
        Assert.Equal("13", TextOf(display, "dex"));
        // The melee modifiers are recomputed on equip and compared to four decimal places.
        Assert.Equal(1.2f, PlayerPrefs.GetFloat("dmgModMelee"), 4);
        Assert.Equal(0.065f, PlayerPrefs.GetFloat("critModMelee"), 4);

        // Closing saves both equipped items in slot order, removes every card, hides the panel and
        // unpauses time.
        inventory.SaveItemsAtClose();
        Engine.Step();
        Assert.Contains("\"eqList\":[\"Sword\",\"Ring\"]", SaveItems.Load());
        Assert.Empty(Object.FindObjectsOfType<DragAndDropInventory>());
        Assert.False(panel.activeSelf);
        Assert.Equal(1, Time.timeScale);

        opener.OnClick();
        // Reopening rebuilds both cards from the save, with the ring now in the second slot.
        Assert.Equal(2, Object.FindObjectsOfType<DragAndDropInventory>().Length);
        Assert.Equal("Ring", TextOf(slots[1].transform, "Title"));
    }
}
