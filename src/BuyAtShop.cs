/*
 * Buys the shop item on the card that holds this button. Update copies the gold balance from
 * PlayerPrefs every frame. BuySelectedItem reloads the saved inventory, reads the card's Title and
 * Cost texts and, when there is room and enough gold, plays a buy effect, deducts the gold and
 * saves the inventory with the new name.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BuyAtShop : MonoBehaviour
{
    [SerializeField]
    private GameObject buyEffect;
    private int gold;


    public List<string> items;
    public List<string> eqList;

    void Update()
    {
        // BuySelectedItem compares against this copy, which holds the balance as of the last
        // frame.
        gold = PlayerPrefs.GetInt("Gold");

    }
    public void BuySelectedItem()
    {
        string json = SaveItems.Load();
        Inventory loadedInventory = JsonUtility.FromJson<Inventory>(json);
        // Reloading on every purchase picks up any inventory saved elsewhere before the list is
        // extended.
        if (loadedInventory != null)
        {
            items = loadedInventory.items;
            eqList = loadedInventory.eqList;

        }



        GameObject parentObject = transform.parent.gameObject;
        if (parentObject != null)
        {
            TextMeshProUGUI[] parentTextComponents = parentObject.GetComponentsInChildren<TextMeshProUGUI>();
            int itemCost = 0;
            string itemName = "";
            foreach (TextMeshProUGUI textObject in parentTextComponents)
            {
                if (textObject.name.Equals("Title"))
                {
                    itemName = textObject.text;
                }
                else if (textObject.name.Equals("Cost"))
                {
                    // int.Parse throws a FormatException when the Cost text is not a whole number,
                    // which ends the purchase.
                    itemCost = int.Parse(textObject.text);
                }
            }

            // Allows at most 16 items; e.g. with 100 gold and a cost of 30, the stored gold
            // becomes 70.
            if (items.Count < 16 && gold >= itemCost)
            {

                GameObject particleObject = Instantiate(buyEffect, transform.position, Quaternion.identity);
                ParticleSystem particleSystem = particleObject.GetComponent<ParticleSystem>();
                particleSystem.Play();
                PlayerPrefs.SetInt("Gold", gold - itemCost);
                PlayerPrefs.Save();


                //add Item to Inventory
                items.Add(itemName);

                // Speichern der items in JSON
                Inventory inventoryToSave = new Inventory { items = items, eqList = eqList };


                json = JsonUtility.ToJson(inventoryToSave);

                SaveItems.Save(json);



            }
        }
    }

    [System.Serializable]
    private class Inventory
    {
        public List<string> items;
        public List<string> eqList;
    }
}
