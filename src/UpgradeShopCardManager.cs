using System.Collections.Generic;
using UnityEngine;

public class UpgradeShopCardManager : MonoBehaviour
{

    /// <summary>
    /// The shop's Card entries, assigned in the Inspector.
    /// </summary>
    public List<Card> upgradeCards = new List<Card>();


    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
