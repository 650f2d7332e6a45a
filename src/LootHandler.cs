/*
 * Keeps a single LootHandler that survives scene loads and holds the loot card catalogue that
 * LoadInventory searches by name.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LootHandler : MonoBehaviour
{
    public static LootHandler Instance { get; private set; }

    void Awake()
    {
        // A copy brought in by a reloaded scene destroys itself, so the first instance and its
        // list are kept.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public List<ShopItem> lootCardOptions = new List<ShopItem>();

}
