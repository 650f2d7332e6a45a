/*
 * Switches the screen to landscape-left when the battle scene starts.
 */
using UnityEngine;

public class BattlegroundOrientation : MonoBehaviour
{
    void Start()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }
}
