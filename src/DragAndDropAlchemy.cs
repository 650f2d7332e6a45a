/*
 * Lets an item be dragged between alchemy table slots and the backpack, or into a trash bin that
 * removes it from the AlchemyStation's items list. OnBeginDrag records the current parent and
 * local position, and any drop that finds no accepted target restores them. After every drop,
 * whatever the outcome, the code calls AlchemyStation.GetItemsNamesToMerge.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragAndDropAlchemy : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Transform initialParent;
    private Vector2 initialPosition;
    private GameObject alchemyStationObject;
    public List<string> items;
    /// <summary>
    /// Names of the table slot objects "A", "B" and "C", filled in Awake; a drop target whose name
    /// is in this list accepts the item.
    /// </summary>
    private List<string> tableSlots;




    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        initialParent = transform.parent;
        initialPosition = rectTransform.anchoredPosition;
        tableSlots = new List<string>();
        tableSlots.Add("A");
        tableSlots.Add("B");
        tableSlots.Add("C");

        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = false;
        // Recorded at every drag start, so a rejected drop returns the item to the slot it just
        // left rather than to where it was created.
        initialPosition = transform.localPosition;
        initialParent = transform.parent;

        transform.SetParent(transform.root);
    }

    public void OnDrag(PointerEventData eventData)
    {
        rectTransform.anchoredPosition += eventData.delta;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.pointerEnter != null)
        {
            Debug.Log("Gedroppt über: " + eventData.pointerEnter.name);
        }
        else
        {
            Debug.Log("Gedroppt über: null");
        }

        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;

        if (eventData.pointerEnter != null)
        {
            // The trash path removes the first entry equal to the item's Title text from the
            // station list; with duplicate names, only one is removed.
            if (eventData.pointerEnter.name == "TrashBin")
            {
                GameObject draggableBlock = eventData.pointerDrag;
                if (draggableBlock != null)
                {
                    TextMeshProUGUI[] texts = draggableBlock.GetComponentsInChildren<TextMeshProUGUI>();
                    string newName = "";
                    foreach (TextMeshProUGUI text in texts)
                    {
                        if (text.name.Equals("Title"))
                        {
                            newName = text.text;
                        }
                    }
                    alchemyStationObject = GameObject.Find("AlchemyStation");
                    AlchemyStation alchemyStation = alchemyStationObject.GetComponent<AlchemyStation>();
                    alchemyStation.items.Remove(newName);
                    Destroy(draggableBlock);
                }
                else
                {
                    ResetCardPosition();
                }
            }
            // This check runs even after a trash drop. TrashBin is neither a slot name nor
            // Backpack, so the else branch also reparents the item that was just queued for
            // destruction.
            if (tableSlots.Contains(eventData.pointerEnter.name) || eventData.pointerEnter.name == "Backpack")
            {
                GameObject draggableBlock = eventData.pointerDrag;
                if (draggableBlock != null)
                {
                    Transform newParent = eventData.pointerEnter.transform;
                    // With worldPositionStays false, the item keeps its local values, and the
                    // zeroed local position places it at the slot's origin.
                    draggableBlock.transform.SetParent(newParent, false);
                    draggableBlock.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                ResetCardPosition();
            }
        }
        else
        {
            ResetCardPosition();
        }
        // Runs on every drop outcome, so an "AlchemyStation" object must exist in the scene
        // whenever a drag ends.
        AlchemyStation currentAlchemyStation = GameObject.Find("AlchemyStation").GetComponent<AlchemyStation>();
        currentAlchemyStation.GetItemsNamesToMerge();
    }

    private void ResetCardPosition()
    {
        transform.SetParent(initialParent);
        transform.localPosition = initialPosition;
    }
}
