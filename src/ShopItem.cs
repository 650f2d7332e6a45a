using UnityEngine;

// Dieses Skript ermöglicht die Erstellung von ShopItem Objekten, die in Unity als Assets verwendet werden können.
// Diese Objekte können über das Unity Editor-Menü "Create > Shop > Shop Item" erstellt werden.

[CreateAssetMenu(fileName = "New Shop Item", menuName = "Shop/Shop Item")]
public class ShopItem : ScriptableObject
{
    /// <summary>
    /// Plain data asset; controllers read its fields into UI texts and icons.
    /// </summary>
    public string itemName; // Der Name des Items.
    public string description; // Die Beschreibung des Items.
    public int price; // Der Preis des Items.
    public Sprite image; // Das Bild, das das Item im Shop repräsentiert.
    public int sellValue;
    public string rarity;
    public Color color;
    public string impactedPlayerStat;
    public int increaseValue;
    public int level;
    public ShopItem upgradeTarget;
}
