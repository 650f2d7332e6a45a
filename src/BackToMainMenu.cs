using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Forces portrait when the scene starts and returns to build index 0.
/// </summary>
public class BackToMainMenu : MonoBehaviour
{
    void Start()
    {
        Screen.orientation = ScreenOrientation.Portrait;
    }
    public void BackToMainM()
    {
        SceneManager.LoadScene(0); // Angenommen, der Main Menu hat den Index 0
    }
}
