/*
 * Gives the player a random amount of gold on contact and shows the amount as floating text for
 * two seconds.
 */
using UnityEngine;
using TMPro;

public class GoldPickupSmall : MonoBehaviour
{
    public int minAmount = 5;
    public int maxAmount = 15;
    public GameObject floatingTextPrefab;

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Random.Range with ints excludes its upper bound, so the +1 makes maxAmount reachable:
        // with 5 and 15 the result is 5 to 15.
        int goldAmount = Random.Range(minAmount, maxAmount + 1);
        if (collision.CompareTag("Player"))
        {
            PlayerStats playerStats = FindObjectOfType<PlayerStats>();
            if (playerStats != null)
            {
                playerStats.AddGold(goldAmount);
                // Destroy takes effect at the end of the frame, so the floating text below still
                // spawns at this object's position.
                Destroy(this.gameObject);
            }
                      
            GameObject floatingText = Instantiate(floatingTextPrefab, transform.position, Quaternion.identity);
            TMP_Text tmpText = floatingText.GetComponent<TMP_Text>();
            if (tmpText != null)
            {
                Debug.Log("+" + goldAmount);
                tmpText.SetText("+" + goldAmount);
                Destroy(floatingText, 2f);
            }
        }
    }

}
