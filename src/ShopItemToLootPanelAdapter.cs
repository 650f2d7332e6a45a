using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class ShopItemToLootPanelAdapter : MonoBehaviour
{
    public GameObject lootCardUI;
    public LootHandler lootHandler;
    /// <summary>
    /// Keeps every spawned loot card so other code can reach them later.
    /// </summary>
    public List<GameObject> createdLootCards;
    public Transform dumpPanel;
    // sorgt dafür, dass der Text in der klickbaren Karte und seiner Felder, wie icon-Felder ersetzt wird
    private TextMeshProUGUI[] toEditText;
    // variable die das UI-Komponent vom Loot Erfolgsbildschirm steuert
    private Image[] toEditIcon;

    //zwei Variablen hier für die die Höhe und der Breite der platzierenden Bilder und sie gleichzeitig einstellen kann.
    private float maxImageWidth = 180f;
    private float maxImageHeight = 180f;

    void Start()
    {
         createdLootCards = new List<GameObject>();

        foreach (ShopItem item in lootHandler.lootCardOptions)
        {
        
            // trage branded als Prefab und Kind vom Game Object auf das dieses Script draufpackt soll die Instantiate-Methode das lootCardUI uns seine Felder/Components ersetzen
            GameObject newItemUI = Instantiate(lootCardUI, dumpPanel);
            // hole Imagekomponente unserer Instanz des LootCards
            toEditIcon = newItemUI.GetComponentsInChildren<Image>();
            // Ersetze vorgefertigte Informationen in den Instanzen der LootCard-Fenster
            foreach (var image in toEditIcon)
            {
                // Matched by child name; the prefab needs an Icon image and Description, Title,
                // Value and Level texts.
                if (image.name == "Icon")
                {
                    image.sprite = item.image;
                    image.SetNativeSize();
                    // Berechne Skalierungsfaktor basierend auf der Größe des Prefabs
                    float width = image.rectTransform.rect.width;
                    float height = image.rectTransform.rect.height;
                    float aspectRatio = width / height;

                    // Same fit as the shop, with a 180 limit: 360x240 (ratio 1.5) becomes 180x120.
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

            // hole TextComponenten von unserem LootCard-Item und ersetze vorgefertigte Informationen des Prefabs
            toEditText = newItemUI.GetComponentsInChildren<TextMeshProUGUI>();
            foreach (var text in toEditText)
            {
                if (text.name == "Description")
                {
                    text.text = item.description;
                }
                if (text.name == "Title")
                {
                    text.text = item.itemName;
                }
                if (text.name == "Value")
                {
                    text.text = item.sellValue.ToString();
                }
                if (text.name == "Level")
                {
                    text.text = item.level.ToString();
                }
            }
            createdLootCards.Add(newItemUI);
        }

    }
}
