/*
 * When the player enters the trigger, fires the alchemyFlyIn animation on the panel and has the
 * AlchemyStation load its inventory.
 */
using UnityEngine;

public class openAlchemyCollider : MonoBehaviour
{
    public GameObject alchemyPanel;
    AlchemyStation alchemyStation;
    private void Awake()
    {
        // Found by name in Awake, so an active object named AlchemyStation must exist when this
        // loads.
        alchemyStation = GameObject.Find("AlchemyStation").GetComponent<AlchemyStation>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Animator alchemyPanelAnimator = alchemyPanel.GetComponent<Animator>();
            alchemyPanelAnimator.SetTrigger("alchemyFlyIn");
            alchemyStation.LoadMyInventory();
        }
    }

}
