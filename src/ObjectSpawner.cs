/*
 * SpawnAndGrowObject creates the prefab at spawnPosition at startScale, and Update then scales it
 * evenly toward targetScale over growTime seconds. Only the last spawned object is tracked;
 * spawning again restarts the timer and leaves earlier objects at their current size.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    public GameObject objectToSpawn;
    public Vector3 spawnPosition;
    public float startScale = 0.1f;
    public float targetScale = 1f;
    public float growTime = 1f;

    private GameObject spawnedObject;
    private float elapsedTime = 0f;

    // Start is called before the first frame update
    void Start()
    {

    }

    void Update()
    {
        if (spawnedObject != null && elapsedTime < growTime)
        {
            // With the defaults 0.1, 1 and 1 second, an elapsed time of 0.5 gives a scale of 0.55.
            float currentScale = Mathf.Lerp(startScale, targetScale, elapsedTime / growTime);
            spawnedObject.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
            // Advanced after scaling, so the first frame after a spawn still shows startScale.
            elapsedTime += Time.deltaTime;
        }
    }

    public void SpawnAndGrowObject()
    {
        // Each spawn grows from the start.
        elapsedTime = 0f;
        spawnedObject = Instantiate(objectToSpawn, spawnPosition, Quaternion.identity);
        spawnedObject.transform.localScale = new Vector3(startScale, startScale, startScale);
    }
    
}
