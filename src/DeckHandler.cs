/*
 * Draws random cards from `deck` into the hand until the hand is full, then spaces the card
 * objects evenly in a row around the parent's centre. `Start` draws once. `DrawCards` can be
 * called again later, and each call only tops up the slots left by destroyed cards. Each new card
 * object gets its texts and icon by looking up children with fixed names.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The combat hand on the object named "Hand": draws random cards of the deck up to the hand size
/// and lays them out side by side.
/// </summary>
public class DeckHandler : MonoBehaviour
{
    public List<Card> deck;
    public GameObject cardPrefab;
    public int handSize = 5;
    public float cardSpacing = 160f;
    public List<GameObject> onHandCardsList;
    public List<string> drawnCardsList;

    void Start()
    {
        DrawCards();
    }

    public void DrawCards()
    {
        // Destroyed cards compare equal to null, so this drops played cards and frees their slots
        // before counting.
        onHandCardsList.RemoveAll(card => card == null);
        // Draws are with replacement, so the same `Card` can be in the hand more than once. An
        // empty deck draws nothing and only re-lays the hand.
        while (onHandCardsList.Count < handSize && deck.Count > 0)
        {
            Card card = deck[Random.Range(0, deck.Count)];
            GameObject newCard = Instantiate(cardPrefab, transform);
            // The prefab's child texts are matched by name. A child with any other name is left as
            // the prefab set it.
            foreach (TextMeshProUGUI text in newCard.GetComponentsInChildren<TextMeshProUGUI>())
            {
                if (text.name == "Name")
                {
                    text.text = card.Name;
                }
                if (text.name == "Cost")
                {
                    text.text = card.Cost;
                }
                if (text.name == "Damage")
                {
                    text.text = card.Damage;
                }
                if (text.name == "Description")
                {
                    text.text = card.Description;
                }
            }
            foreach (Image image in newCard.GetComponentsInChildren<Image>())
            {
                if (image.name == "Icon")
                {
                    image.sprite = card.Icon;
                }
            }
            onHandCardsList.Add(newCard);
            // This keeps a running record of every draw's name; `DrawCards` and `RearrangeCards`
            // never clear it.
            drawnCardsList.Add(card.Name);
        }
        RearrangeCards();
    }

    public void RearrangeCards()
    {
        onHandCardsList.RemoveAll(card => card == null);
        // The row is centred on 0: 3 cards with spacing 160 give startX = -160, so the cards sit
        // at -160, 0 and 160.
        float startX = -(onHandCardsList.Count - 1) * cardSpacing / 2;
        for (int i = 0; i < onHandCardsList.Count; i++)
        {
            onHandCardsList[i].transform.localPosition = new Vector3(startX + i * cardSpacing, 0, 0);
        }
    }
}
