using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class ShopUpgradeItemController : MonoBehaviour
{
    public GameObject shopItemPrefab;
    public UpgradeShopManager shopManager;
    public GameObject shopPanel;

    private TextMeshProUGUI[] toEditText;
    private Image[] toEditIcon;
    void Start()
    {
        foreach (Upgrades upgrade in shopManager.upgradeItems)
        {
            Debug.Log("Creating shop item UI for: " + upgrade.Name);
            // Instantiate klont das shopItemPrefab aus dem Inspektor des Shops als Kind dieses Transforms
            GameObject newItemUI = Instantiate(shopItemPrefab, transform);
            // Setze den Parent des neuen Items als Child des Game Objects auf das dieses Script getaggt ist
            newItemUI.transform.SetParent(transform, false);
            // Hole das Image Item im Prefab und ersetze die Src mit den soeben im ShopManager definierten Cards
            toEditIcon = newItemUI.GetComponentsInChildren<Image>();
            foreach (var image in toEditIcon)
            {
                // Only the sprite is set here; the icon is not resized like in the other shops.
                if (image.name == "Icon")
                {
                    image.sprite = upgrade.Icon;
                }
            }

            // Hole die Text-Komponenten im Prefab und ersetze Text mit neuen Infos aus ShopItem-Card in Inspektor d ShopManagers
            toEditText = newItemUI.GetComponentsInChildren<TextMeshProUGUI>();
            foreach (var text in toEditText)
            {
                Debug.Log(text.name);
                if (text.name == "Cost")
                {
                    text.text = "Cost: " + upgrade.astralEnergyCost.ToString();
                }
                if (text.name == "Description")
                {
                    text.text = upgrade.description;
                }
                if (text.name == "Title")
                {
                    text.text = upgrade.Name;
                }

            }
        }

    }
}
