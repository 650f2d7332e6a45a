using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class ShopManager : MonoBehaviour
{
    // Variable die die Art der "ShopItem"-Scriptable Objects spezifiert und anhand von ihr im Inspektor Objekte erstellt werden, die mit Informationen befüllt werden können
    public List<ShopItem> card = new List<ShopItem>();
    // gold meldung -------------------------------
    private int gold;
    public TMP_Text goldText;




    // Start is called before the first frame update
    void Start()
    {


    }

    /// <summary>
    /// Gold is reread from PlayerPrefs every frame, so changes made elsewhere show at once.
    /// </summary>
    void Update()
    {

        // Gold
        gold = PlayerPrefs.GetInt("Gold");
        goldText.text = "your gold: " + gold.ToString();
    }

    // leave button kommt nur im Loot Screen vor
    public void LeaveToNextLevel()
    {
        Debug.Log("go to next level");
        // The next level's exit door needs that level's key.
        PlayerPrefs.DeleteKey("Key");
        SceneManager.LoadScene(2);




    }

}
