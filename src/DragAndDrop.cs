/*
 * Lets the player drag a combat card out of the hand UI and plays it against the current combat
 * state when it is released over no pointer-receiving UI object. Every frame, Update looks up the
 * hero and enemy components by tag and records whether the hero stands on its spawn point, and
 * OnEndDrag reads those cached values. OnBeginDrag lifts the card under the canvas root and
 * enlarges it, OnDrag moves it with the pointer, and OnEndDrag either resolves the effect from the
 * card's Name and Cost texts or sends it back to the Hand object through ResetCardPosition. A
 * played card is removed from the DeckHandler's hand and drawn lists and then destroyed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragAndDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Cached in Awake; OnDrag moves the card by changing its anchoredPosition.
    /// </summary>
    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Transform initialParent;
    /// <summary>
    /// Taken from anchoredPosition once in Awake and reused by every ResetCardPosition as the
    /// card's local position under the hand.
    /// </summary>
    private Vector2 initialPosition;
    private Quaternion initialRotation;
    /// <summary>
    /// Set at each drag start, so a rejected card returns at its hand size rather than the enlarged
    /// drag size.
    /// </summary>
    private Vector3 initialScale;
    public Transform handTransform;
    /// <summary>
    /// Overwritten in Awake by a scene search for an object named "Hand", which must carry the
    /// DeckHandler used at drop time.
    /// </summary>
    public GameObject hand;

    /// <summary>
    /// This and the two enemy references are refreshed by tag in Update; a failed search leaves the
    /// previous reference in place.
    /// </summary>
    private PlayerCombat playerCombat;
    private CombatEnemy combatEnemy;
    private CombatRangedEnemy combatRangedEnemy;
    /// <summary>
    /// Read by OnEndDrag to decide whether any card may be played at all.
    /// </summary>
    private bool isPlayerAtStartPosition = true; // Initial position

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        initialParent = transform.parent;
        initialPosition = rectTransform.anchoredPosition;
        // GameObject.Find returns null when no active object has this name, and OnEndDrag would
        // then throw at hand.GetComponent.
        hand = GameObject.Find("Hand");

        // Ensures a CanvasGroup exists, because every drag handler sets its alpha and raycast
        // blocking.
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    void Update()
    {
        // Runs every frame, so a hero or enemy spawned later is picked up on the next frame
        // without any registration step.
        GameObject playerCombatObj = GameObject.FindGameObjectWithTag("PlayerCombat");
        if (playerCombatObj != null)
        {
            playerCombat = playerCombatObj.GetComponent<PlayerCombat>();
        }

        GameObject combatEnemyObj = GameObject.FindGameObjectWithTag("Enemy");
        if (combatEnemyObj != null)
        {
            combatEnemy = combatEnemyObj.GetComponent<CombatEnemy>();
        }

        GameObject combatRangedEnemyObj = GameObject.FindGameObjectWithTag("RangedEnemy");
        if (combatRangedEnemyObj != null)
        {
            combatRangedEnemy = combatRangedEnemyObj.GetComponent<CombatRangedEnemy>();
        }

        // Cards are playable only while currentPlayerPosition equals playerSpawnPoint; the flag is
        // rechecked each frame, and stays false while no hero is found.
        if (playerCombat != null && playerCombat.playerSpawnPoint == playerCombat.currentPlayerPosition)
        {
            isPlayerAtStartPosition = true;
        }
        else
        {
            isPlayerAtStartPosition = false;
        }

    }

    private Vector3 enlargedScale = new Vector3(0.7f, 0.7f, 1f); // Adjust the scale as needed

    /// <summary>
    /// Turning off blocksRaycasts lets the pointer raycast pass through the dragged card, so
    /// pointerEnter at drop time reports what lies beneath it and not the card itself.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = false;
        initialScale = transform.localScale;

        // Reparenting to the root draws the card above the hand's layout and frees it from the
        // hand's local coordinates while it is dragged.
        transform.SetParent(transform.root);
        transform.localScale = enlargedScale;
    }

    public void OnDrag(PointerEventData eventData)
    {
        rectTransform.anchoredPosition += eventData.delta;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Logs the object the card was released over, or null when the pointer was over no raycast
        // target.
        if (eventData.pointerEnter != null)
        {
            Debug.Log("Gedroppt über: " + eventData.pointerEnter.name);
        }
        else
        {
            Debug.Log("Gedroppt über: null");
        }

        // Raycast blocking is restored before any branch, so a card sent back to the hand can be
        // dragged again.
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;


        // Fetched before branching because both the reset path and the play path need the hand's
        // DeckHandler.
        DeckHandler deckHandler = hand.GetComponent<DeckHandler>();

        // A card is played only when pointerEnter is null, meaning it was released over no UI
        // element that receives pointer events; a release over any such element sends it back.
        if (eventData.pointerEnter != null)
        {
            // Reset visuals if not dropped into a valid target
            ResetCardPosition(deckHandler);
        }
        else
        {
            // If dropped in a valid target or location
            if (isPlayerAtStartPosition)
            {
                // Lays out the remaining hand cards before the effect is chosen; at this point the
                // dragged card is still parented to the root, not to the hand.
                deckHandler.RearrangeCards();
                // pointerDrag is the object that received OnBeginDrag, normally this card.
                GameObject draggableBlock = eventData.pointerDrag;
                if (draggableBlock != null)
                {
                    // Text children are matched by object name: "Name" selects the effect and
                    // "Cost" holds the action-point price.
                    TextMeshProUGUI[] texts = draggableBlock.GetComponentsInChildren<TextMeshProUGUI>();
                    TextMeshProUGUI nameText = null;
                    TextMeshProUGUI costText = null;

                    // Identify the correct TextMeshProUGUI components
                    foreach (TextMeshProUGUI text in texts)
                    {
                        if (text.name.Equals("Name"))
                        {
                            nameText = text;
                        }
                        else if (text.name.Equals("Cost"))
                        {
                            costText = text;
                        }
                    }
                    // If either text is missing, or Cost later fails to parse as an integer, no
                    // branch runs and the card stays where it was dropped under the root.
                    if (nameText != null && costText != null)
                    {
                        string nameOfCard = nameText.text;
                        string apOfCard = costText.text;
                        int value;

                        // Each case follows the same pattern: parse the cost, send the card back
                        // when actionPoints is below it, otherwise apply the effect, subtract the
                        // cost, remove the card from onHandCardsList and drawnCardsList, and
                        // destroy it. Names must match exactly, including case.
                        switch (nameOfCard)
                        {
                            case "ice kick":
                                if (int.TryParse(apOfCard, out value))
                                {
                                    // Equality is affordable: with 2 action points, a cost of 2
                                    // plays and leaves 0.
                                    if (playerCombat.actionPoints < value)
                                    {
                                        // Not enough action points, reset card position
                                        ResetCardPosition(deckHandler);
                                    }
                                    else
                                    {
                                        // Enough action points, apply effect
                                        playerCombat.SelectTarget();
                                        // Base 6 scaled by the stored melee modifier, and a
                                        // missing PlayerPrefs key reads as 0, which gives 0
                                        // damage. For example, modifier 1.5 gives 9, and a crit
                                        // makes it 18. Mathf.RoundToInt sends halves to the even
                                        // integer, so 6 × 1.25 = 7.5 becomes 8.
                                        int dmg = Mathf.RoundToInt(6 * PlayerPrefs.GetFloat("dmgModMelee"));
                                        // Crit system
                                        if (Random.value <= PlayerPrefs.GetFloat("critModMelee"))
                                        {
                                            // Random.value lies in [0, 1] inclusive, so a
                                            // critModMelee of 0.25 crits about a quarter of the
                                            // time; the flag is set on PlayerCombat while dmg is
                                            // doubled here.
                                            playerCombat.nextHitCrit = true;
                                            dmg *= 2;
                                        }
                                        // Besides the melee hit, ice kick grants 1 shield, and it
                                        // updates the lists only after these effect calls.
                                        playerCombat.MoveCharacterToMelee(dmg, "kickOnce");
                                        playerCombat.GetShield(1);
                                        playerCombat.actionPoints -= value;
                                        deckHandler.onHandCardsList.Remove(gameObject);
                                        deckHandler.drawnCardsList.Remove(nameOfCard);
                                        // Destroy takes effect at the end of the frame, so the
                                        // list removals and effect calls around it still run on a
                                        // live object.
                                        Destroy(gameObject);
                                    }
                                }
                                break;
                            case "mace strike":
                                if (int.TryParse(apOfCard, out value))
                                {
                                    if (playerCombat.actionPoints < value)
                                    {
                                        // Not enough action points, reset card position
                                        ResetCardPosition(deckHandler);
                                    }
                                    else
                                    {
                                        // Enough action points, apply effect
                                        deckHandler.onHandCardsList.Remove(gameObject);
                                        deckHandler.drawnCardsList.Remove(nameOfCard);
                                        playerCombat.SelectTarget();
                                        // Base 10 with the melee modifiers: a modifier of 1.2
                                        // gives 12, or 24 on a crit.
                                        int dmg = Mathf.RoundToInt(10 * PlayerPrefs.GetFloat("dmgModMelee"));
                                        // Crit system
                                        if (Random.value <= PlayerPrefs.GetFloat("critModMelee"))
                                        {
                                            playerCombat.nextHitCrit = true;
                                            dmg *= 2;
                                        }
                                        playerCombat.MoveCharacterToMelee(dmg, "strikeOnce");
                                        playerCombat.actionPoints -= value;
                                        // Chill is applied only to the enemy found by the "Enemy"
                                        // tag, and only while chilled is false. chillCount becomes
                                        // 1 and dmgModifierForEnemy drops by 0.33, for example
                                        // from 1.0 to 0.67. Repeated strikes do not stack the
                                        // reduction.
                                        if (combatEnemy != null)
                                        {
                                            if (!combatEnemy.chilled)
                                            {
                                                combatEnemy.chillCount = 1;
                                                combatEnemy.dmgModifierForEnemy -= 0.33f;
                                                combatEnemy.chilled = true;
                                            }
                                        }
                                        Destroy(gameObject);
                                    }
                                }
                                break;

                            case "ice shards":
                                if (int.TryParse(apOfCard, out value))
                                {
                                    if (playerCombat.actionPoints < value)
                                    {
                                        // Reset card position if not enough action points
                                        ResetCardPosition(deckHandler);
                                    }
                                    else
                                    {
                                        deckHandler.onHandCardsList.Remove(gameObject);
                                        deckHandler.drawnCardsList.Remove(nameOfCard);
                                        // Spell cards use dmgModSpell and critModSpell: base 3
                                        // with modifier 2 gives 6, or 12 on a crit.
                                        int dmg = Mathf.RoundToInt(3 * PlayerPrefs.GetFloat("dmgModSpell"));
                                        // Crit system
                                        if (Random.value < PlayerPrefs.GetFloat("critModSpell"))
                                        {
                                            // The roll above uses a strict less-than, unlike the
                                            // melee cards' <=, so a critModSpell of 0 never crits.
                                            playerCombat.nextHitCrit = true;
                                            dmg *= 2;
                                        }
                                        // Apply the ice shards effect
                                        playerCombat.DaggerThrow(dmg);
                                        playerCombat.actionPoints -= value;
                                        Destroy(gameObject);
                                    }
                                }
                                break;


                            case "ice wall":
                                if (int.TryParse(apOfCard, out value))
                                {
                                    if (playerCombat.actionPoints < value)
                                    {
                                        // Reset card position if not enough action points
                                        ResetCardPosition(deckHandler);
                                    }
                                    else
                                    {
                                        deckHandler.onHandCardsList.Remove(gameObject);
                                        deckHandler.drawnCardsList.Remove(nameOfCard);
                                        // Apply the ice wall effect
                                        playerCombat.IceWall();
                                        // Ice wall only calls PlayerCombat.IceWall; no damage or
                                        // target selection happens here.
                                        playerCombat.actionPoints -= value;
                                        Destroy(gameObject);
                                    }
                                }
                                break;


                            case "ice armor":
                                if (int.TryParse(apOfCard, out value))
                                {
                                    if (playerCombat.actionPoints < value)
                                    {
                                        // Reset card position if not enough action points
                                        ResetCardPosition(deckHandler);
                                    }
                                    else
                                    {
                                        deckHandler.onHandCardsList.Remove(gameObject);
                                        deckHandler.drawnCardsList.Remove(nameOfCard);
                                        // Apply the ice armor effect
                                        playerCombat.GetShield(5);
                                        // Ice armor only grants 5 shield.
                                        playerCombat.actionPoints -= value;
                                        Destroy(gameObject);
                                    }
                                }
                                break;


                            case "heartseeker": //dmg is higher if enemy is bleeding
                                if (int.TryParse(apOfCard, out value))
                                {
                                    // This case tests the affordable branch first, the reverse of
                                    // the others, with the same outcome.
                                    if (playerCombat.actionPoints >= value)
                                    {
                                        deckHandler.onHandCardsList.Remove(gameObject);
                                        deckHandler.drawnCardsList.Remove(nameOfCard);
                                        // The base is 15 while the melee enemy bleeds and 10 otherwise.
                                        if (combatEnemy != null && combatEnemy.bleedCount > 0)
                                        {
                                            playerCombat.SelectTarget();
                                            // With modifier 1.0 this gives 15, or 30 on a crit.
                                            int dmg = Mathf.RoundToInt(15 * PlayerPrefs.GetFloat("dmgModMelee"));
                                            if (Random.value <= PlayerPrefs.GetFloat("critModMelee"))
                                            {
                                                playerCombat.nextHitCrit = true;
                                                dmg *= 2;
                                            }
                                            playerCombat.MoveCharacterToMelee(dmg, "heartSeeker");
                                            playerCombat.actionPoints -= value;
                                        }
                                        else
                                        {
                                            playerCombat.SelectTarget();
                                            // Also taken when no melee enemy was found; with
                                            // modifier 1.0 this gives 10.
                                            int dmg = Mathf.RoundToInt(10 * PlayerPrefs.GetFloat("dmgModMelee"));
                                            if (Random.value <= PlayerPrefs.GetFloat("critModMelee"))
                                            {
                                                playerCombat.nextHitCrit = true;
                                                dmg *= 2;
                                            }
                                            playerCombat.MoveCharacterToMelee(dmg, "heartSeeker");
                                            playerCombat.actionPoints -= value;
                                        }
                                        Destroy(gameObject);
                                    }
                                    else
                                    {
                                        ResetCardPosition(deckHandler);
                                    }
                                }
                                break;

                            case "chop chop":
                                if (int.TryParse(apOfCard, out value))
                                {
                                    if (playerCombat.actionPoints < value)
                                    {
                                        ResetCardPosition(deckHandler);
                                    }
                                    else
                                    {
                                        deckHandler.onHandCardsList.Remove(gameObject);
                                        deckHandler.drawnCardsList.Remove(nameOfCard);
                                        playerCombat.SelectTarget();
                                        // Chop chop deals a fixed 12 damage, with no modifier and
                                        // no crit roll.
                                        playerCombat.MoveCharacterToMelee(12, "axeSlash");
                                        playerCombat.actionPoints -= value;
                                        Destroy(gameObject);
                                    }
                                }
                                break;

                            default:
                                // An unknown card name goes back to the hand, so each new card
                                // needs its own case here.
                                ResetCardPosition(deckHandler);
                                break;
                        }
                    }
                }
            }
            else
            {
                // Reset visuals if the player is not at the start position
                ResetCardPosition(deckHandler);
            }
        }
    }

    /// <summary>
    /// Returns the card under the hand at the position taken in Awake and the scale taken at drag
    /// start, then lets DeckHandler lay the hand out again.
    /// </summary>
    private void ResetCardPosition(DeckHandler deckHandler)
    {
        transform.SetParent(hand.transform);
        transform.localPosition = initialPosition;
        transform.localScale = initialScale;
        deckHandler.RearrangeCards();
    }

}
