/*
 * Resolves a loot reward by drag: dropping the item on the backpack keeps it, and dropping it on
 * the shop sells it for gold. Keeping reloads the saved inventory JSON through SaveItems, appends
 * the item's Title if fewer than 16 items are stored, and writes the inventory back. Selling adds
 * the item's Value to the Gold key in PlayerPrefs. Either outcome plays a particle effect at the
 * item and destroys the dragged item together with the Backpack and Shop panels, while a drop
 * anywhere else returns the item to the parent and position saved at drag start.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragAndDropLoot : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Transform initialParent;
    private Vector2 initialPosition;
    private Vector3 initialScale;
    /// <summary>
    /// Particle effect prefabs; each must carry a ParticleSystem, since Play is called on the
    /// result of GetComponent.
    /// </summary>
    public GameObject sellEffect;
    public GameObject keepEffect;
    /// <summary>
    /// Replaced by the saved lists when a save can be parsed; otherwise the serialized values are
    /// used.
    /// </summary>
    public List<string> items;
    public List<string> eqList;


    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        initialParent = transform.parent;
        initialPosition = rectTransform.anchoredPosition;

        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = false;
        initialScale = transform.localScale;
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
            if (eventData.pointerEnter.name == "Backpack")
            {
                // The save is reread on every backpack drop, so the append starts from the latest
                // stored lists.
                string json = SaveItems.Load();
                var inventory = JsonUtility.FromJson<Inventory>(json);

                if (inventory != null)
                {
                    items = inventory.items;
                    eqList = inventory.eqList;
                }
                GameObject draggableBlock = eventData.pointerDrag;
                if (draggableBlock != null)
                {
                    TextMeshProUGUI[] texts = draggableBlock.GetComponentsInChildren<TextMeshProUGUI>();
                    int value = 0;
                    string newName = "";
                    foreach (TextMeshProUGUI text in texts)
                    {
                        if (text.name.Equals("Title"))
                        {
                            newName = text.text;
                        }
                        else if (text.name.Equals("Value"))
                        {
                            // int.Parse throws when the Value text is not an integer.
                            value = int.Parse(text.text);
                        }
                    }

                    // The backpack holds at most 16 items: with 15 stored, the item is added as
                    // the 16th, and with 16 stored, it goes back.
                    if (items.Count < 16)
                    {
                        GameObject effect = Instantiate(keepEffect, transform.position, Quaternion.identity);
                        ParticleSystem keepParticle = effect.GetComponent<ParticleSystem>();
                        keepParticle.Play();
                        items.Add(newName);
                        // Writes both lists back, so the saved equipment list is kept alongside
                        // the updated items.
                        var saveInventory = new Inventory
                        {
                            items = items,
                            eqList = eqList
                        };

                        string saveJson = JsonUtility.ToJson(saveInventory);
                        SaveItems.Save(saveJson);
                        Destroy(draggableBlock);
                        GameObject backPackPanel = GameObject.Find("Backpack");
                        GameObject shopPanel = GameObject.Find("Shop");
                        // Destroying both panels ends the loot choice after a single item is kept
                        // or sold.
                        Destroy(shopPanel);
                        Destroy(backPackPanel);
                    }
                    else
                    {
                        ResetCardPosition();
                    }
                }
            }
            // This is a separate if, so a Backpack drop also reaches its else branch, and
            // ResetCardPosition runs on the item after the keep path.
            if (eventData.pointerEnter.name == "Shop")
            {
                GameObject draggableBlock = eventData.pointerDrag;
                if (draggableBlock != null)
                {
                    TextMeshProUGUI[] texts = draggableBlock.GetComponentsInChildren<TextMeshProUGUI>();
                    int value = 0;
                    string newName = "";
                    foreach (TextMeshProUGUI text in texts)
                    {
                        if (text.name.Equals("Title"))
                        {
                            newName = text.text;
                        }
                        else if (text.name.Equals("Value"))
                        {
                            value = int.Parse(text.text);
                        }
                    }

                    // Gold accumulates: 40 stored plus a Value of 25 saves 65, and a missing key
                    // starts at 0.
                    int itemGold = PlayerPrefs.GetInt("Gold");
                    itemGold += value;
                    PlayerPrefs.SetInt("Gold", itemGold);
                    PlayerPrefs.Save();

                    GameObject effect = Instantiate(sellEffect, transform.position, Quaternion.identity);
                    ParticleSystem sellParticle = effect.GetComponent<ParticleSystem>();
                    sellParticle.Play();

                    Destroy(draggableBlock);
                    GameObject backPackPanel = GameObject.Find("Backpack");
                    GameObject shopPanel = GameObject.Find("Shop");
                    Destroy(shopPanel);
                    Destroy(backPackPanel);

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

    /// <summary>
    /// Serializable so JsonUtility can read and write the two lists; the field names must match the
    /// saved JSON keys.
    /// </summary>
    [System.Serializable]
    private class Inventory
    {
        public List<string> items;
        public List<string> eqList;
    }

    private void ResetCardPosition()
    {
        transform.SetParent(initialParent);
        transform.localPosition = initialPosition;
    }

}
