/*
 * Menu handlers that load scenes by build index: GoToCardShop loads 5 and GoToSkillTree loads 7.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuButtons : MonoBehaviour
{
    public void GoToCardShop()
    {
        SceneManager.LoadScene(5);
    }
    
    public void GoToSkillTree()
    {
        SceneManager.LoadScene(7);
    }
}
