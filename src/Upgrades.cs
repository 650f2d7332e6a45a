/*
 * Data asset, creatable from the Unity asset menu, describing one upgrade: its text, icon,
 * per-level costs, level cap and prerequisite.
 */
using UnityEngine;

[CreateAssetMenu]
public class Upgrades : ScriptableObject
{
    [Header("Upgrades: ")]
    //UpgradeStats
    public string Name;
    public string description;
    public Sprite Icon;
    public int astralEnergyCost;
    public int astralEnergyCostLvl2;
    public int astralEnergyCostLvl3;
    public int levelOfUpgrade;
    public int maxLevelOfUpgrade = 3;
    public Upgrades requirementUpgrade;
}
