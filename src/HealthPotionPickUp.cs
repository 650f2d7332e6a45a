/*
 * Heals the player by 20 HP stored in PlayerPrefs, capped at maxHP, then sets the PlayerHPBar
 * slider to the new value and shows a green "+20" for two seconds.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HealthPotionPickUp : MonoBehaviour
{
    public GameObject floatingTextPrefab;
    private Slider slider;
    void OnTriggerEnter2D(Collider2D collision)
    {
        int healValue = 20;
        if (collision.CompareTag("Player"))
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so these reads need LaunchGame to
            // have written maxHP and HP first.
            int maxHP = PlayerPrefs.GetInt("maxHP");
            int playerHP = PlayerPrefs.GetInt("HP");
            int playerHPAfterPickUp = playerHP + healValue;
            // With HP 110 and maxHP 120, 110 + 20 = 130 is capped to 120; the floating text still
            // shows +20.
            if (playerHPAfterPickUp > maxHP) { playerHPAfterPickUp = maxHP; }
            PlayerPrefs.SetInt("HP", playerHPAfterPickUp);
            GameObject HPBar = GameObject.Find("PlayerHPBar");
            slider = HPBar.GetComponent<Slider>();
            slider.value = playerHPAfterPickUp;
            // Destruction is deferred to the end of the frame, so the text spawn below still uses
            // this transform.
            Destroy(this.gameObject);

            GameObject floatingText = Instantiate(floatingTextPrefab, transform.position, Quaternion.identity);
            TMP_Text tmpText = floatingText.GetComponent<TMP_Text>();
            if (tmpText != null)
            {
                Debug.Log("+" + healValue);
                tmpText.SetText("+" + healValue);
                tmpText.color = Color.green;
                Destroy(floatingText, 2f);
            }
        }
    }

}
