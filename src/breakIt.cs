/*
 * Swaps a breakable object for its broken version and may drop loot at its position.
 */
using UnityEngine;

public class breakIt : MonoBehaviour
{
    public GameObject brokenPreFab;
    public GameObject healthPotionPrefab;
    public GameObject goldPrefab;
    public GameObject decoObject;
    private Vector3 newScale;
    public void replaceWithBroken()
    {
        GameObject brokenObjects = Instantiate(brokenPreFab, transform.position, transform.rotation);
        brokenObjects.transform.SetParent(transform.parent);
        brokenObjects.transform.localScale = transform.localScale;
        // Destroy is deferred to the end of the frame, so SpawnLoot can still read this object's
        // position.
        Destroy(gameObject);


        SpawnLoot();

    }

    void SpawnLoot()
    {
        newScale = new Vector3(0.5f, 0.5f, 0f);
        // Random.value covers 0 to 1 inclusive; the chained thresholds give a potion 5%, gold 25%,
        // a deco object 30%, and nothing for the remaining 40%.
        float itemDrop = Random.value; // Generiert einen Zufallswert zwischen 0.0 und 1.0

        if (itemDrop <= 0.05f)
        {
            GameObject healthPotion = Instantiate(healthPotionPrefab, this.transform.position, Quaternion.identity);
            healthPotion.transform.localScale = newScale;
        }
        else if (itemDrop <= 0.3f)
        {
            GameObject gold = Instantiate(goldPrefab, this.transform.position, Quaternion.identity);
            gold.transform.localScale = newScale;
        }
        else if (itemDrop <= 0.6f)
        {
            GameObject deco = Instantiate(decoObject, this.transform.position, Quaternion.identity);
            deco.transform.localScale = newScale;
        }
    }
}
