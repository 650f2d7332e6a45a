/*
 * Starts a new run when the button is clicked. It hides the selection canvas and writes the
 * default stats both as base values and as current values, with HP set to maxHP. It clears the key
 * and gold, sets the combat modifiers, saves PlayerPrefs and loads build index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LaunchGame : MonoBehaviour
{
    public Button yourButton;
    public Color loadToColor = Color.white;
    public string scene;
    //Base stats
    int maxHP = 120;
    int toughness = 12;
    int stamina = 12;
    int strength = 10;
    int dex = 10;
    int wisdom = 10;
    // Start is called before the first frame update
    void Start()
    {
        Button btn = yourButton.GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
    }

    public void TaskOnClick()
    {   //grab the selection canvas
        // FindWithTag finds only active objects, so the tagged canvas must be active when the
        // button is clicked.
        GameObject selectionCanvas = GameObject.FindWithTag("selectionCanvas");
        selectionCanvas.gameObject.SetActive(false);

        //change PlayerPrefs for StatSheet
        PlayerPrefs.SetInt("baseHP", maxHP);
        // Each base key gets the same default as its current key, so a fresh run starts with
        // current stats equal to base stats.
        PlayerPrefs.SetInt("baseStrength", strength);
        PlayerPrefs.SetInt("baseDex", dex);
        PlayerPrefs.SetInt("baseStamina", stamina);
        PlayerPrefs.SetInt("baseWisdom", wisdom);
        PlayerPrefs.SetInt("baseToughness", toughness);
        PlayerPrefs.SetInt("maxHP", maxHP);
        PlayerPrefs.SetInt("HP", maxHP);
        PlayerPrefs.SetInt("strength", strength);
        PlayerPrefs.SetInt("dex", dex);
        PlayerPrefs.SetInt("stamina", stamina);
        PlayerPrefs.SetInt("wisdom", wisdom);
        PlayerPrefs.SetInt("toughness", toughness);
        PlayerPrefs.SetInt("shield", 0);
        // Deleting Key makes ExitDoorLvL1 refuse the exit until a new key is picked up.
        PlayerPrefs.DeleteKey("Key");
        PlayerPrefs.DeleteKey("Gold");
        // for combat:
        PlayerPrefs.SetFloat("dmgMod", 1);
        PlayerPrefs.SetFloat("critMod", .05f);
        PlayerPrefs.SetFloat("critModSpellBase", .05f);
        // Writes the prefs to disk before the scene changes.
        PlayerPrefs.Save();
        Initiate.Fade(scene, loadToColor, 1f);
        // load the scene
        SceneManager.LoadScene(2);
    }
}
