/*
 * Builds an enlarged detail card for the shop entry this object stands for. OpenObject runs
 * CreateCard, which walks the loot handler's card options and compares each with this object's
 * child texts. On a match it instantiates the card prefab, moves it onto the Shop canvas at double
 * scale, and fills in its icon, title, description and level. The icon is shrunk to fit a 400 by
 * 380 box while keeping its aspect ratio. Start must run before OpenObject, because it looks up
 * the loot handler and canvas that CreateCard uses.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class OpenCloseAlchemyItem : MonoBehaviour
{
    public GameObject cardUIPrefab;
    private LootHandler lootHandler;
    private TextMeshProUGUI[] toEditText;
    private TextMeshProUGUI[] toEditCard;
    private Image[] toEditIcon;
    GameObject singleCreatedCard;
    public GameObject scrollContainer;
    Canvas canvas;
    private bool isOpen = false;
    /// <summary>
    /// Icon size limits in the icon rect's units; their ratio, about 1.053, decides which side gets
    /// clamped.
    /// </summary>
    private float maxImageWidth = 400f;
    private float maxImageHeight = 380f;
    // Start is called before the first frame update
    public void Start()
    {
        // Takes the first active LootHandler in the scene; CreateCard reads its lootCardOptions.
        lootHandler = FindObjectOfType<LootHandler>();
        // Cards go under the canvas on the object named Shop; if no object has that name, Find
        // returns null and this line throws.
        canvas = GameObject.Find("Shop").GetComponent<Canvas>();
    }

    public void OpenObject()
    {
        CreateCard();
    }

    public void CloseObject()
    {
        // Cards made by CreateCard were reparented to the canvas, so deactivating this object
        // leaves them on screen.
        gameObject.SetActive (false);
    }

    private void CreateCard()
    {
        foreach(ShopItem card in lootHandler.lootCardOptions){
            
            // The child texts are reread for each card option, so every option is compared against
            // every text of this object.
            toEditText = GetComponentsInChildren<TextMeshProUGUI>();
            foreach(TextMeshProUGUI item in toEditText){
                // Reset for each text, so a child not named Title is compared with an empty
                // string.
                string itemName = "";
                if(item.name == "Title"){
                    itemName = item.text;
                }
                if(card.itemName == itemName){
                    // A card is created for each matching option and text pair; calling OpenObject
                    // again creates more copies.
                    GameObject lootCard = Instantiate(cardUIPrefab, transform);

                    Vector3 newScale = new Vector3(2f, 2f, 2f);
                    lootCard.transform.localScale = newScale;

                    // Passing false keeps the local scale of 2 and measures the anchored position
                    // below inside the canvas, so zero places the card at its anchors.
                    lootCard.transform.SetParent(canvas.transform, false);
                    RectTransform rectTransform = lootCard.GetComponent<RectTransform>();   
                    rectTransform.anchoredPosition = Vector2.zero;

                    toEditIcon = lootCard.GetComponentsInChildren<Image>();
                        foreach(Image icon in toEditIcon){
                            if(icon.name == "Icon"){
                                 icon.sprite = card.image;
                                 // This sets the rect to the sprite's pixel size, so the width and
                                 // height read next are the source dimensions.
                                 icon.SetNativeSize();
                                    float width = icon.rectTransform.rect.width;
                                    float height = icon.rectTransform.rect.height;
                                    float aspectRatio = width / height;

                                    // Scale the image based on its aspect ratio to maintain the desired size
                                    if (width > maxImageWidth || height > maxImageHeight)
                                    {
                                        // The side past the box's ratio is clamped and the other
                                        // follows: 800x400 becomes 400x200, and 300x600 becomes
                                        // 190x380.
                                        if (aspectRatio > maxImageWidth / maxImageHeight)
                                        {
                                            width = Mathf.Clamp(width, 0, maxImageWidth);
                                            height = width / aspectRatio;
                                        }
                                        else
                                        {
                                            // A 500x500 sprite has ratio 1, not above about 1.053,
                                            // so it comes here and ends up 380x380.
                                            height = Mathf.Clamp(height, 0, maxImageHeight);
                                            width = height * aspectRatio;
                                        }
                                        
                                        // Icons already inside the box skip this and keep their
                                        // native size.
                                        icon.rectTransform.sizeDelta = new Vector2(width, height);

                                    }
                            }
                        }

                    // The child names Description, Title and Level decide which card field each
                    // text shows; other texts keep the prefab's content.
                    toEditCard = lootCard.GetComponentsInChildren<TextMeshProUGUI>();

                    foreach (TextMeshProUGUI cardItem in toEditCard){
                        if(cardItem.name == "Description"){
                            cardItem.text = card.description;        
                        }
                        if(cardItem.name == "Title"){
                            cardItem.text = card.itemName;   
                        }
                        if(cardItem.name == "Level"){
                            cardItem.text = card.level.ToString();
                        }
                    }
                }

            }
        
        }
    }
}
