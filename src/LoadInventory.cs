/*
 * Builds the inventory panel from saved JSON and saves it back on close. LoadMyInventory parses
 * the SaveItems data into an item list and an equipped list. For each item name it finds every
 * ShopItem in lootHandler.lootCardOptions with that name and creates a card, either in the next
 * EquippedN slot or in backPack, filling its icon, colour and texts. SaveItemsAtClose reads the
 * card titles in Equipped1 to Equipped4 and saves them with the item list loaded at open. It then
 * destroys every card so the next load rebuilds from the saved data without duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;

public class LoadInventory : MonoBehaviour
{
    /// <summary>
    /// JsonUtility serializes public fields of a [Serializable] class, so items and eqList are the
    /// JSON keys read and written by this panel.
    /// </summary>
    [System.Serializable]
    private class Inventory
    {
        public List<string> items;
        public List<string> eqList;
    }

    public GameObject lootCardSquare;
    public LootHandler lootHandler;
    public Transform backPack;
    /// <summary>
    /// Scratch arrays, refilled for each card that is built.
    /// </summary>
    TextMeshProUGUI[] toEditText;
    Image[] toEditIcon;
    public List<string> items;
    public List<string> eqList;
    /// <summary>
    /// Icons larger than this 130 by 130 box are shrunk to fit inside it.
    /// </summary>
    float maxImageWidth = 130f;
    float maxImageHeight = 130f;

    public void LoadMyInventory()
    {
        items = new List<string>();
        eqList = new List<string>();
        string jsonData = SaveItems.Load();
        Inventory inventory = JsonUtility.FromJson<Inventory>(jsonData);
        // When nothing is parsed, both lists stay empty and no cards are created.
        if (inventory != null)
        {
            items = inventory.items;
            // Sorting the equipped names by their first position in items lets the walk below
            // match them with one forward index. Example: items [Sword, Ring, Shield] and a saved
            // eqList [Shield, Sword] become [Sword, Shield]. Sword goes to Equipped1, Ring to the
            // backpack and Shield to Equipped2.
            eqList = inventory.eqList.OrderBy(item => items.IndexOf(item)).ToList();
        }
        
        // Advances only when a card is placed in a slot, so it also gives the next EquippedN
        // number.
        int eqListIndex = 0;
        foreach (string itemName in items)
        {
            // Names with no matching option produce no card, and each option with the same name
            // produces its own card.
            foreach (ShopItem lootCardOption in lootHandler.lootCardOptions)
            {
                if (lootCardOption.itemName == itemName)
                {
                    GameObject lootCardSquareInstance;
                    // With duplicates such as items [Ring, Ring] and eqList [Ring], only the first
                    // Ring is equipped, because the index has already moved past it when the
                    // second one comes up.
                    if (eqListIndex < eqList.Count && eqList[eqListIndex] == itemName)
                    {
                        GameObject equipSlot = GameObject.Find("Equipped" + (eqListIndex + 1).ToString());
                        lootCardSquareInstance = Instantiate(lootCardSquare, equipSlot.transform);
                        // Places the card on the slot's world position whatever the prefab's
                        // anchoring is.
                        lootCardSquareInstance.transform.position = equipSlot.transform.position;
                        eqListIndex += 1;
                        toEditIcon = lootCardSquareInstance.GetComponentsInChildren<Image>();
                        foreach (Image image in toEditIcon)
                        {
                            if (image.name == "Icon")
                            {
                                image.sprite = lootCardOption.image;
                                // SetNativeSize resizes the rect to the sprite's pixel size before
                                // the fit check below.
                                image.SetNativeSize();
                                float width = image.rectTransform.rect.width;
                                float height = image.rectTransform.rect.height;
                                float ratio = width / height;
                                if (width > maxImageWidth || height > maxImageHeight)
                                {
                                    // The longer side is cut to 130 and the other is scaled to
                                    // keep the ratio. A 260×130 icon (ratio 2) becomes 130×65, and
                                    // a 100×200 icon becomes 65×130. A square 200×200 icon takes
                                    // the else branch and becomes 130×130.
                                    if (ratio > 1)
                                    {
                                        width = Mathf.Clamp(width, 0f, maxImageWidth);
                                        height = width / ratio; // Maintain aspect ratio
                                    }
                                    else
                                    {
                                        height = Mathf.Clamp(height, 0f, maxImageHeight);
                                        width = height * ratio; // Maintain aspect ratio
                                    }
                                    image.rectTransform.sizeDelta = new Vector2(width, height);
                                }
                            }
                            if (image.name == "Back")
                            {
                                image.color = lootCardOption.color;
                            }
                        }
                        toEditText = lootCardSquareInstance.GetComponentsInChildren<TextMeshProUGUI>();
                        foreach (TextMeshProUGUI text in toEditText)
                        {
                            if (text.name == "Description")
                            {
                                text.text = lootCardOption.description;
                            }
                            if (text.name == "Title")
                            {
                                // SaveItemsAtClose reads this Title text back, so the saved
                                // equipped names match the item names on the next load.
                                text.text = lootCardOption.itemName;
                            }
                            if (text.name == "Value")
                            {
                                text.text = lootCardOption.sellValue.ToString();
                            }
                            if (text.name == "Level")
                            {
                                text.text = lootCardOption.level.ToString();
                            }
                        }
                    }
                    else
                    {
                        // Cards not placed in a slot go to the backpack; this branch fills the
                        // card the same way as the equipped branch.
                        lootCardSquareInstance = Instantiate(lootCardSquare, backPack);
                        toEditIcon = lootCardSquareInstance.GetComponentsInChildren<Image>();
                        foreach (Image image in toEditIcon)
                        {
                            if (image.name == "Icon")
                            {
                                image.sprite = lootCardOption.image;
                                image.SetNativeSize();
                                float width = image.rectTransform.rect.width;
                                float height = image.rectTransform.rect.height;
                                float ratio = width / height;
                                if (width > maxImageWidth || height > maxImageHeight)
                                {
                                    if (ratio > 1)
                                    {
                                        width = Mathf.Clamp(width, 0f, maxImageWidth);
                                        height = width / ratio; // Maintain aspect ratio
                                    }
                                    else
                                    {
                                        height = Mathf.Clamp(height, 0f, maxImageHeight);
                                        width = height * ratio; // Maintain aspect ratio
                                    }
                                    image.rectTransform.sizeDelta = new Vector2(width, height);
                                }
                            }
                            if (image.name == "Back")
                            {
                                image.color = lootCardOption.color;
                            }
                        }
                        toEditText = lootCardSquareInstance.GetComponentsInChildren<TextMeshProUGUI>();
                        foreach (TextMeshProUGUI text in toEditText)
                        {
                            if (text.name == "Description")
                            {
                                text.text = lootCardOption.description;
                            }
                            if (text.name == "Title")
                            {
                                text.text = lootCardOption.itemName;
                            }
                            if (text.name == "Value")
                            {
                                text.text = lootCardOption.sellValue.ToString();
                            }
                            if (text.name == "Level")
                            {
                                text.text = lootCardOption.level.ToString();
                            }
                        }
                        
                    }
                }
            }
        }
        // Runs once after all cards are placed; StatsDisplay must be an active object, since it is
        // found by name.
        StatDisplayController statDisplayController = GameObject.Find("StatsDisplay").GetComponent<StatDisplayController>();
        statDisplayController.UpdateStatsWithEquipment();
    }

    /// <summary>
    /// Close button: saves the items and the equipped titles, clears the cards and resumes time.
    /// </summary>
    public void SaveItemsAtClose()
    {
        // Rebuilt from the slots as they are now, so drags made while the panel was open decide
        // what is saved as equipped.
        eqList = new List<string>();
        // The backpack is a card holder too, so its cards are removed along with the slot cards in
        // the loop below.
        List<Transform> cardHolders = new List<Transform> { backPack };
        for (int i = 1; i <= 4; i++)
        {
            Transform equipSlot = GameObject.Find("Equipped" + i.ToString()).transform;
            cardHolders.Add(equipSlot);
            foreach (TextMeshProUGUI text in equipSlot.GetComponentsInChildren<TextMeshProUGUI>())
            {
                if (text.name == "Title")
                {
                    // Slots are read in order 1 to 4. An empty slot adds nothing, and a slot
                    // holding two cards adds both titles.
                    eqList.Add(text.text);
                }
            }
        }
        // items is saved as it was read in LoadMyInventory; only the equipped list comes from the
        // current panel.
        Inventory inventoryToSave = new Inventory { items = items, eqList = eqList };
        SaveItems.Save(JsonUtility.ToJson(inventoryToSave));

        foreach (Transform cardHolder in cardHolders)
        {
            foreach (DragAndDropInventory card in cardHolder.GetComponentsInChildren<DragAndDropInventory>())
            {
                Destroy(card.gameObject);
            }
        }
        gameObject.SetActive(false);
        // Undoes the timeScale of 0 set by InventoryOpener when the panel was opened.
        Time.timeScale = 1;
    }


}
