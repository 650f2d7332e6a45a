using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Data;
using System;

/// <summary>
/// One of three face-down cards is picked once; the pick flips the card, draws a random front
/// sprite and applies its effect, then swaps the nearest sarcophagus for its replacement.
/// </summary>
public class Sarcophagus : MonoBehaviour
{

    // Referenzen auf Sprites der möglichen Kartenbilder
    public Sprite[] frontImages;
    // UI-Elemente zum Drehen der Karte umd Bild zu ändern
    public Button cardAsButton1;
    public Button cardAsButton2;
    public Button cardAsButton3;
    public bool hasPicked = false;

    // wenn Karte angeklickt wird soll Rotation der Karte eingeleitet werden und das Sarko UI verschwinden
    public void OnCard1Click()
    {
        // hasPicked blocks the other two cards once any card was picked, so only one effect is
        // applied each time the panel is shown.
        if (!hasPicked)
        {
            // drehe die Karte
            float targetRotationY = 180f;
            // hole dir die original Roation der Karte als Quaternion
            RectTransform cardTransform = cardAsButton1.GetComponent<RectTransform>();
            if (cardTransform != null)
            {
                Quaternion startRotation = cardTransform.rotation;
                Quaternion endRotation = Quaternion.Euler(0f, targetRotationY, 0f);
                float rotationDuration = 1f;
                float imageChangePercent = 0.5f;

                StartCoroutine(RotateCardAnimation(cardTransform, startRotation, endRotation, rotationDuration, imageChangePercent));
            }
            // The Button component is removed at once so the flipping card can't be clicked again
            // while the coroutine runs.
            Destroy(cardAsButton1.GetComponent<Button>());
            replaceSarcophag();
            hasPicked = true;
        }

    }
    // wenn Karte angeklickt wird soll Rotation der Karte eingeleitet werden und das Sarko UI verschwinden
    public void OnCard2Click()
    {
        if (!hasPicked)
        {
            // drehe die Karte
            float targetRotationY = 180f;
            // hole dir die original Roation der Karte als Quaternion
            RectTransform cardTransform = cardAsButton2.GetComponent<RectTransform>();
            if (cardTransform != null)
            {
                Quaternion startRotation = cardTransform.rotation;
                Quaternion endRotation = Quaternion.Euler(0f, targetRotationY, 0f);
                float rotationDuration = 1f;
                float imageChangePercent = 0.5f;

                StartCoroutine(RotateCardAnimation(cardTransform, startRotation, endRotation, rotationDuration, imageChangePercent));
            }
            Destroy(cardAsButton2.GetComponent<Button>());
            replaceSarcophag();
            hasPicked = true;
        }

    }
    // wenn Karte angeklickt wird soll Rotation der Karte eingeleitet werden und das Sarko UI verschwinden
    public void OnCard3Click()
    {
        if (!hasPicked)
        {
            // drehe die Karte
            float targetRotationY = 180f;
            // hole dir die original Roation der Karte als Quaternion
            RectTransform cardTransform = cardAsButton3.GetComponent<RectTransform>();
            if (cardTransform != null)
            {
                Quaternion startRotation = cardTransform.rotation;
                Quaternion endRotation = Quaternion.Euler(0f, targetRotationY, 0f);
                float rotationDuration = 1f;
                float imageChangePercent = 0.5f;
                StartCoroutine(RotateCardAnimation(cardTransform, startRotation, endRotation, rotationDuration, imageChangePercent));
            }
            Destroy(cardAsButton3.GetComponent<Button>());
            replaceSarcophag();
            hasPicked = true;

        }

    }

    /// <summary>
    /// Picks the "Sarco"-tagged object closest to the player, who stands at the one touched; with
    /// no tagged object nothing is replaced.
    /// </summary>
    private void replaceSarcophag()
    {
        // finde Object mit dem SarcophagusTrigger Script und dem Tag
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("Sarco");
        float closestDistance = Mathf.Infinity;
        GameObject closestObject = null;
        Vector3 playerPosition = GameObject.FindGameObjectWithTag("Player").transform.position;
        // finde das nächstgelegene Sarko
        foreach (GameObject obj in objectsWithTag)
        {
            float distance = Vector3.Distance(playerPosition, obj.transform.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestObject = obj;
            }
        }

        // falls vorhanden trigger die replace Methode im Sarco Script
        if (closestObject != null)
        {
            SarcophagusTrigger sarcophagusTrigger = closestObject.GetComponent<SarcophagusTrigger>();

            // Assumes the closest tagged object carries a SarcophagusTrigger component.
            sarcophagusTrigger.replaceObject();
        }

    }
    // coroutine Animation soll dafür sorgen, dass man als Spieler sieht wie sich die Karte dreht, das Sprite löde ich aus der frontImages Liste
    private IEnumerator RotateCardAnimation(RectTransform cardTransform, Quaternion startRotation, Quaternion endRotation, float duration, float imageChangePercentage)
    {
        float elapsedTime = 0f;
        bool imageChanged = false;
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            // t runs from 0 to 1 over the duration; at duration 1 and imageChangePercent 0.5, the
            // sprite swaps after about half a second, when the card stands edge-on.
            float t = Mathf.Clamp01(elapsedTime / duration);
            if (!imageChanged && t >= imageChangePercentage)
            {
                // Range with int bounds excludes the upper bound, so the index is always valid
                // while frontImages is not empty; an empty array makes the lookup below throw.
                int randomIndex = UnityEngine.Random.Range(0, frontImages.Length);
                // wechsle das Image also das Frontimage der Karte und speicher Image in temp Variable
                Image cardImage = cardTransform.GetComponent<Image>();
                cardImage.sprite = frontImages[randomIndex];
                // ändere die x Achse des prefabs von 1 auf -1 sodass das Mirroring am Scaling korrigiert
                cardImage.rectTransform.localScale = new Vector3(-cardImage.rectTransform.localScale.x, cardImage.rectTransform.localScale.y, cardImage.rectTransform.localScale.z);
                // entferne das ausgewählte Bild aus Liste
                frontImages = frontImages.Where((arg, index) => index != randomIndex).ToArray();
                imageChanged = true;
                // sorge dafür, dass Funktion was wann aktiviert wird (Kontext durch hier benötigter Informationen)
                TriggerFunctionBasedOnSprite(cardImage.sprite);
            }
            Debug.Log(elapsedTime);
            // bewege die Karte im Zeitverlauf  von einem zum anderen Winkel
            cardTransform.localRotation = Quaternion.Lerp(startRotation, endRotation, t);
            yield return null;
        }
    }

    // werden funktionen aktiviert je nachdem, welches Image (welche Art von Funktion) bzw. Objekt das ist
    private void TriggerFunctionBasedOnSprite(Sprite sprite)
    {
        // Effects hang on the sprite asset names, so renaming a sprite silently drops its effect.
        if (sprite.name == "SarcoCardTemplate3_bad")
        {
            GameObject playerStatsObject = GameObject.Find("PlayerStats");
            PlayerStats playerStats = playerStatsObject.GetComponent<PlayerStats>();
            playerStats.GetDamage(20);
        }
        else if (sprite.name == "SarcoCardTemplate3_good")
        {
            // A missing key reads as 0, so the first good card yields 15 energy.
            int astralEnergyAmount = PlayerPrefs.GetInt("AstralEnergy");
            astralEnergyAmount += 15;
            PlayerPrefs.SetInt("AstralEnergy", astralEnergyAmount);
            PlayerPrefs.Save();

        }
    }
}
