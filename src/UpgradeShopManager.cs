/*
 * Displays the saved astral energy total by rereading it every frame and writing it into a text
 * label.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UpgradeShopManager : MonoBehaviour
{
    private int astralEnergy;
    public TMP_Text astralEnergyText;


    public List<Upgrades> upgradeItems = new List<Upgrades>();


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // An unset key reads as 0.
        astralEnergy = PlayerPrefs.GetInt("AstralEnergy");
        astralEnergyText.text = "Astral Energy: " + astralEnergy;
    }


}
