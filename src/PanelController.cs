/*
 * Shows and hides a panel with a toggle flag, and removes the panel's children once it is hidden.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class PanelController : MonoBehaviour
{
	public GameObject panel;
	private bool isPanelOpen = false;

	public void TogglePanel()
	{
		// The flag starts false and does not read the panel's real active state, so the first call
		// activates the panel.
		isPanelOpen = !isPanelOpen;
		panel.SetActive(isPanelOpen);
	}


    public void DestoryChildren()
    {
        // if there is already a card created destroy
        if (!panel.activeSelf)
        {
            int childCount = panel.transform.childCount;
            for (int i = childCount - 1; i >= 0; i--)
            {
                GameObject child = panel.transform.GetChild(i).gameObject;
                Destroy(child);
            }
        }
    }
}
