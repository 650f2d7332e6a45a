/*
 * Lets the player drag a card from the editor's collection view onto a deck frame to add a copy of
 * it to the ice deck. The dragged card itself always returns to the collection container at its
 * old sibling index; what joins the deck is a new cardInDeckUI instance under the DeckForGame
 * object. Adding needs room under maxDeckCount and fewer copies in iceDeck than in unlockedCards.
 * The DeckEditor is found at drag start and the container objects during OnDrag, so OnEndDrag and
 * ResetCardPosition rely on both having run.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragAndDropDeckEditor : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    public GameObject cardDisplay;
    private TextMeshProUGUI[] toEditText;
    private Vector3 enlargedScale = new Vector3(0.8f, 0.8f, 1f);
    public GameObject deckInFrame;
    public GameObject cardInDeckUI;
    /// <summary>
    /// Slot order in the container, saved at drag start and restored on return so the collection
    /// keeps its order.
    /// </summary>
    private int siblingIndex;
    private Vector3 initialScale;
    private string draggedCardName;
    public DeckEditor deckEditor;


    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();

        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    void Update()
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = false;
        siblingIndex = transform.GetSiblingIndex();
        initialScale = transform.localScale;

        transform.SetParent(transform.root);
        transform.localScale = enlargedScale;
        var deckEditorPanel = GameObject.Find("DeckEditorPanel");
        // Looked up by the panel name on every drag start, replacing any inspector value.
        deckEditor = deckEditorPanel.GetComponent<DeckEditor>();
    }

    public void OnDrag(PointerEventData eventData)
    {
        rectTransform.anchoredPosition += eventData.delta;
        // Found by name on each drag step; ResetCardPosition depends on cardDisplay being set
        // here.
        cardDisplay = GameObject.Find("Container");
        deckInFrame = GameObject.Find("DeckForGame");
    }



    public void OnEndDrag(PointerEventData eventData)
    {
        // Synchronises deckCount with the real deck size before the limit check.
        deckEditor.deckCount = deckEditor.iceDeck.Count;

        if (eventData.pointerEnter != null)
        {
            Debug.Log("Gedroppt über: " + eventData.pointerEnter.name);
        }
        else
        {
            Debug.Log("Gedroppt über: null");
        }

        if (eventData.pointerEnter != null)
        {

            if (eventData.pointerEnter.name != "Frame")
            {
                ResetCardPosition();
            }

            else
            {
                // Adding is allowed while deckCount is below maxDeckCount, so a deck of 20 with a
                // max of 20 takes no more.
                if (!(deckEditor.deckCount >= deckEditor.maxDeckCount))
                {
                    // The original goes back to the collection before any outcome is known; a new
                    // entry is instantiated in the frame and destroyed again if the add fails.
                    ResetCardPosition();
                    GameObject item = Instantiate(cardInDeckUI, deckInFrame.transform);


                    GameObject draggableBlock = eventData.pointerDrag;
                    if (draggableBlock != null)
                    {
                        TextMeshProUGUI[] texts = draggableBlock.GetComponentsInChildren<TextMeshProUGUI>();

                        foreach (TextMeshProUGUI text in texts)
                        {
                            if (text.name.Equals("Name"))
                            {
                                draggedCardName = text.text;
                            }
                        }


                        // count is how many copies the deck already holds, and maxPerCardCount is
                        // how many are unlocked. For example, two unlocked "ice kick" cards with
                        // one in iceDeck gives 1 < 2, so one more may be added; with two in the
                        // deck, the new entry is destroyed.
                        deckEditor.count = deckEditor.iceDeck.Count(x => x == draggedCardName);
                        deckEditor.maxPerCardCount = deckEditor.unlockedCards.Count(x => x == draggedCardName);

                        if (deckEditor.count < deckEditor.maxPerCardCount)
                        {
                            toEditText = item.GetComponentsInChildren<TextMeshProUGUI>();
                            foreach (TextMeshProUGUI text in toEditText)
                            {
                                // The add happens inside the loop, once for each child text named
                                // "Name" in the instantiated entry.
                                if (text.name == "Name")
                                {
                                    text.text = draggedCardName;
                                    deckEditor.iceDeck.Add(draggedCardName);
                                    deckEditor.deckCount = deckEditor.iceDeck.Count;
                                }
                            }
                        }
                        else
                        {
                            Destroy(item);
                            ResetCardPosition();
                        }
                    }

                    else
                    {
                        Destroy(item);
                        ResetCardPosition();
                    }

                }
                else
                {
                    ResetCardPosition();
                }
            }
        }
        else
        {
            ResetCardPosition();
        }
        // Raycast blocking is restored last, after every branch, so the returned card can be
        // dragged again.
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
    }





    private void ResetCardPosition()
    {
        transform.SetParent(cardDisplay.transform);
        transform.SetSiblingIndex(siblingIndex);
        transform.localScale = initialScale;
    }
}
