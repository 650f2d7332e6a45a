using UnityEngine; // Unity spezifische Namespaces und Funktionen; muss immer im Code enthalten sein!!

// Beginn der Programmlogik
public class SarcophagusTrigger : MonoBehaviour
{
    public GameObject panelPrefab;
    /// <summary>
    /// Shared by all sarcophagi so one panel is instantiated while it exists; later triggers show
    /// it again for a new pick. A scene load destroys it, and the next trigger makes a new one.
    /// </summary>
    public static GameObject panelObj;
    public Canvas canvas;
    public GameObject replacementPrefab;

    // Start ist eine zwingend nötige Funktion von Unity (siehe auch Execution Order of Event Functions auf https://docs.unity3d.com/ScriptReference/MonoBehaviour.html)
    void Start()
    {
        canvas = FindObjectOfType<Canvas>();
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The canvas is looked up again here because Start may not have run or the canvas may have
        // changed.
        canvas = FindObjectOfType<Canvas>();
        if (collision.CompareTag("Player"))
        {

            if (panelObj == null)
            {
                // Instantiate the panel as a child of the canvas

                panelObj = Instantiate(panelPrefab, canvas.transform);

                // Set the position of the panel in the scene
                panelObj.transform.localPosition = Vector3.zero; // Change this to your desired position
                // im Fall true oder false soll panel eingeblendet werden
            }
            else
            {
                panelObj.SetActive(true);
                // Shown again, the panel lets one of the cards still face down be picked.
                panelObj.GetComponent<Sarcophagus>().hasPicked = false;
            }
        }
    }

    public void replaceObject()
    {

        // replaceObject soll gerufen werden nachdem in Sarkopharg Script Bild gewählt wurde, soll Kinder erstellen, die in Struktur (Script mit Methode Achten) eingepasst werden müssen
        // The replacement takes the original's position, rotation, parent and scale, then the
        // original is destroyed.
        GameObject newObject = Instantiate(replacementPrefab, transform.position, transform.rotation);

        // Set the parent of the original object if it has one
        newObject.transform.SetParent(transform.parent);

        // Optionally, set the same scale as the original object
        newObject.transform.localScale = transform.localScale;

        // Destroy the original object
        Destroy(gameObject);

    }
}
