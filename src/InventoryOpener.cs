using UnityEngine;
using UnityEngine.UI;

public class InventoryOpener : MonoBehaviour
{
    public GameObject panel;
    private LoadInventory loadInventory;
    void Start()
    {
        panel.SetActive(false);
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
        // Cached here because the panel is disabled above and would not be found later by name.
        loadInventory = panel.GetComponent<LoadInventory>();
    }

    /// <summary>
    /// Pauses the game while the inventory is open; the panel's close button
    /// (LoadInventory.SaveItemsAtClose) restores timeScale.
    /// </summary>
    public void OnClick()
    {
        panel.SetActive(true);
        Time.timeScale = 0;
        loadInventory.LoadMyInventory();
    }
    
}
