/*
 * Recomputes each player stat as its base value plus the matching increases of up to four equipped
 * items. The items are found by the titles shown in the slots "Equipped1" to "Equipped4". Each
 * result is written to `PlayerPrefs` and to the child text named after the stat.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

/// <summary>
/// Writes each stat as its base value plus the increases of the equipped items, and shows it in
/// the child text named after the stat.
/// </summary>
public class StatDisplayController : MonoBehaviour
{
    /// <summary>
    /// `stats` and `baseStats` are matched by index, so an entry added to one must go at the same
    /// index in the other.
    /// </summary>
    private string[] stats = { "maxHP", "strength", "dex", "stamina", "wisdom", "toughness" };
    private string[] baseStats = { "baseHP", "baseStrength", "baseDex", "baseStamina", "baseWisdom", "baseToughness" };

    public void UpdateStatsWithEquipment()
    {
        List<ShopItem> equippedItems = new List<ShopItem>();
        for (int i = 1; i <= 4; i++)
        {
            // `GameObject.Find` gives null for a slot that is missing or inactive, and the next
            // line then throws.
            GameObject equipSlot = GameObject.Find("Equipped" + i.ToString());
            foreach (TextMeshProUGUI text in equipSlot.GetComponentsInChildren<TextMeshProUGUI>())
            {
                if (text.name == "Title")
                {
                    // `Take(1)` adds only the first loot option whose name equals the slot's
                    // title. An unknown title adds nothing.
                    equippedItems.AddRange(LootHandler.Instance.lootCardOptions.Where(option => option.itemName == text.text).Take(1));
                }
            }
        }

        TextMeshProUGUI[] statTexts = GetComponentsInChildren<TextMeshProUGUI>();
        for (int i = 0; i < stats.Length; i++)
        {
            // With baseStrength 5 and two equipped strength items of +2 and +3, strength becomes
            // 10. Without matching items, the stat is reset to its base.
            int value = PlayerPrefs.GetInt(baseStats[i]) + equippedItems.Where(item => item.impactedPlayerStat == stats[i]).Sum(item => item.increaseValue);
            PlayerPrefs.SetInt(stats[i], value);
            foreach (TextMeshProUGUI text in statTexts)
            {
                if (text.name == stats[i])
                {
                    text.text = value.ToString();
                }
            }
        }
    }
}
