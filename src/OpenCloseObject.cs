/*
 * Shows an enlarged detail card for a shop entry on one tap and removes it on the next.
 * cardClicked switches between OpenObject and CloseObject based on isOpen. Opening reads the Card
 * at this object's sibling index from the UpgradeShopCardManager, creates cardUIPrefab on the
 * tagged main canvas, and fills the prefab's child images and texts by matching their GameObject
 * names. Start must run first, because it looks up the manager and canvas that CreateCard uses.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OpenCloseObject : MonoBehaviour
{
    public GameObject cardUIPrefab;
    public UpgradeShopCardManager upgradeShopCardManager;
    private TextMeshProUGUI[] toEditText;
    private Image[] toEditIcon;
    /// <summary>
    /// Holds the most recently created card, which is the one CloseObject destroys.
    /// </summary>
    private GameObject singleCreatedCard;
    public GameObject scrollContainer;
    private bool isOpen = false;
    /// <summary>
    /// The bounding box, in canvas units, that an oversized icon is scaled down to fit while
    /// keeping its aspect ratio.
    /// </summary>
    private float maxImageWidth = 400;
    private float maxImageHeight = 380;
    private Canvas canvas;

    // Start is called before the first frame update
    public void Start()
    {   
        upgradeShopCardManager = FindObjectOfType<UpgradeShopCardManager>();
        // Needs an object tagged MainCanvas that has a Canvas component; if none exists,
        // FindWithTag returns null and GetComponent throws.
        canvas = GameObject.FindWithTag("MainCanvas").GetComponent<Canvas>();
    }

    public void cardClicked()
    {
        if (isOpen)
        {
            CloseObject();
        }
        else
        {
            OpenObject();
        }
    }

    private void OpenObject()
    {
        // The sibling position is also the index into upgradeCards, so this object's order under
        // its parent must match the manager's list; for example, the third child shows
        // upgradeCards[2].
        int index = transform.GetSiblingIndex();
        CreateCard(index);
        isOpen = true;
    }

    private void CloseObject()
    {
        Destroy(singleCreatedCard);
        isOpen = false;
    }

    private void CreateCard(int index)
    {
        Card currentCard = upgradeShopCardManager.upgradeCards[index];
        GameObject card = Instantiate(cardUIPrefab, transform);

        // Set the parent to the canvas
        card.transform.SetParent(canvas.transform, false);

        // Set the position of the card to 0,0 relative to the canvas
        RectTransform cardRectTransform = card.GetComponent<RectTransform>();
        // With worldPositionStays set to false above, the prefab keeps its local layout, and a
        // zero anchored position puts its pivot at its anchors on the canvas.
        cardRectTransform.anchoredPosition = Vector2.zero;


        toEditIcon = card.GetComponentsInChildren<Image>();
        foreach (Image image in toEditIcon)
        {
            // Children are matched by exact GameObject name, so a renamed child in the prefab
            // keeps its default sprite or text.
            if (image.name == "Icon")
            {
                image.sprite = currentCard.Icon;
                // SetNativeSize first resizes the rect to the sprite's own pixel size, so the
                // width and height read below are the sprite's dimensions.
                image.SetNativeSize();

                // The native size, to be fitted within maxImageWidth and maxImageHeight
                float imageWidth = image.rectTransform.rect.width;
                float imageHeight = image.rectTransform.rect.height;
                float imageAspect = imageWidth / imageHeight;

                // Icons that already fit within both limits keep their native size.
                if (imageWidth > maxImageWidth  || imageHeight > maxImageHeight)
                {

                    if (imageAspect > maxImageWidth / maxImageHeight)
                    {
                        // Wider in ratio than the 400x380 box: width is capped at 400 and height
                        // follows the aspect, e.g. 800x400 becomes 400x200.
                        imageWidth = Mathf.Clamp(imageWidth, 0, maxImageWidth);
                        imageHeight = imageWidth / imageAspect;
                    }
                    else
                    {
                        // Otherwise height is capped at 380 and width follows, e.g.
                        // 300x600 becomes 190x380.
                        imageHeight = Mathf.Clamp(imageHeight, 0, maxImageHeight);
                        imageWidth = imageHeight*imageAspect;
                    }

                    // Apply the fitted width and height
                    image.rectTransform.sizeDelta = new Vector2(imageWidth, imageHeight);
                }
            }

            if (image.name == "TypeIcon")
            {
                image.sprite = currentCard.TypeIcon;
            }

            if (image.name == "RarityGem")
            {
                image.sprite = currentCard.RarityGem;
            }

            // The text lookup and its assignments are inside the image loop, so they run once for
            // each child Image found.
            toEditText = card.GetComponentsInChildren<TextMeshProUGUI>();
            foreach (TextMeshProUGUI textMesh in toEditText)
            {
                if (textMesh.name == "Cost")
                {
                    textMesh.text = currentCard.Cost.ToString();
                }
                if (textMesh.name == "Description")
                {
                    textMesh.text = currentCard.Description;
                }
                if (textMesh.name == "Name")
                {
                    textMesh.text = currentCard.Name;
                }
                if (textMesh.name == "Damage")
                {
                    textMesh.text = currentCard.Damage;
                }
                if(textMesh.name == "CostAE")
                {
                    textMesh.text = currentCard.astralEnergyCost.ToString();
                }
            }
            singleCreatedCard = card;
        }
    }
}
