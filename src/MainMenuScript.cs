using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class MainMenuScript : MonoBehaviour
{
    int astralEnergy;
    public TMP_Text aeText;
    // Start is called before the first frame update
    void Start()
    {
        Screen.orientation = ScreenOrientation.Portrait;
    }

    // Update is called once per frame
    void Update()
    {
        // Read every frame so changes elsewhere show at once.
        astralEnergy = PlayerPrefs.GetInt("AstralEnergy");
        aeText.text = astralEnergy.ToString();
    }
}
