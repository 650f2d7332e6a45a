/*
 * Tests the small gameplay scripts one at a time: potion, breakable props, sarcophagus panel,
 * cameras, panel fade, toggle and switcher, sprite animation, spawner, item slot, screen shake,
 * and particles. Each test builds only the objects a script needs. It then drives the script by
 * calling its methods, sending Unity messages with SendMessage, or feeding Input and stepping
 * frames with Engine.Step. Results are read from PlayerPrefs, the scene's objects, or the recorded
 * GUI draws. The engine is reset and Random reseeded per test, so frame counts and random rolls
 * repeat across runs.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PieceTests : EngineTest
{
    [Fact]
    public void APotionHealsTwentyUpToMaxHP()
    {
        // 110 + 20 would give 130, so HP is capped at maxHP 120, yet the floating text is still
        // expected to read +20.
        PlayerPrefs.SetInt("maxHP", 120);
        PlayerPrefs.SetInt("HP", 110);
        var bar = Add<Slider>("PlayerHPBar");
        bar.maxValue = 120;
        var potion = Add<HealthPotionPickUp>("Potion");
        potion.floatingTextPrefab = Prefab("FloatingText");
        potion.floatingTextPrefab.AddComponent<TextMeshProUGUI>();

        potion.SendMessage("OnTriggerEnter2D", Player());
        Engine.Step();

        Assert.Equal(120, PlayerPrefs.GetInt("HP"));
        Assert.Equal(120, bar.value);
        var text = Object.FindObjectOfType<TextMeshProUGUI>();
        Assert.Equal("+20", text.text);
        Assert.Equal(Color.green, text.color);
        Assert.True(potion == null);
    }

    [Fact]
    public void TappingABreakableObjectBreaksItAndDropsByItsThresholds()
    {
        // Sets up a camera tagged MainCamera for the tap on the vase; BreakableStuff gets one step
        // before the first click.
        Add<Camera>("Main Camera").tag = "MainCamera";
        Add<BreakableStuff>("Tapper");
        Engine.Step();
        // Each tuple is a range for the first Random.value and the drop expected in it: up to 0.05
        // gives Potion, up to 0.3 Gold, up to 0.6 Deco, and above that nothing.
        foreach (var (low, high, drop) in new[] { (0f, 0.05f, "Potion"), (0.05f, 0.3f, "Gold"), (0.3f, 0.6f, "Deco"), (0.6f, 1f, null) })
        {
            var vase = Add<breakIt>("Vase");
            vase.tag = "breakable";
            vase.gameObject.AddComponent<Collider2D>();
            vase.transform.position = new Vector3(3, 4, 0);
            vase.brokenPreFab = Prefab("Broken");
            vase.healthPotionPrefab = Prefab("Potion");
            vase.goldPrefab = Prefab("Gold");
            vase.decoObject = Prefab("Deco");
            int seed = 0;
            float roll;
            // Searches seeds until the first value falls in (low, high], then reseeds so the first
            // value drawn after the click is that roll; for example, the Gold round needs a roll
            // between 0.05 and 0.3.
            do { UnityEngine.Random.InitState(++seed); roll = UnityEngine.Random.value; } while (roll <= low || roll > high);
            UnityEngine.Random.InitState(seed);

            // The click at (3.2, 3.9) is expected to hit the vase at (3, 4); the broken clone
            // appears at the vase's position, and any drop at half scale.
            Input.Click(new Vector3(3.2f, 3.9f, 0));
            Engine.Step();

            Assert.True(vase == null);
            var clones = Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)")).ToList();
            Assert.Equal(new Vector3(3, 4, 0), clones.Single(t => t.name == "Broken(Clone)").position);
            Assert.Equal(drop == null ? 1 : 2, clones.Count);
            if (drop != null) Assert.Equal(new Vector3(0.5f, 0.5f, 0), clones.Single(t => t.name == drop + "(Clone)").localScale);
            // Clones are destroyed between rounds so each round counts only its own.
            foreach (var clone in clones) Object.Destroy(clone.gameObject);
            Engine.Step();
        }
    }

    [Fact]
    public void ASarcophagusOpensOneSharedPanelAndIsReplacedAfterThePick()
    {
        // Both triggers share one panel prefab, and panelObj is static, so both are expected to
        // reuse one panel under the canvas. The first sits under Props at scale (2, 2, 1) so the
        // replacement's parent and scale can be checked.
        var canvas = Add<Canvas>("Canvas");
        var first = Add<SarcophagusTrigger>("Sarcophagus");
        var second = Add<SarcophagusTrigger>("Sarcophagus");
        first.panelPrefab = second.panelPrefab = Prefab("SarcoPanel");
        var cards = first.panelPrefab.AddComponent<Sarcophagus>();
        cards.cardAsButton1 = Add<Button>("Card1", first.panelPrefab.transform);
        cards.cardAsButton2 = Add<Button>("Card2", first.panelPrefab.transform);
        first.replacementPrefab = second.replacementPrefab = Prefab("OpenSarcophagus");
        first.tag = second.tag = "Sarco";
        first.transform.SetParent(Obj("Props").transform);
        first.transform.localScale = new Vector3(2, 2, 1);
        second.transform.position = new Vector3(6, 0, 0);
        var player = Player();
        player.transform.position = second.transform.position;
        Engine.Step();

        second.SendMessage("OnTriggerEnter2D", player);
        var panel = SarcophagusTrigger.panelObj.GetComponent<Sarcophagus>();
        // After a pick on the second sarcophagus the panel is hidden; entering the first reopens
        // the same panel, so the canvas still has one child.
        panel.OnCard1Click();
        SarcophagusTrigger.panelObj.SetActive(false);
        player.transform.position = first.transform.position;
        first.SendMessage("OnTriggerEnter2D", player);
        Assert.Equal(1, canvas.transform.childCount);
        Assert.True(SarcophagusTrigger.panelObj.activeSelf);

        // After the second pick both sarcophagi are gone, and a replacement under Props keeps the
        // first one's scale.
        panel.OnCard2Click();
        Engine.Step();
        Assert.True(second == null);
        Assert.True(first == null);
        var replacement = GameObject.Find("Props").transform.GetChild(0);
        Assert.Equal("OpenSarcophagus(Clone)", replacement.name);
        Assert.Equal(new Vector3(2, 2, 1), replacement.localScale);
    }

    [Fact]
    public void TheCamerasFollowTheirTargetAndTheDungeonCameraSitsAtTheOriginDuringABattle()
    {
        // Each camera is expected at its target with z = -10; once battle scene 3 loads
        // additively, the main camera moves to (0, 0, -10).
        Obj("DungeonCanvas").tag = "dungeonCanvasUI";
        var target = Obj("Player").transform;
        target.position = new Vector3(4, 5, 0);
        var follow = Add<CameraFollow>("Main Camera");
        follow.target = target;
        var shop = Add<CameraFollowShop>("ShopCamera");
        shop.target = target;
        Engine.Step();
        Assert.Equal(new Vector3(4, 5, -10), follow.transform.position);
        Assert.Equal(new Vector3(4, 5, -10), shop.transform.position);

        SceneManager.LoadScene(3, LoadSceneMode.Additive);
        Engine.Step();
        Assert.Equal(new Vector3(0, 0, -10), follow.transform.position);
    }

    [Fact]
    public void APanelFadesOutAfterFiveSecondsAndHides()
    {
        // Alpha stays 1 for 250 steps, is about halfway after 30 more, and reaches 0 with the
        // panel hidden after another 30.
        var fade = Add<PanelFade>("Fader");
        fade.panel = Obj("Panel");
        var image = fade.panel.AddComponent<Image>();
        Engine.Step(250);
        Assert.Equal(1f, image.color.a);
        Engine.Step(30);
        Assert.InRange(image.color.a, 0.3f, 0.7f);
        Engine.Step(30);
        Assert.Equal(0f, image.color.a);
        Assert.False(fade.panel.activeSelf);
    }

    [Fact]
    public void APanelControllerTogglesAndClearsItsPanelOnlyWhileHidden()
    {
        // DestoryChildren is expected to clear children only while the panel is hidden: after the
        // first toggle shows it the child remains, and after the second toggle hides it the child
        // is removed.
        var controller = Add<PanelController>("Controller");
        controller.panel = Obj("Panel");
        controller.panel.SetActive(false);
        Obj("Card", controller.panel.transform);

        controller.TogglePanel();
        controller.DestoryChildren();
        Engine.Step();
        Assert.True(controller.panel.activeSelf);
        Assert.Equal(1, controller.panel.transform.childCount);

        controller.TogglePanel();
        controller.DestoryChildren();
        Engine.Step();
        Assert.False(controller.panel.activeSelf);
        Assert.Equal(0, controller.panel.transform.childCount);
    }

    [Fact]
    public void ThePanelSwitcherMovesByArrowKeysAndSwipesAndStopsAtTheEnds()
    {
        // Arrow presses and swipes get 15 steps each to finish; left on page 0 and right on the
        // last page change nothing, and a 200-pixel swipe to the left moves forward one page.
        var switcher = Add<PanelSwitcher>("Switcher");
        switcher.panels = new[] { Obj("Page1"), Obj("Page2"), Obj("Page3") };
        Engine.Step();
        int Shown() => System.Array.FindIndex(switcher.panels, p => p.activeSelf);
        Assert.Equal(0, Shown());

        Input.Press(KeyCode.LeftArrow);
        Engine.Step(15);
        Assert.Equal(0, Shown());
        Input.Press(KeyCode.RightArrow);
        Engine.Step(15);
        Assert.Equal(1, Shown());
        // The page left behind is expected back at local position zero.
        Assert.Equal(Vector3.zero, switcher.panels[0].transform.localPosition);

        Input.SetTouch(new Vector2(500, 900), TouchPhase.Began);
        Engine.Step();
        Input.SetTouch(new Vector2(300, 900), TouchPhase.Moved);
        Engine.Step(15);
        Assert.Equal(2, Shown());
        Input.Press(KeyCode.RightArrow);
        Engine.Step(15);
        Assert.Equal(2, Shown());
        Input.Press(KeyCode.LeftArrow);
        Engine.Step(15);
        Assert.Equal(1, Shown());

        // Left arrow goes back to page 0; a swipe made of several 50-pixel moves, ending 200
        // pixels left of its start, is expected to advance to page 1.
        Input.Press(KeyCode.LeftArrow);
        Engine.Step(15);
        Input.SetTouch(new Vector2(500, 900), TouchPhase.Began);
        Engine.Step();
        for (int x = 400; x > 250; x -= 50)
        {
            Input.SetTouch(new Vector2(x, 900), TouchPhase.Moved);
            Engine.Step();
        }
        Engine.Step(15);
        Assert.Equal(1, Shown());
    }

    [Fact]
    public void TheSpriteAnimationStepsThroughItsSpritesAndStopsWithoutThem()
    {
        var animation = Add<UISpriteAnimation>("Torch");
        animation.image = animation.gameObject.AddComponent<Image>();
        // At 0.1 seconds per sprite: a after the first step, b after five more, a again after six
        // more; an animation with no sprites is expected to disable itself.
        animation.spriteArray = new[] { Art("a", 8, 8), Art("b", 8, 8) };
        animation.timeInterval = 0.1f;
        var empty = Add<UISpriteAnimation>("Empty");

        Engine.Step();
        Assert.Equal("a", animation.image.sprite.name);
        Engine.Step(5);
        Assert.Equal("b", animation.image.sprite.name);
        Engine.Step(6);
        Assert.Equal("a", animation.image.sprite.name);
        Assert.False(empty.enabled);
    }

    [Fact]
    public void TheObjectSpawnerGrowsItsObjectToTheTargetScale()
    {
        // The clone starts at spawnPosition at scale 0.1, is expected at 0.55 (halfway) after 26
        // steps, and at 1 after 30 more.
        var spawner = Add<ObjectSpawner>("Spawner");
        spawner.objectToSpawn = Prefab("Chest");
        spawner.spawnPosition = new Vector3(1, 2, 0);
        spawner.SpawnAndGrowObject();
        var chest = GameObject.Find("Chest(Clone)").transform;
        Assert.Equal(new Vector3(1, 2, 0), chest.position);
        Assert.Equal(new Vector3(0.1f, 0.1f, 0.1f), chest.localScale);

        Engine.Step(26);
        Assert.Equal(0.55f, chest.localScale.x, 2);
        Engine.Step(30);
        Assert.Equal(1f, chest.localScale.x, 2);
    }

    [Fact]
    public void AnItemSlotSnapsTheDroppedItemOntoItself()
    {
        // The dropped item is expected to take the slot's anchored position.
        var slot = Obj("Slot", null, typeof(RectTransform)).AddComponent<ItemSlot>();
        ((RectTransform)slot.transform).anchoredPosition = new Vector2(40, 60);
        var item = Obj("Item", null, typeof(RectTransform));
        slot.OnDrop(new PointerEventData { pointerDrag = item });
        Assert.Equal(new Vector2(40, 60), ((RectTransform)item.transform).anchoredPosition);
    }

    [Fact]
    public void AHitShakesTheCameraFlashesAndReturnsToRest()
    {
        var camera = Obj("Main Camera").transform;
        camera.localPosition = new Vector3(0, 0, -10);
        // Created inactive so the private cameraTransform can be set before Awake runs on
        // activation.
        var shake = Asleep<ScreenshakeAndFlash>("CombatUI");
        Serialized(shake, "cameraTransform", camera);
        shake.flashColor = new Color(1, 0, 0);
        shake.gameObject.SetActive(true);
        Engine.Step();
        Assert.Equal(new Vector3(0, 0, -10), camera.localPosition);

        // One step after a shake the camera is off rest by under 0.1, one flash in flashColor has
        // been drawn, and GUI.color is back to white.
        shake.ShakeAndFlash();
        Engine.Step();
        Assert.NotEqual(new Vector3(0, 0, -10), camera.localPosition);
        Assert.InRange(Vector3.Distance(camera.localPosition, new Vector3(0, 0, -10)), 0.0001f, 0.1f);
        Assert.Equal(new[] { new Color(1, 0, 0) }, GUI.drawn);
        Assert.Equal(Color.white, GUI.color);

        // After 30 steps the camera is at rest with four draws recorded; two overlapping shakes
        // must also end at rest.
        Engine.Step(30);
        Assert.Equal(new Vector3(0, 0, -10), camera.localPosition);
        Assert.Equal(4, GUI.drawn.Count);

        shake.ShakeAndFlash();
        Engine.Step();
        shake.ShakeAndFlash();
        Engine.Step(30);
        Assert.Equal(new Vector3(0, 0, -10), camera.localPosition);
    }

    [Fact]
    public void ParticlesStopOnCollisionAndTheBattlegroundTurnsLandscape()
    {
        // A collision is expected to stop the particles, and the battleground to switch to
        // LandscapeLeft.
        var particles = Add<ParticleSystem>("Snow");
        particles.gameObject.AddComponent<ParticleCollisionHandler>();
        particles.Play();
        Add<BattlegroundOrientation>("Battleground");
        Engine.Step();

        particles.SendMessage("OnParticleCollision", Obj("Ground"));

        Assert.False(particles.isPlaying);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }
}
