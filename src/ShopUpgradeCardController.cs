using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;

public class ShopUpgradeCardController : MonoBehaviour
{
    public GameObject shopItemPrefab;
    public UpgradeShopCardManager shopManager;
    public GameObject shopPanel;
    private TextMeshProUGUI[] toEditText;
    private Image[] toEditIcon;
    // maximale Größe der Icons in den Karten
    public float maxImageWidth = 145f;
    public float maxImageHeight = 145f;

    // Zeit für Auswertung der Kartenmenge
    /// <summary>
    /// count and unlockedCards are fields, so a card without a save entry keeps the previous card's
    /// values.
    /// </summary>
    private int count;
    private List<string> unlockedCards;



    // Start is called before the first frame update
    void Start()
    {
        unlockedCards = new List<string>();
        count = 0;
        foreach (Card card in shopManager.upgradeCards)
        {

            // Instantiate klont das shopItemPrefab aus dem Inspektor des Shops als Kind dieses Transforms
            GameObject newItemUI = Instantiate(shopItemPrefab, transform);
            // Setze den Parent des neuen Items als Child des Game Objects auf das dieses Script getaggt ist
            newItemUI.transform.SetParent(transform, false);
            // Hole das Image Item im Prefab und ersetze die Src mit den soeben im ShopManager definierten Cards

            toEditIcon = newItemUI.GetComponentsInChildren<Image>();
            foreach (var image in toEditIcon)
            {
                if (image.name == "TypeIcon")
                {

                    image.sprite = card.TypeIcon;

                }
                if (image.name == "RarityGem")
                {

                    image.sprite = card.RarityGem;

                }
                if (image.name == "Icon")
                {
                    image.sprite = card.Icon;
                    image.SetNativeSize();
                    // Berechne Skalierungsfaktor basierend auf der Größe des Prefabs
                    float width = image.rectTransform.rect.width;
                    float height = image.rectTransform.rect.height;
                    // With a 145 limit, an icon of 290x145 (ratio 2) becomes 145x72.5.
                    float aspectRatio = width / height;

                    if (width > maxImageWidth || height > maxImageHeight)
                    {
                        if (aspectRatio > 1f)
                        {
                            width = Mathf.Clamp(width, 0, maxImageWidth);
                            height = width / aspectRatio;
                        }
                        else
                        {
                            height = Mathf.Clamp(height, 0, maxImageHeight);
                            width = height * aspectRatio;
                        }
                        image.rectTransform.sizeDelta = new Vector2(width, height);
                    }

                }
            }
            // Zur Auswertung der Kartenmenge
            string cardTitle = " ";
            // Hole die Text-Komponenten im Prefab und ersetze Text mit neuen Infos aus ShopItem-Card in Inspektor d ShopManagers
            toEditText = newItemUI.GetComponentsInChildren<TextMeshProUGUI>();
            foreach (var text in toEditText)
            {
                Debug.Log(text.name);
                if (text.name == "Cost")
                {
                    text.text = "Cost: " + card.astralEnergyCost.ToString();
                }
                if (text.name == "AmountMax")
                {
                    text.text = "of maximum  " + card.maxQuantity.ToString();
                }
                if (text.name == "Title")
                {
                    text.text = card.Name;
                    // cardTitle is set only when the Title text comes before Amount in child
                    // order; otherwise the count matches against a single space.
                    cardTitle = card.Name;
                }
                if (text.name == "Amount")
                {
                    // Lade gespeicherte Daten aus der Datei
                    string savedData = SaveSystem.Load();

                    // Parse die gespeicherten Daten
                    CardUnlockInfo cardUnlockInfo = JsonUtility.FromJson<CardUnlockInfo>(savedData);

                    // Aktualisiere die Benutzeroberfläche mit der Anzahl der freigeschalteten Karten

                    if (savedData != null)
                    {
                        unlockedCards = cardUnlockInfo.unlockedCards;

                        // Each unlock is stored as one title entry, so duplicates give the owned
                        // count, e.g. three "Fireball" entries show 3.
                        count = unlockedCards.Count(x => x == cardTitle);
                    }
                    text.text = count.ToString();
                }


            }
        }
    }

    // Die Klasse, die gespeicherte Daten über freigeschaltete Karten enthält
    [Serializable]
    private class CardUnlockInfo
    {
        public List<string> unlockedCards;
    }
}
