/*
 * Moves an item between four equipment panels, the backpack and a trash bin in the open inventory.
 * OnBeginDrag records the item's parent and local position, and a drop outside an accepted target
 * restores them. A drop onto an equipment panel or the backpack reparents the item there and then
 * refreshes the stats display and the player's stat effects. A trash drop removes the item name
 * from LoadInventory.items and destroys the item.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragAndDropInventory : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Transform initialParent;
    private Vector2 initialPosition;
    private GameObject inventory;
    public List<string> items;
    public List<string> eqItems;
    public List<string> eqPanels;




    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        initialParent = transform.parent;
        initialPosition = rectTransform.anchoredPosition;
        // Appends the panel names "1" to "4" to the serialized list on each Awake; any inspector
        // entries stay, and duplicates do not change the Contains check below.
        eqPanels.Add("1");
        eqPanels.Add("2");
        eqPanels.Add("3");
        eqPanels.Add("4");

        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = false;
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
        // Both lookups happen before the drop is examined, so objects named StatsDisplay and
        // PlayerStats must exist whenever a drag ends.
        StatDisplayController statsDisplay = GameObject.Find("StatsDisplay").GetComponent<StatDisplayController>();
        PlayerStats playerStats = GameObject.Find("PlayerStats").GetComponent<PlayerStats>();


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
                    inventory = GameObject.Find("InventoryOpen");
                    LoadInventory loadInventory = inventory.GetComponent<LoadInventory>();
                    // List.Remove drops only the first matching name.
                    loadInventory.items.Remove(newName);
                    Destroy(draggableBlock);
                }
                else
                {
                    ResetCardPosition();
                }
            }
            // TrashBin matches neither check, so after a trash drop the else branch also resets
            // the item queued for destruction.
            if (eqPanels.Contains(eventData.pointerEnter.name) || eventData.pointerEnter.name == "Backpack")
            {
                GameObject draggableBlock = eventData.pointerDrag;
                if (draggableBlock != null)
                {
                    Transform newParent = eventData.pointerEnter.transform;
                    draggableBlock.transform.SetParent(newParent, false);
                    draggableBlock.transform.localPosition = Vector3.zero;
                    // UpdateStatsWithEquipment runs only after the item sits in its new panel,
                    // followed by HandleStatEffects.
                    statsDisplay.UpdateStatsWithEquipment();
                    playerStats.HandleStatEffects();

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
    }


    private void ResetCardPosition()
    {
        transform.SetParent(initialParent);
        transform.localPosition = initialPosition;
    }

}
