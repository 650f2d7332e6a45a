/*
 * Tests how scenes follow one another. It starts a new run from the selection canvas, leaves the
 * loot screen for the next level, moves through the menus, and plays two levels with a battle in
 * between. Scene changes are checked by the active scene's build index or name. The stat sheet,
 * key and gold are checked in PlayerPrefs before and after.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RunTests : EngineTest
{
    [Fact]
    public void TheNewRunButtonResetsTheStatSheetAndFadesIntoTheLevel()
    {
        // Leftover values from an earlier run; the launch is expected to overwrite HP and delete
        // Key and Gold.
        PlayerPrefs.SetInt("Key", 1);
        PlayerPrefs.SetInt("Gold", 80);
        PlayerPrefs.SetInt("HP", 3);
        var canvas = Obj("SelectionCanvas");
        canvas.tag = "selectionCanvas";
        var launch = canvas.AddComponent<LaunchGame>();
        launch.yourButton = canvas.AddComponent<Button>();
        launch.scene = "Level1";
        Engine.Step();

        // The click hides the selection canvas and opens build index 2 at once; the named scene
        // follows after the fade.
        launch.yourButton.onClick.Invoke();

        Assert.False(canvas.activeSelf);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // Each base stat and its current copy are expected to start equal, with HP at maxHP 120
        // and shield at 0.
        foreach (var (key, value) in new[] { ("baseHP", 120), ("baseStrength", 10), ("baseDex", 10), ("baseStamina", 12), ("baseWisdom", 10),
            ("baseToughness", 12), ("maxHP", 120), ("HP", 120), ("strength", 10), ("dex", 10), ("stamina", 12), ("wisdom", 10), ("toughness", 12), ("shield", 0) })
            Assert.Equal(value, PlayerPrefs.GetInt(key));
        Assert.Equal(1f, PlayerPrefs.GetFloat("dmgMod"));
        Assert.Equal(0.05f, PlayerPrefs.GetFloat("critMod"));
        Assert.Equal(0.05f, PlayerPrefs.GetFloat("critModSpellBase"));
        Assert.False(PlayerPrefs.HasKey("Key"));
        Assert.False(PlayerPrefs.HasKey("Gold"));

        // After 45 steps the fader is nearly opaque and index 2 is still active; after 10 more,
        // Level1 is active and the fader is gone.
        Engine.Step(45);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        var fader = Object.FindObjectOfType<Fader>();
        Assert.InRange(fader.fadeColor.a, 0.85f, 0.95f);
        Engine.Step(10);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Null(Object.FindObjectOfType<Fader>());
    }

    [Fact]
    public void LeavingTheLootScreenClearsTheKeyAndOpensTheNextLevel()
    {
        PlayerPrefs.SetInt("Key", 1);
        var shop = Add<ShopManager>("ShopManager");
        // Leaving is expected to delete Key and open build index 2.
        shop.LeaveToNextLevel();
        Assert.False(PlayerPrefs.HasKey("Key"));
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheMenusShowAstralEnergyAndLoadTheirScenes()
    {
        // The menu is expected to show the saved AstralEnergy of 42 and switch back to portrait.
        PlayerPrefs.SetInt("AstralEnergy", 42);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        var menu = Add<MainMenuScript>("MainMenu");
        menu.aeText = Add<TMPro.TextMeshProUGUI>("AE");
        var play = Add<PlayButton>("Play");
        play.yourButton = play.gameObject.AddComponent<Button>();
        Engine.Step();
        Assert.Equal("42", menu.aeText.text);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);

        // Play opens index 1, the card shop 5, the skill tree 7, and BackToMainM returns to 0; a
        // new MainMenuButtons is added for each call.
        play.yourButton.onClick.Invoke();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        var buttons = Add<MainMenuButtons>("Buttons");
        buttons.GoToCardShop();
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
        buttons = Add<MainMenuButtons>("Buttons");
        buttons.GoToSkillTree();
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);

        Screen.orientation = ScreenOrientation.LandscapeLeft;
        var back = Add<BackToMainMenu>("Back");
        Engine.Step();
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        back.BackToMainM();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        // From the skill tree at index 7, the BackToMenu button is expected to return to index 0.
        SceneManager.LoadScene(7);
        var backToMenu = Add<BackToMenu>("BackToMenu");
        backToMenu.yourButton = backToMenu.gameObject.AddComponent<Button>();
        Engine.Step();
        backToMenu.yourButton.onClick.Invoke();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheNextLevelOpensAFreshSarcophagusPanelAndPlacesPropsOnceAfterABattle()
    {
        // Builds a level whose three props are sarcophagi and enters the first one's trigger so
        // the panel opens.
        void Level()
        {
            var sarcophagus = Prefab("Sarcophagus");
            sarcophagus.AddComponent<SarcophagusTrigger>().panelPrefab = Prefab("SarcoPanel");
            DungeonLevel(sarcophagus);
            Engine.Step();
            Object.FindObjectOfType<SarcophagusTrigger>().SendMessage("OnTriggerEnter2D", Player());
        }
        // Two levels with the exit door and the shop between them; the second level must show its
        // own fresh panel, leaving one canvas child with the panel active.
        Level();
        Add<ExitDoorLvL1>("ExitDoor").ConfirmLevelExit();
        Add<ShopManager>("ShopManager").LeaveToNextLevel();
        Level();

        Assert.Equal(1, Object.FindObjectOfType<Canvas>().transform.childCount);
        Assert.True(SarcophagusTrigger.panelObj.activeInHierarchy);
        // A battle round trip is expected to place three more props, for six triggers in all.
        SceneManager.LoadScene(3, LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync(3);
        Assert.Equal(3 + 3, Object.FindObjectsOfType<SarcophagusTrigger>().Length);
    }
}
