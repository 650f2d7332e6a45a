/*
 * Keeps the dungeon camera on its target and hands control back to the dungeon after a battle.
 * While the battle scene (build index 3) is loaded, LateUpdate pins the camera at the origin. When
 * that scene unloads, OnSceneUnloaded shows the main canvas, restores portrait mode and restarts
 * DungeonPlacement spawning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Canvas mainCanvas;
    private DungeonPlacement dungeonPlacement;

    void Start()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        // Unsubscribed in OnDestroy, so a camera of an earlier level no longer handles the event.
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        GameObject dungeonCanvasUI = GameObject.FindWithTag("dungeonCanvasUI");
        dungeonCanvasUI.SetActive(true);
    }

    // Update is called once per frame
    void LateUpdate()
    {

        // Checked every frame, so the camera stays at the origin for the whole battle.
        if (SceneManager.GetSceneByBuildIndex(3).isLoaded)
        {
            transform.position = new Vector3(0, 0, -10);
        }
        else
        {
            if (target != null)
            {
                // z stays at -10 so the camera remains in front of the 2D scene.
                Vector3 newPosition = new Vector3(target.position.x, target.position.y, -10);
                transform.position = newPosition;
            }
        }
    }

    private void OnSceneUnloaded(Scene unloadedScene)
    {
        if (unloadedScene.buildIndex == 3)
        {
            mainCanvas.gameObject.SetActive(true);
            Screen.orientation = ScreenOrientation.Portrait;
            GameObject dungeonHandler = GameObject.Find("RoomFirstDungeonGenerator");
            dungeonPlacement = dungeonHandler.GetComponent<DungeonPlacement>();
            dungeonPlacement.StartSpawning();
        }
    }

    void OnDestroy()
    {
        SceneManager.sceneUnloaded -= OnSceneUnloaded;
    }

}
