using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of the deck editor on "DeckEditorPanel"; DragAndDropDeckEditor adds the cards.
/// </summary>
public class DeckEditor : MonoBehaviour
{
    public List<string> iceDeck = new List<string>();
    public List<string> unlockedCards = new List<string>();
    public int deckCount;
    public int maxDeckCount = 20;
    public int count;
    public int maxPerCardCount;

    void Start()
    {
        // Same save shape as the card shop reads; without a save no card is unlocked.
        string savedData = SaveSystem.Load();
        CardUnlockInfo cardUnlockInfo = JsonUtility.FromJson<CardUnlockInfo>(savedData);
        if (savedData != null)
        {
            unlockedCards = cardUnlockInfo.unlockedCards;
        }
    }

    [Serializable]
    private class CardUnlockInfo
    {
        public List<string> unlockedCards;
    }
}
