/*
 * Builds the alchemy station's backpack view from the saved inventory, reads the three merge
 * slots, and fuses three identical items into their upgrade. LoadMyInventory turns each saved name
 * into a card by matching it against lootHandler.lootCardOptions. GetItemsNamesToMerge reads the
 * Title and Level texts of the slot objects "A", "B" and "C" into itemA, itemB and itemC. UpdateUI
 * lights the harmony lines from those names, and MergeToOne consumes the three cards once all the
 * names agree. The items and eqList lists are shared state: LoadMyInventory loads them, MergeToOne
 * changes them, and SaveItemsAtClose writes them back before clearAtClose tears the cards down.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class AlchemyStation : MonoBehaviour
{
    public GameObject lootCardSquare;
    public LootHandler lootHandler;
    public Transform backPack;

    //variablen zum zerlegen und zusammenfügen von Items
    private TextMeshProUGUI[] toEditText;
    private Image[] toEditIcon;
    private TextMeshProUGUI[] slottedItemsA;
    private TextMeshProUGUI[] slottedItemsB;
    private TextMeshProUGUI[] slottedItemsC;
    /// <summary>
    /// Shared by GetItemsNamesToMerge, UpdateUI and MergeToOne; the merge works with whatever names
    /// the last slot read left here.
    /// </summary>
    private string itemA;
    private string itemB;
    private string itemC;
    /// <summary>
    /// Upper bound in pixels for a card icon; larger sprites are shrunk to fit inside it while
    /// keeping their aspect ratio.
    /// </summary>
    private float maxImageWidth = 130f;
    private float maxImageHeight = 130f;

    //Varaiblen zum ersetllen vom harmoniebalken
    public Material line;
    public Material glow;
    public Image lineAB;
    public Image lineAC;
    public Image lineBC;

    /// <summary>
    /// Item names in inventory order, one entry per owned item, so duplicates are kept; this order
    /// also decides the order of eqList after loading.
    /// </summary>
    public List<string> items;
    private List<string> eqList;
    private List<ShopItem> lootOptions;

    //variablen für das zusammenfügen mit mergeeffekt
    public GameObject mergeEffekt;
    public GameObject effectSpawnLocation;
    /// <summary>
    /// Kept so UpdateEffects can destroy the two merge effects two seconds after they spawn.
    /// </summary>
    private GameObject effectA;
    private GameObject effectB;
    private GameObject newInventoryItem;


    void Start()
    {



    }


    /// <summary>
    /// Replaces items and eqList with the saved lists, then adds one card under backPack for every
    /// name, so a name listed twice gives two cards. Cards already under backPack are not removed
    /// here; clearAtClose does that.
    /// </summary>
    public void LoadMyInventory()
    {
        items = new List<string>();
        eqList = new List<string>();

        // Without a save, or with an empty one, the parse gives null and the lists stay empty.
        string json = SaveItems.Load();
        Inventory loadedInventory = JsonUtility.FromJson<Inventory>(json);
        if (loadedInventory != null)
        {
            items = loadedInventory.items;
            // Names missing from items get index -1 and so move to the front; OrderBy is stable,
            // so tied entries keep their saved order.
            eqList = loadedInventory.eqList
            .OrderBy(item => items.IndexOf(item)) // Sortiere eqList basierend auf der Reihenfolge in items
            .ToList(); // Konvertiere zurück zu einer List<string>, falls nötig
        }



        foreach (string curItem in items)
        {
            // Every loot option whose itemName equals the name yields a card, and a name with no
            // match yields none.
            foreach (var item in lootHandler.lootCardOptions)
            {
                if (item.itemName == curItem)
                {
                    GameObject option = Instantiate(lootCardSquare, backPack);

                    toEditIcon = option.GetComponentsInChildren<Image>();
                    foreach (Image image in toEditIcon)
                    {
                        if (image.name == "Icon")
                        {
                            image.sprite = item.image;
                            // SetNativeSize sizes the rect to the sprite's pixels, and the bounds
                            // check below then reads those sizes.
                            image.SetNativeSize();

                            // Pixelgrößen des Sprites
                            float spriteWidth = image.rectTransform.rect.width;
                            float spriteHeight = image.rectTransform.rect.height;

                            // Berechne das Verhältnis der Pixelgrößen
                            float SpriteRatio = spriteWidth / spriteHeight;

                            // Prüfe, ob die Größe des Sprites größer als die maximale Breite/Höhe ist
                            if (spriteWidth > maxImageWidth || spriteHeight > maxImageHeight)
                            {
                                // Passe die letzte Größe an, um das Seitenverhältnis zu erhalten
                                if (SpriteRatio > 1)
                                {
                                    // Sprite ist breiter als hoch
                                    spriteWidth = Mathf.Clamp(spriteWidth, 0, maxImageWidth);
                                    spriteHeight = spriteWidth / SpriteRatio;
                                }
                                else
                                {
                                    // Sprite ist höher als breit
                                    spriteHeight = Mathf.Clamp(spriteHeight, 0, maxImageHeight);
                                    spriteWidth = spriteHeight * SpriteRatio;
                                }

                                // Setze die neue Größe für das Sprite
                                image.rectTransform.sizeDelta = new Vector2(spriteWidth, spriteHeight);
                            }
                        }

                        if (image.name == "Back")
                        {
                            image.color = item.color;
                        }
                    }

                    // Texts are matched by object name, so any card child not named Description,
                    // Title, Value or Level is left unchanged.
                    toEditText = option.GetComponentsInChildren<TextMeshProUGUI>();
                    foreach (TextMeshProUGUI textObject in toEditText)
                    {
                        if (textObject.name == "Description")
                        {
                            textObject.text = item.description;
                        }
                        if (textObject.name == "Title")
                        {
                            textObject.text = item.itemName;
                        }
                        if (textObject.name == "Value")
                        {
                            textObject.text = item.sellValue.ToString();
                        }
                        if (textObject.name == "Level")
                        {
                            textObject.text = item.level.ToString();
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads what sits in the three slots and, unless slot A or B holds a level 3 item, refreshes
    /// the harmony lines, which may trigger a merge. The level of slot C is not read. itemA to
    /// itemC change only here, so the lines show the slots as they were at the last call.
    /// </summary>
    public void GetItemsNamesToMerge()
    {
        // The defaults are the slot letters, so two empty slots never compare equal; e.g. "Herb",
        // "Herb" and an empty C make only line AB glow.
        itemA = "A";
        itemB = "B";
        itemC = "C";
        string levelItemA = "";
        string levelItemB = "";

        // GameObject.Find returns null when a slot object is missing or inactive, and the
        // GetComponentsInChildren call after it then throws.
        GameObject A = GameObject.Find("A");
        GameObject B = GameObject.Find("B");
        GameObject C = GameObject.Find("C");
        slottedItemsA = A.GetComponentsInChildren<TextMeshProUGUI>();
        foreach (TextMeshProUGUI textObject in slottedItemsA)
        {
            if (textObject.name == "Title")
            {
                itemA = textObject.text;
            }

            if (textObject.name == "Level")
            {
                levelItemA = textObject.text;
            }
        }
        slottedItemsB = B.GetComponentsInChildren<TextMeshProUGUI>();
        foreach (TextMeshProUGUI textObject in slottedItemsB)
        {
            if (textObject.name == "Title")
            {
                itemB = textObject.text;
            }
            if (textObject.name == "Level")
            {
                levelItemB = textObject.text;
            }
        }
        slottedItemsC = C.GetComponentsInChildren<TextMeshProUGUI>();
        foreach (TextMeshProUGUI textObject in slottedItemsC)
        {
            if (textObject.name == "Title")
            {
                itemC = textObject.text;
            }
        }
        Debug.Log("A:" + itemA + "   B:" + itemB + "    C: " + itemC);


        // Levels are compared as strings, so only an exact "3" skips UpdateUI; in that case no
        // line changes and no merge happens.
        if ((levelItemA == "3" || levelItemB == "3"))
        {

        }
        else
        {
            UpdateUI();
        }

    }

    /// <summary>
    /// Each pair of slots with equal names gets the glow material and every other pair gets the
    /// plain line; only when all three names match does the merge start.
    /// </summary>
    void UpdateUI()
    {
        // Überprüfe die Bedingungen für die Harmonielinien
        if (itemA == itemB)
        {
            lineAB.material = glow;
        }
        else
        {
            lineAB.material = line;
        }

        if (itemA == itemC)
        {
            lineAC.material = glow;
        }
        else
        {
            lineAC.material = line;
        }

        if (itemC == itemB)
        {
            lineBC.material = glow;
        }
        else
        {
            lineBC.material = line;
        }

        // Überprüfe, ob alle Items die gleichen Namen haben
        if (itemA == itemB && itemA == itemC)
        {
            MergeToOne();
        }
    }

    /// <summary>
    /// Clears the three slots, spawns two merge effects, builds a card for the upgrade of the first
    /// loot option named itemA, and swaps three inventory entries for the upgraded name.
    /// </summary>
    void MergeToOne()
    {
        GameObject A = GameObject.Find("A");
        GameObject B = GameObject.Find("B");
        GameObject C = GameObject.Find("C");

        foreach (Transform child in A.transform)
        {
            // Destroy takes effect at the end of the frame, so the slot cards still exist for the
            // rest of this call.
            Destroy(child.gameObject);
        }
        foreach (Transform child in B.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in C.transform)
        {
            Destroy(child.gameObject);
        }

        // The two effects sit 11 units to the left and right of the spawn location and 4 units
        // below it.
        Vector3 spawnpositionA = new Vector3(effectSpawnLocation.transform.position.x - 11f, effectSpawnLocation.transform.position.y - 4, effectSpawnLocation.transform.position.z);
        Vector3 spawnpositionB = new Vector3(effectSpawnLocation.transform.position.x + 11f, effectSpawnLocation.transform.position.y - 4, effectSpawnLocation.transform.position.z);

        effectA = Instantiate(mergeEffekt, spawnpositionA, Quaternion.identity);
        effectB = Instantiate(mergeEffekt, spawnpositionB, Quaternion.identity);

        // Makes sure only the first loot option matching itemA is upgraded, even when several
        // options share that name.
        bool foundItem = false;

        // find level 3 item of type A
        foreach (var item in lootHandler.lootCardOptions)
        {
            if (item.itemName == itemA && !foundItem)
            {
                // upgradeTarget supplies the new card's sprite, texts and name; the Back colour
                // set below still comes from the source item.
                ShopItem upgradedItem = item.upgradeTarget;

                Debug.Log("Instanziert");
                // The new card is parented to the spawn location, not to backPack.
                newInventoryItem = Instantiate(lootCardSquare, effectSpawnLocation.transform);

                toEditIcon = newInventoryItem.GetComponentsInChildren<Image>();
                foreach (Image image in toEditIcon)
                {
                    if (image.name == "Icon")
                    {
                        image.sprite = upgradedItem.image;
                        image.SetNativeSize();

                        // Pixelgrößen des Sprites
                        float spriteWidth = image.rectTransform.rect.width;
                        float spriteHeight = image.rectTransform.rect.height;

                        // Berechne das Verhältnis der Pixelgrößen
                        float SpriteRatio = spriteWidth / spriteHeight;

                        // Prüfe, ob die Größe des Sprites größer als die maximale Breite/Höhe ist
                        if (spriteWidth > maxImageWidth || spriteHeight > maxImageHeight)
                        {
                            // Passe die letzte Größe an, um das Seitenverhältnis zu erhalten
                            if (SpriteRatio > 1)
                            {
                                // Sprite ist breiter als hoch
                                spriteWidth = Mathf.Clamp(spriteWidth, 0, maxImageWidth);
                                spriteHeight = spriteWidth / SpriteRatio;
                            }
                            else
                            {
                                // Sprite ist höher als breit
                                spriteHeight = Mathf.Clamp(spriteHeight, 0, maxImageHeight);
                                spriteWidth = spriteHeight * SpriteRatio;
                            }

                            // Setze die neue Größe für das Sprite
                            image.rectTransform.sizeDelta = new Vector2(spriteWidth, spriteHeight);
                        }
                    }

                    if (image.name == "Back")
                    {
                        image.color = item.color;
                    }
                }

                toEditText = newInventoryItem.GetComponentsInChildren<TextMeshProUGUI>();
                foreach (TextMeshProUGUI textObject in toEditText)
                {
                    if (textObject.name == "Description")
                    {
                        textObject.text = upgradedItem.description;
                    }
                    if (textObject.name == "Title")
                    {
                        textObject.text = upgradedItem.itemName;
                    }
                    if (textObject.name == "Value")
                    {
                        textObject.text = upgradedItem.sellValue.ToString();
                    }
                    if (textObject.name == "Level")
                    {
                        textObject.text = upgradedItem.level.ToString();
                    }

                }


                // List.Remove drops one occurrence per call, so up to three copies of the name are
                // removed and one upgraded name is appended at the end; eqList is not touched.
                items.Remove(itemA);
                items.Remove(itemB);
                items.Remove(itemC);
                items.Add(upgradedItem.itemName);




                // Invoke looks the method up by name, so renaming UpdateEffects stops the effects
                // from being removed; they live for two seconds.
                Invoke("UpdateEffects", 2f);
                foundItem = true;

            }
        }
    }
    void UpdateEffects()
    {
        Destroy(effectA);
        Destroy(effectB);
    }
    /// <summary>
    /// Destroys every card under the object named "Backpack" and under the three slots; the items
    /// and eqList lists stay as they are.
    /// </summary>
    public void clearAtClose()
    {
        GameObject Backpack = GameObject.Find("Backpack");
        foreach (Transform child in Backpack.transform)
        {
            Destroy(child.gameObject);
        }
        GameObject A = GameObject.Find("A");
        GameObject B = GameObject.Find("B");
        GameObject C = GameObject.Find("C");

        foreach (Transform child in A.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in B.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in C.transform)
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Saves first and clears afterwards; clearing only destroys card objects, so it does not
    /// affect the lists that were written.
    /// </summary>
    public void SaveItemsAtClose()
    {
        Inventory inventoryToSave = new Inventory { items = items, eqList = eqList };


        string json = JsonUtility.ToJson(inventoryToSave);

        // Speichere den JSON-String mit der SaveItems-Klasse
        SaveItems.Save(json);

        clearAtClose();
        //restlichen Cards löschen
    }

    /// <summary>
    /// Returns the position of the first matching name, or -1 when the name is absent.
    /// </summary>
    int GetItemIndex(string item)
    {
        return items.IndexOf(item);
    }

    /// <summary>
    /// JsonUtility serializes this class through its public fields, so items and eqList are the
    /// JSON keys; BuyAtShop declares the same two fields and so reads and writes the same format.
    /// </summary>
    [System.Serializable]
    private class Inventory
    {
        public List<string> items;
        public List<string> eqList;
    }
}
