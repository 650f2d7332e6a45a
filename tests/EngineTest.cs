using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

// Tests share the engine's state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine and a seeded Random, and ends with no exception thrown
/// by a script the engine called.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() => Assert.Empty(Engine.errors);

    protected static GameObject Obj(string name, Component parent = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }

    protected static T Add<T>(string name, Component parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    /// <summary>On an inactive object, so the Inspector's fields can be set before Awake: activate it then.</summary>
    protected static T Asleep<T>(string name, Component parent = null) where T : Component
    {
        var g = Obj(name, parent, typeof(RectTransform));
        g.SetActive(false);
        return g.AddComponent<T>();
    }

    /// <summary>A template kept out of the scene, with the named child texts and images.</summary>
    protected static GameObject Prefab(string name, string[] texts = null, string[] images = null)
    {
        var p = Engine.Prefab(new GameObject(name, typeof(RectTransform)));
        foreach (string t in texts ?? new string[0]) Add<TextMeshProUGUI>(t, p.transform);
        foreach (string i in images ?? new string[0]) Add<Image>(i, p.transform);
        return p;
    }

    /// <summary>What the Inspector sets on a private [SerializeField] field.</summary>
    protected static void Serialized(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new ArgumentException(field);
    }

    protected static string TextOf(Component holder, string child) =>
        holder.GetComponentsInChildren<TMP_Text>().First(t => t.name == child).text;

    protected static Sprite Art(string name, int width, int height)
    {
        Sprite s = Sprite.Create(Texture2D.whiteTexture, new Rect(0, 0, width, height), Vector2.zero);
        s.name = name;
        return s;
    }

    protected static ShopItem Item(string name, int level = 1, string stat = "strength", int increase = 2, int sellValue = 30)
    {
        var item = ScriptableObject.CreateInstance<ShopItem>();
        item.itemName = name;
        item.description = name + " text";
        item.level = level;
        item.price = 50;
        item.sellValue = sellValue;
        item.impactedPlayerStat = stat;
        item.increaseValue = increase;
        item.image = Art(name, 260, 130);
        return item;
    }

    protected static LootHandler Loot(params ShopItem[] items)
    {
        var handler = Add<LootHandler>("LootHandler");
        handler.lootCardOptions.AddRange(items);
        return handler;
    }

    /// <summary>A drag that ends over the given object (null: over no UI object), as the event system sends it.</summary>
    protected static void Drop(Component card, GameObject over)
    {
        var e = new PointerEventData { pointerDrag = card.gameObject, pointerEnter = over, delta = new Vector2(5, 5) };
        ((IBeginDragHandler)card).OnBeginDrag(e);
        ((IDragHandler)card).OnDrag(e);
        ((IEndDragHandler)card).OnEndDrag(e);
    }

    /// <summary>The dungeon level's camera with its canvas, and three of the props placed on a 4 x 2 floor at the first frame.</summary>
    protected static DungeonPlacement DungeonLevel(params GameObject[] props)
    {
        var floor = Add<Tilemap>("Floor");
        var tile = ScriptableObject.CreateInstance<Tile>();
        for (int x = 0; x < 4; x++)
            for (int y = 0; y < 2; y++) floor.SetTile(new Vector3Int(x, y, 0), tile);
        var placement = Add<DungeonPlacement>("RoomFirstDungeonGenerator");
        placement.floorTilemap = floor;
        placement.prefabs = props;
        placement.count = 3;
        Add<CameraFollow>("Main Camera").mainCanvas = Add<Canvas>("Canvas");
        Obj("DungeonCanvas").tag = "dungeonCanvasUI";
        return placement;
    }

    protected static Collider2D Player()
    {
        var player = Add<Collider2D>("Player");
        player.tag = "Player";
        return player;
    }

    protected static void SaveInventory(string items, string eqList = "") =>
        SaveItems.Save("{\"items\":[" + items + "],\"eqList\":[" + eqList + "]}");
}
