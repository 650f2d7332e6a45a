/*
 * Card definition stored as a Unity asset that can be created from the Create menu; damage and
 * cost are kept as strings.
 */
using UnityEngine;

 [CreateAssetMenu]
public class Card : ScriptableObject
{
    [Header("Card data:")]
    public string Name;
    public string Damage;
    public string Description;
    public string Cost;
    public Sprite RarityGem;
    public Sprite TypeIcon;
    public Sprite Icon;
    public bool AoE;
    public bool unlocked;
    public int maxQuantity;
    public int quantitylocked;
    public int astralEnergyCost;
}
