/*
 * Keeps the shop panel hidden until an object tagged Player enters this trigger, then shows it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class openShopCollider : MonoBehaviour
{
    public GameObject shopPanel;
    private void Awake()
    {   
        shopPanel.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            shopPanel.SetActive(true);
        }
    }
}
