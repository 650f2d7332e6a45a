/*
 * Lets the player leave the level only once a "Key" entry exists in PlayerPrefs. Touching the door
 * without it spawns a "You have no Key" floating text for three seconds; with it, PlayerStats is
 * saved and the confirmation panel is shown. ConfirmLevelExit loads build index 4 and
 * CancelLevelExit hides the panel again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ExitDoorLvL1 : MonoBehaviour
{
	public GameObject floatingTextPrefab;
	GameObject confirmPanel;
	void Start()
    {
        // GameObject.Find skips inactive objects, so MessageToPlayer2 must be active when Start
        // runs; it is hidden right after.
        confirmPanel = GameObject.Find("MessageToPlayer2");
        confirmPanel.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // HasKey tests only that the entry exists, so any stored value, even 0, counts as
            // holding the key.
            if(!PlayerPrefs.HasKey("Key"))
            {
                GameObject floatingText = Instantiate(floatingTextPrefab, transform.position, Quaternion.identity);
                TMP_Text tmpText = floatingText.GetComponent<TMP_Text>();
                if (tmpText != null)
                {
                    tmpText.SetText("You have no Key");
                    Destroy(floatingText, 3f);
                }
            }
            else
            {
                PlayerStats playerStats = GameObject.FindObjectOfType<PlayerStats>();
                playerStats.Save();
                confirmPanel.SetActive(true);
            }
        }
    }

    public void ConfirmLevelExit()
    {
        SceneManager.LoadScene(4);
    }

    public void CancelLevelExit()
    {
        confirmPanel = GameObject.Find("MessageToPlayer2");
        confirmPanel.SetActive(false);
    }

}
