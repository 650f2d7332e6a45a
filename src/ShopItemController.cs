using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class ShopItemController : MonoBehaviour
{
    public GameObject shopItemPrefab;
    public ShopManager shopManager;
    public GameObject shopPanel;
    public RectTransform contentContainer;
    // EditText in den Shops das im Prefab als Content der Text-Komponente gespeichert werden soll
    private TextMeshProUGUI[] toEditText;
    // EditImage in den Shops das im Prefab als Content der Image-Komponente gespeichert werden soll
    private Image[] toEditIcon;
    // sorgt dafür, dass das Shop-UI-Element beim Erstellen des Shops ausgeblendet wird
    private void Awake()
    {
       
        // The panel is hidden in Awake so it is already inactive before any Start runs.
        shopPanel.SetActive(false);
    }

    // Bei Start soll das Script die Instantiate-Methode aufrufen, die prefab clonen und daraus neue ShopItems machen soll, die vorher im ShopManager-Inspektor erstellt wurden
    void Start()
    {
        // Iterieren über jedes ShopItem in Liste und somit Erstellung mehrerer ShopItem-Card-Abfragen mit foreach Funktion
        foreach (ShopItem item in shopManager.card)
        {
            Debug.Log("Creating shop item UI for: " + item.itemName);
            // Instantiate klont das shopItemPrefab aus dem Inspektor des Shops als Kind dieses Transforms
            GameObject newItemUI = Instantiate(shopItemPrefab, transform);
            // Setze den Parent des neuen Items als Child des Game Objects auf das dieses Script getaggt ist
            newItemUI.transform.SetParent(transform, false);
            // Hole das Image Item im Prefab und ersetze die Src mit den soeben im ShopManager definierten Cards
            toEditIcon = newItemUI.GetComponentsInChildren<Image>();
            foreach (var image in toEditIcon)
            {
                // Children are matched by GameObject name, so the prefab must keep the names Icon,
                // Cost, Description and Title.
                if (image.name == "Icon")
                {
                    image.sprite = item.image;
                    image.SetNativeSize();
                    // Berechne Skalierungsfaktor basierend auf der Größe des Prefabs
                    float width = image.rectTransform.rect.width;
                    float height = image.rectTransform.rect.height;
                    // Taken after SetNativeSize, so this is the sprite's own pixel ratio.
                    float aspectRatio = width / height;

                    // Only oversized icons shrink; e.g. 300x150 (ratio 2) becomes 150x75, while
                    // 100x100 stays as is.
                    if (width > 150 || height > 150)
                    {
                        if (aspectRatio > 1f)
                        {
                            width = Mathf.Clamp(width, 0, 150f);
                            height = width / aspectRatio;
                        }
                        else
                        {
                            height = Mathf.Clamp(height, 0, 150f);
                            width = height * aspectRatio;
                        }
                        image.rectTransform.sizeDelta = new Vector2(width, height);
                    }

                }
            }

            // Hole die Text-Komponenten im Prefab und ersetze Text mit neuen Infos aus ShopItem-Card in Inspektor d ShopManagers
            toEditText = newItemUI.GetComponentsInChildren<TextMeshProUGUI>();
            foreach (var text in toEditText)
            {
                Debug.Log(text.name);
                if (text.name == "Cost")
                {
                    text.text = item.price.ToString();
                }                
                if (text.name == "Description")
                {
                    text.text = item.description;
                }
                if (text.name == "Title")
                {
                    text.text = item.itemName;
                }
            }
            // Rebuilt per item so the content container's layout matches the newly added child.
            UpdateContentLayout();
        }
        
    }
    private void UpdateContentLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(contentContainer);
    }
}
