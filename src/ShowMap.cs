using UnityEngine;
using UnityEngine.UI;


public class ShowMap : MonoBehaviour
{
    public GameObject panel; // Referenz auf das Panel-Objekt
    private bool hasBeenClicked = false;


    private void Start()
    {
        // mache Map unsichtbar bei Start
        panel.SetActive(false);
        // Setze den Wert der Referenz des Buttons auf die Komponente Button im GameObejekt auf dem dieses Skript getaggt ist
        Button button = GetComponent<Button>();
        // Weise der onClick() Funktion der EventUnity-Componente des Buttons die Methode OnClick hinzu  
        button.onClick.AddListener(OnClick);

    }
    public void OnClick(){
        panel.SetActive(true);
        // Pauses the game while the map shows; CloseMap resumes it.
        Time.timeScale = 0;

        // The map is built only on the first click; later clicks just show the panel again.
        if(!hasBeenClicked){
            // setze Flag auf true so,s einmal aufzubauen
            hasBeenClicked = true;
            // hole unterliegendes Objekt für Bau und Anzeige der Map und setze Karte auf aufzudecken und setze Map
            GameObject mapObject = GameObject.Find("DungeonMapUI");
            DungeonMapUI map = mapObject.GetComponent<DungeonMapUI>();
            // erstelle Karte
            map.CreateDungeonMap();
        }
         
    }

    // close button of the map panel
    public void CloseMap(){
        panel.SetActive(false);
        Time.timeScale = 1;
    }
}
