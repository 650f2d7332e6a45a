/*
 * On each left click, casts a 2D ray at the world point under the cursor and, when it hits an
 * object tagged breakable, calls replaceWithBroken on that object's breakIt.
 */
using UnityEngine;

public class BreakableStuff : MonoBehaviour
{
    private Camera mainCamera;

    void Start()
    {
        mainCamera = Camera.main;
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousePosition2D = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction returns the collider that contains the point.
            RaycastHit2D hit = Physics2D.Raycast(mousePosition2D, Vector2.zero, 10f);

            if (hit.collider != null)
            {
                GameObject hitObject = hit.collider.gameObject;
                if (hitObject.CompareTag("breakable"))
                {
                    Debug.Log("Das getroffene Objekt ist: " + hitObject.name);
                    breakIt breakItScript = hitObject.GetComponent<breakIt>();
                    breakItScript.replaceWithBroken();
                }
            }
        }
    }





}
