/*
 * KeepItem enlarges parentObject by 20% and strips the Button component from every active object
 * named "Keep".
 */
using UnityEngine;
using UnityEngine.UI;

public class KeepLoot : MonoBehaviour
{
    private Button card1Keep;
    private Button card2Keep;
    private Button card3Keep;
    public GameObject parentObject;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void KeepItem()
    {
        parentObject.transform.localScale *= 1.2f;
        DeleteKeepButtons();
    }

    public void DeleteKeepButtons()
    {
        Button[] buttons = GameObject.FindObjectsOfType<Button>();
        foreach (var b in buttons)
        {
            // Destroy(b) removes only the Button component, so the object stays visible but no
            // longer takes clicks.
            if (b.name == "Keep")
                Destroy(b);
        }
    }
    
}
