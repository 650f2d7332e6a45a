using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// An enemy in the dungeon: the player walking into it loads the battle (build index 3) on top of
/// the level. Each enemy is fought once.
/// </summary>
public class BattleTrigger : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // CameraFollow shows its canvas again when the battle unloads.
            FindObjectOfType<CameraFollow>().mainCanvas.gameObject.SetActive(false);
            SceneManager.LoadScene(3, LoadSceneMode.Additive);
            Destroy(gameObject);
        }
    }
}
