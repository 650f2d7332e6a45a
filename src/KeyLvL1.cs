/*
 * Picking up the key sets the PlayerPrefs "Key" entry that ExitDoorLvL1 checks, then updates the
 * PlayerStats key display.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyLvL1 : MonoBehaviour
{
    public Image keyImage;
     private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the player picks the key up.
        if (collision.CompareTag("Player"))
        {
            PlayerPrefs.SetInt("Key", 1);
            Debug.Log("Key was picked up");
            // Destruction is deferred to the end of the frame, so the calls below still run.
            Destroy(this.gameObject);
            PlayerStats playerStats = GameObject.FindObjectOfType<PlayerStats>();
            playerStats.ShowKey();
            playerStats.HideText();
        }
    }
}
