/*
 * Places up to `count` random prefabs on distinct floor cells. It collects the tiled cells not yet
 * used and removes each chosen cell, so no two spawns share a cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Fills the level with random prefabs on free floor cells; CameraFollow restarts it after a
/// battle.
/// </summary>
public class DungeonPlacement : MonoBehaviour
{
    public Tilemap floorTilemap;
    public GameObject[] prefabs;
    public int count = 10;
    /// <summary>
    /// This persists across `StartSpawning` calls, so a restart never reuses a cell filled by an
    /// earlier round.
    /// </summary>
    private HashSet<Vector3Int> usedCells = new HashSet<Vector3Int>();

    void Start()
    {
        StartSpawning();
    }

    public void StartSpawning()
    {
        List<Vector3Int> freeCells = new List<Vector3Int>();
        foreach (var position in floorTilemap.cellBounds.allPositionsWithin)
        {
            if (floorTilemap.HasTile(position) && !usedCells.Contains(position))
            {
                freeCells.Add(position);
            }
        }

        // The loop stops early when the free cells run out. For example, 2 free cells and `count`
        // 3 give 2 spawns.
        for (int i = 0; i < count && freeCells.Count > 0; i++)
        {
            int index = Random.Range(0, freeCells.Count);
            Vector3Int cell = freeCells[index];
            freeCells.RemoveAt(index);
            usedCells.Add(cell);
            // `prefabs` must not be empty; `Random.Range(0, 0)` gives 0, which is out of range.
            GameObject prefab = prefabs[Random.Range(0, prefabs.Length)];
            // Cell coordinates are used directly as the world position: cell (4, -2) spawns at (4,
            // -2, 0).
            Instantiate(prefab, new Vector3(cell.x, cell.y, 0), Quaternion.identity);
        }
    }
}
