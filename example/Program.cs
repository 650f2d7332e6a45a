// The start: does the engine's part for one run of the dungeon level. It builds in code the
// objects that a scene would hold, drives them through the stand-in's frame loop and prints what
// a player would see. Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        // An optional first argument seeds `Random`, so the same seed repeats the dungeon walk,
        // the prop cells and the prefab choices. A non-numeric argument makes `int.Parse` throw.
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));

        // 1. The new-run button on the selection canvas.
        var selection = new GameObject("SelectionCanvas") { tag = "selectionCanvas" };
        var launch = selection.AddComponent<LaunchGame>();
        launch.yourButton = selection.AddComponent<Button>();
        launch.scene = "Dungeon";
        // `Start` runs on the first frame, not in `AddComponent`, so this step lets `LaunchGame`
        // run its `Start`, if it has one, before the click.
        Engine.Step();
        launch.yourButton.onClick.Invoke();
        Console.WriteLine($"New run: HP {PlayerPrefs.GetInt("HP")}/{PlayerPrefs.GetInt("maxHP")}, scene {SceneManager.GetActiveScene().buildIndex}");

        // 2. The dungeon level.
        var floor = new GameObject("Floor").AddComponent<Tilemap>();
        var walls = new GameObject("Walls").AddComponent<Tilemap>();
        var symbols = new Dictionary<TileBase, char>();
        var generatorObject = new GameObject("RoomFirstDungeonGenerator");
        var visualizer = generatorObject.AddComponent<TilemapVisualizer>();
        visualizer.floorTilemap = floor;
        visualizer.wallTilemap = walls;
        // Each placeholder tile gets a map character. It is then set by reflection into the
        // visualizer field of the same name. A misspelled name makes `GetField` return null and
        // throws.
        foreach (var (field, symbol) in new[] { ("floorTile", '.'), ("wallTop", '-'), ("wallSideRight", ']'), ("wallSideLeft", '['),
            ("wallBottom", '_'), ("wallFull", '#'), ("wallInnerCornerDownLeft", 'L'), ("wallInnerCornerDownRight", 'J'),
            ("wallInnerCornerUpLeft", 'F'), ("wallInnerCornerUpRight", '7'), ("wallDiagonalCornerDownLeft", 'l'),
            ("wallDiagonalCornerDownRight", 'j'), ("wallDiagonalCornerUpLeft", 'f'), ("wallDiagonalCornerUpRight", 'r') })
        {
            var tile = ScriptableObject.CreateInstance<Tile>();
            tile.name = field;
            symbols[tile] = symbol;
            // `GetField` without flags finds only public instance fields, which all 14 tile fields
            // of `TilemapVisualizer` are.
            typeof(TilemapVisualizer).GetField(field).SetValue(visualizer, tile);
        }
        var generator = generatorObject.AddComponent<RoomFirstDungeonGenerator>();
        // `tilemapVisualizer` is a protected field of `AbstractDungeonGenerator`, so
        // `SetSerialized` has to search the base types.
        SetSerialized(generator, "tilemapVisualizer", visualizer);
        // The walk uses `SimpleRandomWalkSO`'s defaults: 10 iterations of 10 steps, with a random
        // start each iteration.
        SetSerialized(generator, "randomWalkParameters", ScriptableObject.CreateInstance<SimpleRandomWalkSO>());
        var placement = generatorObject.AddComponent<DungeonPlacement>();
        placement.floorTilemap = floor;
        // Both templates are marked as prefabs, so they stay out of the scene. Their clones are
        // named after them with "(Clone)" added.
        placement.prefabs = new[] { Engine.Prefab(new GameObject(PropName.Barrel.ToString())), Engine.Prefab(new GameObject(PropName.Box.ToString())) };
        placement.count = 3;

        // Floating texts are cloned from this template, so they show up as "FloatingText(Clone)"
        // in the printout below.
        GameObject floatingText = Engine.Prefab(new GameObject("FloatingText"));
        floatingText.AddComponent<TextMeshProUGUI>();
        var stats = new GameObject("PlayerStats").AddComponent<PlayerStats>();
        stats.keyIcon = new GameObject("KeyIcon");
        // The key icon starts hidden and is shown when the key is picked up.
        stats.keyIcon.SetActive(false);
        stats.keyText = new GameObject("KeyHint");
        stats.goldText = new GameObject("GoldText").AddComponent<TextMeshProUGUI>();
        var hpBar = new GameObject("PlayerHPBar").AddComponent<Slider>();
        hpBar.maxValue = PlayerPrefs.GetInt("maxHP");
        hpBar.value = PlayerPrefs.GetInt("HP");
        // The pickups check the tag, so the player object must be tagged "Player".
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<Collider2D>();
        var gold = new GameObject("GoldPickupSmall").AddComponent<GoldPickupSmall>();
        gold.floatingTextPrefab = floatingText;
        var key = new GameObject("KeyLvL1").AddComponent<KeyLvL1>();
        key.keyImage = new GameObject("KeyImage").AddComponent<Image>();
        // This object is looked up by name after the pickups. `Find` returns only active objects,
        // so the printout tells whether it is still active.
        new GameObject("MessageToPlayer2");
        var door = new GameObject("ExitDoorLvL1").AddComponent<ExitDoorLvL1>();
        door.floatingTextPrefab = floatingText;

        // 3. The editor's button, then the first frame starts the level.
        generator.GenerateDungeon();
        Engine.Step();
        Console.WriteLine(Draw(floor, walls, symbols));
        // Clones are picked out by the "(Clone)" suffix. Their positions are the floor cells
        // `DungeonPlacement` chose.
        foreach (var prop in Object.FindObjectsOfType<Transform>())
            if (prop.name.EndsWith("(Clone)")) Console.WriteLine($"{prop.name} at {prop.position}");

        // 4. The player walks over the gold, the key and the door, then confirms the exit.
        var shown = new HashSet<TextMeshProUGUI>();
        foreach (var thing in new Component[] { gold, key, door })
        {
            // This stands in for physics: the trigger message is sent straight to every script on
            // the object.
            thing.SendMessage("OnTriggerEnter2D", player);
            foreach (var text in Object.FindObjectsOfType<TextMeshProUGUI>())
                if (text.name == "FloatingText(Clone)" && shown.Add(text)) Console.WriteLine($"{thing.name}: \"{text.text}\"");
            // A frame between pickups lets destroys and timers from the last pickup take effect.
            Engine.Step();
        }
        Console.WriteLine($"Confirm panel shown: {GameObject.Find("MessageToPlayer2") != null}");
        // This is called directly, as the confirm button would.
        door.ConfirmLevelExit();

        // 5. What the run holds now.
        Console.WriteLine($"Gold: {PlayerPrefs.GetInt("Gold")}");
        Console.WriteLine($"Key: {(PlayerPrefs.HasKey("Key") ? "set" : "not set")}");
        Console.WriteLine($"Scene loaded: {SceneManager.GetActiveScene().buildIndex}");
    }

    // What the Inspector sets on a [SerializeField] field.
    static void SetSerialized(object target, string field, object value)
    {
        // `DeclaredOnly` on each type up the chain also finds private fields of base classes. An
        // unknown field name silently sets nothing.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
    }

    /// <summary>
    /// The map is drawn top row first, and a wall tile hides the floor tile in the same cell. Only
    /// the wall map's bounds are scanned.
    /// </summary>
    static string Draw(Tilemap floor, Tilemap walls, Dictionary<TileBase, char> symbols)
    {
        var map = new StringBuilder();
        BoundsInt bounds = walls.cellBounds;
        // `BoundsInt` max is exclusive, so rows run from max.y - 1 down to min.y. For min (-2, -1)
        // and max (3, 2), that gives rows 1, 0, -1 and columns -2 to 2.
        for (int y = bounds.max.y - 1; y >= bounds.min.y; y--)
        {
            for (int x = bounds.min.x; x < bounds.max.x; x++)
            {
                TileBase tile = walls.GetTile(new Vector3Int(x, y, 0)) ?? floor.GetTile(new Vector3Int(x, y, 0));
                map.Append(tile == null ? ' ' : symbols[tile]);
            }
            map.AppendLine();
        }
        return map.ToString();
    }
}
