using UnityEngine; // Unity spezifische Namespaces und Funktionen; muss immer im Code enthalten sein!!

// Beginn der Programmlogik
public class SarcophagusTrigger : MonoBehaviour
{
    public GameObject panelPrefab;
    public static GameObject panelObj;
    public Canvas canvas;
    /// <summary>
    /// Shared by all sarcophagi so only one panel is ever instantiated; later triggers just show it
    /// again.
    /// </summary>
    private static bool panelSpawned; // static-modifier ist zwingend notwendig, da ansonsten die Variable mit jeder Instanz der Klasse neu initializiert wird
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

            if (!panelSpawned)
            {
                // Instantiate the panel as a child of the canvas

                panelObj = Instantiate(panelPrefab, canvas.transform);

                // Set the position of the panel in the scene
                panelObj.transform.localPosition = Vector3.zero; // Change this to your desired position
                // setze flag auf true, wenn Sarkowindow gespawnt ist
                panelSpawned = true;
                // im Fall true oder false soll panel eingeblendet werden
            }
            else
            {

                // Relies on panelObj still existing; static fields survive scene loads while the
                // object does not.
                panelObj.SetActive(true);
            }
        }
    }

    public void replaceObject()
    {

        // replaceObject soll gerufen werden nachdem in Sarkopharg Script Bild gewählt wurde, soll Kinder erstellen, die in Struktur (Script mit Methode Achten) eingepasst werden müssen
        GameObject originalObject = gameObject;
        // The replacement takes the original's position, rotation, parent and scale, then the
        // original is destroyed.
        GameObject newObject = Instantiate(replacementPrefab, originalObject.transform.position, originalObject.transform.rotation);

        // Set the parent of the original object if it has one
        newObject.transform.SetParent(originalObject.transform.parent);

        // Optionally, set the same scale as the original object
        newObject.transform.localScale = originalObject.transform.localScale;

        // Destroy the original object
        Destroy(originalObject);

    }
}
