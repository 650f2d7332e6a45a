using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CombatTests : EngineTest
{
    /// <summary>
    /// These fields are set by Battle, so every test calls Battle before reading them; ranged stays
    /// null when no Archer spawned.
    /// </summary>
    BattleHandler battle;
    DeckHandler hand;
    PlayerCombat player;
    CombatEnemy enemy;
    CombatRangedEnemy ranged;
    Card[] cards;

    /// <summary>
    /// Each fighter gets a slider HP bar with StatusEffects/dot and a chill object. GetChild(0) is
    /// StatusEffects, the bar's only child at that point.
    /// </summary>
    static GameObject Fighter(string name, string tag)
    {
        var f = Prefab(name);
        f.tag = tag;
        f.AddComponent<Rigidbody2D>();
        f.AddComponent<Animator>();
        var bar = Obj("HPBar", f.transform);
        bar.AddComponent<Slider>();
        Obj("dot", Obj("StatusEffects", bar.transform).transform);
        Obj("chill", bar.transform.GetChild(0));
        return f;
    }

    /// <summary>
    /// One effect prefab carries both particles and text, so it can stand in for floating text and
    /// hit effects alike.
    /// </summary>
    static GameObject Effect(string name)
    {
        var e = Prefab(name);
        e.AddComponent<ParticleSystem>();
        e.AddComponent<TextMeshProUGUI>();
        return e;
    }

    /// <summary>The battle scene (build index 3, unless a BattleTrigger loaded it) after its first two frames; the coin flip is seeded to give the ranged enemy or not.</summary>
    void Battle(bool withRanged, params (string name, string cost)[] deck)
    {
        // HP 100 of maxHP 120 produces the "100 / 120" text checked after StartCombat.
        foreach (var (key, value) in new[] { ("maxHP", 120), ("HP", 100), ("baseStrength", 10), ("strength", 15), ("baseDex", 10), ("dex", 10), ("baseWisdom", 10), ("wisdom", 20) })
            PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetFloat("dmgMod", 1);
        var stats = Add<PlayerStats>("PlayerStats");
        stats.goldText = Add<TextMeshProUGUI>("Gold");
        stats.HandleStatEffects();
        // The scene is loaded only when no BattleTrigger has loaded it already, so it is never
        // loaded twice.
        if (!SceneManager.GetSceneByBuildIndex(3).isLoaded) SceneManager.LoadScene(3, LoadSceneMode.Additive);

        var playerPrefab = Fighter("Player", "PlayerCombat");
        var pc = playerPrefab.AddComponent<PlayerCombat>();
        Serialized(pc, "poison", Obj("poison", playerPrefab.transform));
        pc.iceDagger = Prefab("IceDagger");
        pc.iceWallprefab = Prefab("IceWallPrefab");
        pc.floatingCombatTextPrefab = Effect("FloatingText");
        var enemyPrefab = Fighter("Skeleton", "Enemy");
        var ce = enemyPrefab.AddComponent<CombatEnemy>();
        var rangedPrefab = Fighter("Archer", "RangedEnemy");
        var cr = rangedPrefab.AddComponent<CombatRangedEnemy>();
        ce.slider = enemyPrefab.GetComponentInChildren<Slider>();
        cr.slider = rangedPrefab.GetComponentInChildren<Slider>();
        // A single prefab fills all four effect fields.
        ce.floatingCombatTextPrefab = ce.floatingCritTextPrefab = ce.bloodCFX = ce.hitCFX = Effect("Hit");
        cr.arrow = cr.poisonArrow = Prefab("PoisonArrow");

        battle = Add<BattleHandler>("BattleHandler");
        battle.playerPrefab = playerPrefab;
        battle.enemyPrefab = enemyPrefab;
        battle.rangedEnemyPreFab = rangedPrefab;
        battle.playerSpawn = Obj("SpawnpointPlayer");
        battle.playerSpawn.transform.position = new Vector3(-4, 0, 0);
        battle.enemySpawn = Obj("SpawnpointEnemy");
        battle.enemySpawn.transform.position = new Vector3(3, 0, 0);
        battle.rangedSpawn = Obj("SpawnpointRanged");
        battle.rangedSpawn.transform.position = new Vector3(5, 2, 0);
        var shake = Asleep<ScreenshakeAndFlash>("CombatUI");
        Serialized(shake, "cameraTransform", Obj("Main Camera").transform);
        battle.CombatUI = shake.gameObject;
        battle.UIonSpawn = Obj("UIonSpawn");
        battle.endOfCombatMessage = Obj("EndOfCombat");
        var hpBar = Add<Slider>("PlayerHPBar");
        hpBar.maxValue = 120;
        Add<TextMeshProUGUI>("Shield", hpBar);
        Add<TextMeshProUGUI>("inNumbers", hpBar);
        Add<Image>("Fill", hpBar);
        Add<TextMeshProUGUI>("AP", Obj("APContainer").transform);

        hand = Obj("Hand", null, typeof(RectTransform)).AddComponent<DeckHandler>();
        hand.cardPrefab = Prefab("Card", new[] { "Name", "Cost", "Damage", "Description" }, new[] { "Icon" });
        hand.cardPrefab.AddComponent<DragAndDrop>();
        cards = deck.Select(c =>
        {
            var card = ScriptableObject.CreateInstance<Card>();
            card.Name = c.name;
            card.Cost = c.cost;
            card.Damage = "3";
            return card;
        }).ToArray();
        hand.deck.AddRange(cards);

        // Seeds are tried from 1 upward until a first Range(0, 2) returning 0 matches withRanged.
        // For example, with withRanged true, a seed whose first draw is 1 is skipped. The found
        // seed is then set again, so the game's first draw repeats that result.
        int seed = 0;
        do UnityEngine.Random.InitState(++seed); while ((UnityEngine.Random.Range(0, 2) == 0) != withRanged);
        UnityEngine.Random.InitState(seed);
        Engine.Step(2);
        player = Object.FindObjectOfType<PlayerCombat>();
        enemy = Object.FindObjectOfType<CombatEnemy>();
        ranged = Object.FindObjectOfType<CombatRangedEnemy>();
    }

    DragAndDrop Draw(string name)
    {
        // With the deck narrowed to the one named card, the first card drawn after the hand is
        // destroyed and cleared is that card.
        hand.deck = cards.Where(c => c.Name == name).ToList();
        foreach (var card in hand.onHandCardsList) Object.Destroy(card);
        hand.onHandCardsList.Clear();
        hand.DrawCards();
        Engine.Step();
        return hand.onHandCardsList[0].GetComponent<DragAndDrop>();
    }

    /// <summary>The hero walks in, the clip's hit and end events follow, and the hero walks back.</summary>
    void Strike()
    {
        Engine.Step(40);
        player.SendMessage("OnAttackHit");
        player.SendMessage("OnAttackEnd");
        Engine.Step(40);
    }

    [Fact]
    public void BattleStartSpawnsTheFightersAndStartCombatShowsTheCombatUI()
    {
        // A one-card deck still fills a hand of five.
        Battle(false, ("ice kick", "1"));

        Assert.Equal(new Vector3(-4, 0, 0), player.transform.position);
        Assert.Equal(new Vector3(3, 0, 0), enemy.transform.position);
        Assert.Null(ranged);
        Assert.True(battle.UIonSpawn.activeSelf);
        Assert.False(battle.CombatUI.activeSelf);
        Assert.Equal(5, hand.onHandCardsList.Count);

        battle.StartCombat();
        Engine.Step();

        Assert.False(battle.UIonSpawn.activeSelf);
        Assert.True(battle.CombatUI.activeSelf);
        Assert.True(player.combatStarted);
        // A fresh turn shows 5 action points.
        Assert.Equal("5", TextOf(GameObject.Find("APContainer").transform, "AP"));
        Assert.Equal("100 / 120", TextOf(GameObject.Find("PlayerHPBar").transform, "inNumbers"));
    }

    [Fact]
    public void EachCardDoesWhatItsNameSaysAndCostsItsActionPoints()
    {
        Battle(false, ("ice kick", "1"), ("mace strike", "2"), ("ice shards", "1"), ("heartseeker", "2"), ("chop chop", "3"),
            ("ice armor", "1"), ("ice wall", "2"));
        battle.StartCombat();
        var animator = player.GetComponent<Animator>();

        // Ice kick from 65 HP: 9 damage, shield 1, and 5 AP down to 4.
        Drop(Draw("ice kick"), null);
        Strike();
        Assert.Equal(65 - 9, enemy.hitPoints);
        Assert.Equal(1, PlayerPrefs.GetInt("shield"));
        Assert.Equal(4, player.actionPoints);
        Assert.Contains("kickOnce", animator.triggers);
        Assert.Equal(player.playerSpawnPoint, player.transform.position);

        Drop(Draw("mace strike"), null);
        Strike();
        // Mace strike: 15 damage, one chill that sets the enemy's damage modifier to 0.67, and 2
        // AP spent.
        Assert.Equal(56 - 15, enemy.hitPoints);
        Assert.Equal(1, enemy.chillCount);
        Assert.Equal(0.67f, enemy.dmgModifierForEnemy, 3);
        Assert.Equal(2, player.actionPoints);

        Drop(Draw("ice shards"), null);
        // Ice shards needs no attack events, just frames for the daggers: two hits of 6 and bleed
        // 2.
        Engine.Step(80);
        Assert.Equal(41 - 2 * 6, enemy.hitPoints);
        Assert.Equal(2, enemy.bleedCount);
        Assert.Equal(1, player.actionPoints);

        // Refilling to 5 lets heartseeker (2) and chop chop (3) spend exactly all 5 AP.
        player.actionPoints = 5;
        Drop(Draw("heartseeker"), null);
        Strike();
        Assert.Equal(29 - 22, enemy.hitPoints);
        Drop(Draw("chop chop"), null);
        Strike();
        // Damage is not clamped at zero: 7 - 12 leaves -5.
        Assert.Equal(7 - 12, enemy.hitPoints);
        Assert.Equal(0, player.actionPoints);

        // Ice armor is refused at 0 AP and refused when dropped on UIonSpawn. Each refusal sends
        // it back to the hand, and only the third drop adds 5 shield.
        var dear = Draw("ice armor");
        player.actionPoints = 0;
        Drop(dear, null);
        Assert.Same(hand.transform, dear.transform.parent);
        player.actionPoints = 5;
        Drop(dear, battle.UIonSpawn);
        Assert.Same(hand.transform, dear.transform.parent);
        Assert.Equal(1, PlayerPrefs.GetInt("shield"));
        Drop(dear, null);
        Assert.Equal(6, PlayerPrefs.GetInt("shield"));

        // From 5 AP, armor (1) and wall (2) leave 2.
        Drop(Draw("ice wall"), null);
        Engine.Step();
        Assert.NotNull(GameObject.Find("IceWallPrefab(Clone)"));
        Assert.Equal(2, player.actionPoints);
        Assert.All(Object.FindObjectsOfType<DragAndDrop>(), card => Assert.False(card.enabled));
    }

    [Fact]
    public void EndTurnLetsTheEnemiesAttackTicksEffectsAndRefillsTheTurn()
    {
        // A disabled decoy tagged PlayerCombat sits far left and is enabled only just before the
        // arrow flies.
        var farHero = Obj("FarHero");
        farHero.tag = "PlayerCombat";
        farHero.transform.position = new Vector3(-20, 0, 0);
        farHero.SetActive(false);
        Battle(true, ("ice kick", "1"));
        battle.StartCombat();
        PlayerPrefs.SetInt("shield", 2);
        Engine.Step();
        player.actionPoints = 1;
        player.blocked = true;
        Object.Destroy(hand.onHandCardsList[0]);
        // Bleed, chill and modifier are preset so the enemy turn's ticks can be measured.
        enemy.bleedCount = 2;
        enemy.chillCount = 1;
        enemy.dmgModifierForEnemy = 0.67f;

        battle.EndTurn();
        Engine.Step(2);
        // EndTurn refills AP to 5, clears blocked and refills the hand to 5.
        Assert.Equal(5, player.actionPoints);
        Assert.False(player.blocked);
        Assert.Equal(5, hand.onHandCardsList.Count);

        Engine.Step(40);
        // The skeleton walks to x = -3, one unit in front of the hero at -4.
        Assert.Equal(new Vector3(-3, 0, -0.3f), enemy.transform.position);
        int strike = enemy.GetComponent<Animator>().triggers.Contains("attack") ? 16 : 8;
        enemy.SendMessage("OnBashHit");
        Assert.Equal(0, PlayerPrefs.GetInt("shield"));
        // The strike is scaled by the chill modifier, then 6 less is taken. For example 16 * 0.67
        // = 10.72 rounds to 11, so HP is 100 - 5 = 95.
        int hp = 100 - (Mathf.RoundToInt(strike * 0.67f) - 6);
        Assert.Equal(hp, PlayerPrefs.GetInt("HP"));
        enemy.SendMessage("OnAttackEnd");
        // Ending the attack ticks bleed for 3, drops bleed to 1 and resets the modifier to 1.
        Assert.Equal(65 - 3, enemy.hitPoints);
        Assert.Equal(1, enemy.bleedCount);
        Assert.Equal(1f, enemy.dmgModifierForEnemy, 3);

        Assert.Contains("shootArrow", ranged.GetComponent<Animator>().triggers);
        farHero.SetActive(true);
        ranged.SendMessage("ArrowFly");
        Engine.Step(30);
        // The arrow costs 10 HP and adds 2 poison; PeriodicalDmg then takes 5 and one poison
        // stack.
        Assert.Equal(hp - 10, PlayerPrefs.GetInt("HP"));
        Assert.Equal(2, player.poisonCount);
        Assert.Null(GameObject.Find("PoisonArrow(Clone)"));
        ranged.SendMessage("OnRangedAttackEnd");

        player.PeriodicalDmg();
        Assert.Equal(hp - 15, PlayerPrefs.GetInt("HP"));
        Assert.Equal(1, player.poisonCount);
    }

    [Fact]
    public void KillingTheEnemiesEndsTheCombatAndBlocksTheHand()
    {
        Battle(true, ("ice kick", "1"));
        battle.StartCombat();

        // The cheat only triggers the death animations; the end message waits for the OnDeath
        // events.
        Add<Cheat>("Cheat").KillEnemy();
        Assert.Contains("getDeadlyHit", enemy.GetComponent<Animator>().triggers);
        Assert.Contains("getDeadlyHit", ranged.GetComponent<Animator>().triggers);
        Engine.Step();
        Assert.False(battle.endOfCombatMessage.activeSelf);

        enemy.SendMessage("OnDeath");
        ranged.SendMessage("OnDeath");
        Engine.Step(3);
        Assert.True(battle.endOfCombatMessage.activeSelf);
        Assert.False(battle.CombatUI.activeSelf);
        Assert.True(player.blocked);
        Assert.False(player.combatStarted);
        Assert.False(GameObject.Find("PlayerHPBar/inNumbers").GetComponent<TextMeshProUGUI>().enabled);
        Assert.All(Object.FindObjectsOfType<DragAndDrop>(), card => Assert.False(card.enabled));
    }

    [Fact]
    public void ThePlayerAtZeroHitPointsLeavesTheBattleScene()
    {
        Battle(false, ("ice kick", "1"));
        battle.StartCombat();

        // Each KillPlayer call takes 99: 100 to 1 keeps the combat going, and 1 to -98 ends it.
        Add<Cheat>("Cheat").KillPlayer();
        Assert.Equal(1, PlayerPrefs.GetInt("HP"));
        Assert.True(player.combatStarted);
        Object.FindObjectOfType<Cheat>().KillPlayer();
        Assert.Equal(-98, PlayerPrefs.GetInt("HP"));
        Assert.False(player.combatStarted);
        Assert.True(SceneManager.GetSceneByBuildIndex(3).isLoaded);

        // The scene unloads within 80 frames, destroying the enemy with it.
        Engine.Step(80);
        Assert.False(SceneManager.GetSceneByBuildIndex(3).isLoaded);
        Assert.True(enemy == null);
    }

    [Fact]
    public void WalkingIntoADungeonEnemyStartsTheBattleAndLeavingAfterTheWinBringsTheLevelBack()
    {
        var skeleton = Prefab("DungeonSkeleton");
        skeleton.AddComponent<BattleTrigger>();
        DungeonLevel(skeleton);
        var mainCanvas = Object.FindObjectOfType<CameraFollow>().mainCanvas.gameObject;
        Engine.Step();
        var foe = Object.FindObjectOfType<BattleTrigger>();

        // A collider that is not the player must not start a battle, so the foe stays and scene 3
        // stays unloaded.
        foe.SendMessage("OnTriggerEnter2D", Add<Collider2D>("Rat"));
        Engine.Step();
        Assert.True(foe != null);
        Assert.False(SceneManager.GetSceneByBuildIndex(3).isLoaded);

        // The player's contact hides the main canvas, loads scene 3 and removes the foe.
        foe.SendMessage("OnTriggerEnter2D", Player());
        Assert.False(mainCanvas.activeSelf);
        Assert.True(SceneManager.GetSceneByBuildIndex(3).isLoaded);
        Battle(false, ("ice kick", "1"));
        Assert.True(foe == null);

        battle.StartCombat();
        Add<Cheat>("Cheat").KillEnemy();
        enemy.SendMessage("OnDeath");
        Engine.Step(2);
        Assert.True(battle.endOfCombatMessage.activeSelf);
        battle.LeaveBattle();

        Assert.False(SceneManager.GetSceneByBuildIndex(3).isLoaded);
        Assert.True(mainCanvas.activeSelf);
        Assert.Equal(2 + 3, Object.FindObjectsOfType<BattleTrigger>().Length);
    }

    [Fact]
    public void IceShardsAgainstBothFoesFlyAtTheOneTapped()
    {
        Battle(true, ("ice shards", "1"));
        battle.StartCombat();
        // The tap is read through a MainCamera, and the enemies need colliders to be hit.
        Add<Camera>("Camera").tag = "MainCamera";
        enemy.gameObject.AddComponent<Collider2D>();
        ranged.gameObject.AddComponent<Collider2D>();
        Drop(Draw("ice shards"), null);

        // A tap on empty ground spawns the two daggers but damages no one.
        Input.Click(new Vector3(0, -3, 0));
        Engine.Step(80);
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "IceDagger(Clone)"));
        Assert.Equal(40, ranged.hitPoints);

        // Tapping the Archer sends both daggers at it: 2 * 6 damage and bleed 2, with the Skeleton
        // untouched.
        Input.Click(ranged.transform.position);
        Engine.Step(80);
        Assert.Equal(40 - 2 * 6, ranged.hitPoints);
        Assert.Equal(2, ranged.bleedCount);
        Assert.Equal(65, enemy.hitPoints);
        Assert.Null(GameObject.Find("IceDagger(Clone)"));
    }

    [Fact]
    public void HeartseekerGoesBackWithTooFewActionPointsAndHitsTheRangedFoeWhenTheMeleeOneIsDead()
    {
        Battle(true, ("heartseeker", "2"));
        battle.StartCombat();
        // 99 damage kills the Skeleton, so heartseeker must fall back on the Archer.
        enemy.GetDamage(99);
        enemy.SendMessage("OnDeath");
        Engine.Step();
        var card = Draw("heartseeker");

        player.actionPoints = 1;
        Drop(card, null);
        // With 1 AP for a cost-2 card, the card returns at normal scale.
        Assert.Equal(Vector3.one, card.transform.localScale);
        player.actionPoints = 5;
        Drop(card, null);
        Strike();

        // Heartseeker hits the Archer for 15 and costs 2 of 5 AP.
        Assert.Equal(40 - 15, ranged.hitPoints);
        Assert.Equal(3, player.actionPoints);
    }

    [Fact]
    public void TheAxeComboStrikesTheOtherOfTwoMeleeFoes()
    {
        Battle(false, ("chop chop", "3"));
        battle.StartCombat();
        // A second Skeleton at x = 6 is the other melee foe for the combo.
        var second = Object.Instantiate(battle.enemyPrefab, new Vector3(6, 0, 0), Quaternion.identity).GetComponent<CombatEnemy>();
        Drop(Draw("chop chop"), null);
        Engine.Step(40);
        player.SendMessage("OnAttackHit");
        player.SendMessage("AfterAxeStrike");
        Engine.Step(40);
        player.SendMessage("OnAttackHit");

        // The first hit does 12 to the original Skeleton, and AfterAxeStrike sends the next hit of
        // 10 to the second one.
        Assert.Equal(65 - 12, enemy.hitPoints);
        Assert.Equal(65 - 10, second.hitPoints);
    }

    [Fact]
    public void APoisonTickTakesFiveOffTheHitPointsAfterAnAttack()
    {
        Battle(false, ("ice kick", "1"));
        battle.StartCombat();
        Drop(Draw("ice kick"), null);
        Strike();
        // Zeroing the shield lets one poison tick take its full 5, so HP 100 becomes 95 and the
        // slider follows.
        PlayerPrefs.SetInt("shield", 0);
        player.poisonCount = 1;
        Engine.Step();

        player.PeriodicalDmg();

        Assert.Equal(95, PlayerPrefs.GetInt("HP"));
        Assert.Equal(95, GameObject.Find("PlayerHPBar").GetComponent<Slider>().value);
    }
}
