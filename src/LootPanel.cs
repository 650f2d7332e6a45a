/*
 * Lets the player flip at most two of three face-down card buttons. Each click disables that
 * button and starts a coroutine that turns the card to 180° around Y over 0.7 seconds. From the
 * halfway point, the coroutine swaps the card for a copy of a random prefab from
 * ShopItemToLootPanelAdapter.createdLootCards, placed at the same spot under the same parent, and
 * keeps turning the copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

public class LootPanel : MonoBehaviour
{
    public Button cardAsButton1;
    public Button cardAsButton2;
    public Button cardAsButton3;
    /// <summary>
    /// Holds the card most recently created by any running flip; RotateCardAnimation resets its
    /// scale after the loop.
    /// </summary>
    private GameObject newObject;
    /// <summary>
    /// Counts flips on this panel; the click handlers allow a flip only while it is below 2.
    /// </summary>
    private int turnCounter;

    void Start()
    {
        turnCounter = 0;
    }

    public void OnCard1Click()
    {
        // After two flips, for example card 1 and then card 3, the remaining card can no longer be
        // turned.
        if (turnCounter < 2 && cardAsButton1.enabled)
        {
            // A card turns once: its button takes no second click during the flip.
            cardAsButton1.enabled = false;
            float rotationAngle = 180f;
            RectTransform cardTransform = cardAsButton1.GetComponent<RectTransform>();
            if (cardTransform != null)
            {
                Quaternion initialRotation = cardTransform.rotation;
                // The target is an absolute 180° about Y, not 180° added to the current rotation.
                Quaternion targetRotation = Quaternion.Euler(0f, rotationAngle, 0f);
                float duration = 0.7f;
                // If the card starts unrotated, the swap happens at 90°, when the card is edge-on.
                float imageChangePercentage = 0.5f;
                StartCoroutine(RotateCardAnimation(cardTransform, initialRotation, targetRotation, duration, imageChangePercentage));
            }
            // Counted even when the RectTransform is missing and no animation runs.
            turnCounter += 1;
        }
    }
    /// <summary>
    /// Same flow as OnCard1Click, for the second button.
    /// </summary>
    public void OnCard2Click()
    {
        if (turnCounter < 2 && cardAsButton2.enabled)
        {
            cardAsButton2.enabled = false;
            float rotationAngle = 180f;
            RectTransform cardTransform = cardAsButton2.GetComponent<RectTransform>();
            if (cardTransform != null)
            {
                Quaternion initialRotation = cardTransform.rotation;
                Quaternion targetRotation = Quaternion.Euler(0f, rotationAngle, 0f);
                float duration = 0.7f;
                float imageChangePercentage = 0.5f;
                StartCoroutine(RotateCardAnimation(cardTransform, initialRotation, targetRotation, duration, imageChangePercentage));
            }
            turnCounter += 1;
        }
    }
    /// <summary>
    /// Same flow as OnCard1Click, for the third button.
    /// </summary>
    public void OnCard3Click()
    {
        if (turnCounter < 2 && cardAsButton3.enabled)
        {
            cardAsButton3.enabled = false;
            float rotationAngle = 180f;
            RectTransform cardTransform = cardAsButton3.GetComponent<RectTransform>();
            if (cardTransform != null)
            {
                Quaternion initialRotation = cardTransform.rotation;
                Quaternion targetRotation = Quaternion.Euler(0f, rotationAngle, 0f);
                float duration = 0.7f;
                float imageChangePercentage = 0.5f;
                StartCoroutine(RotateCardAnimation(cardTransform, initialRotation, targetRotation, duration, imageChangePercentage));
            }
            turnCounter += 1;
        }
    }

    IEnumerator RotateCardAnimation(RectTransform cardTransform, Quaternion startRotation, Quaternion endRotation, float duration, float imageChangePercentage)
    {
        float elapsedTime = 0f;
        ShopItemToLootPanelAdapter shopItemToLootPanelAdapter = GetComponent<ShopItemToLootPanelAdapter>();
        // The index is drawn once per flip and excludes Count, so it ranges from 0 to Count - 1,
        // and every swap in this flip uses the same prefab.
        int randomCardIndex = Random.Range(0, shopItemToLootPanelAdapter.createdLootCards.Count);
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            // Clamping keeps the last frame at exactly the target. With a duration of 0.7, an
            // elapsed time of 0.35 gives t = 0.5, which triggers the swap.
            float t = Mathf.Clamp01(elapsedTime / duration);
            cardTransform.localRotation = Quaternion.Slerp(startRotation, endRotation, t);
            // This holds on every frame from halfway on, so each such frame makes a new copy of
            // the same prefab and destroys the one before it.
            if (t >= imageChangePercentage) // Image switch at specified time
            {   
                GameObject randomLootCard = shopItemToLootPanelAdapter.createdLootCards[randomCardIndex];
                newObject = Instantiate(randomLootCard, cardTransform.position, Quaternion.identity);
                // SetParent keeps the world position, and the next line resets the scale to 1
                // under the new parent.
                newObject.transform.SetParent(cardTransform.parent);
                newObject.transform.localScale = new Vector3(1f, 1f, 1f);
                Destroy(cardTransform.gameObject);
                
                cardTransform = newObject.transform as RectTransform;
                
            }
            // Applies the same t to the new card so its turn continues from the angle the old card
            // had reached.
            cardTransform.localRotation = Quaternion.Slerp(startRotation, endRotation, t);
            yield return null;
        }
        newObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
