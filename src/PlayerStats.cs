using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The dungeon level's view of the stat sheet in PlayerPrefs: key, gold, HP and the combat
/// modifiers that the cards read.
/// </summary>
public class PlayerStats : MonoBehaviour
{
    public GameObject keyIcon;
    public GameObject keyText;
    public TMP_Text goldText;

    void Start()
    {
        HandleStatEffects();
        goldText.text = PlayerPrefs.GetInt("Gold").ToString();
    }

    public void ShowKey()
    {
        keyIcon.SetActive(true);
    }

    public void HideText()
    {
        keyText.SetActive(false);
    }

    public void AddGold(int amount)
    {
        int gold = PlayerPrefs.GetInt("Gold") + amount;
        PlayerPrefs.SetInt("Gold", gold);
        goldText.text = gold.ToString();
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    public void GetDamage(int amount)
    {
        int hp = PlayerPrefs.GetInt("HP") - amount;
        PlayerPrefs.SetInt("HP", hp);
        Slider slider = GameObject.Find("PlayerHPBar").GetComponent<Slider>();
        slider.value = hp;
    }

    /// <summary>
    /// Sets the modifiers that DragAndDrop's cards read, scaled by the stats against their base
    /// values, and keeps HP at or below maxHP.
    /// </summary>
    public void HandleStatEffects()
    {
        PlayerPrefs.SetFloat("dmgModMelee", ScaledModifier("dmgMod", "strength", "baseStrength"));
        PlayerPrefs.SetFloat("critModMelee", ScaledModifier("critMod", "dex", "baseDex"));
        PlayerPrefs.SetFloat("dmgModSpell", ScaledModifier("dmgMod", "wisdom", "baseWisdom"));
        PlayerPrefs.SetFloat("critModSpell", ScaledModifier("critModSpellBase", "wisdom", "baseWisdom"));
        if (PlayerPrefs.GetInt("HP") > PlayerPrefs.GetInt("maxHP"))
        {
            PlayerPrefs.SetInt("HP", PlayerPrefs.GetInt("maxHP"));
        }
        PlayerPrefs.Save();
    }

    // A base value of 0 leaves the modifier unchanged.
    private float ScaledModifier(string modifier, string stat, string baseStat)
    {
        float value = PlayerPrefs.GetFloat(modifier);
        int baseValue = PlayerPrefs.GetInt(baseStat);
        if (baseValue == 0)
        {
            return value;
        }
        return value * PlayerPrefs.GetInt(stat) / baseValue;
    }
}
