/*
 * Builds the map panel once as a grid of UI cells. It instantiates one coloured cell under this
 * object for each tiled cell of the floor map, then of the wall map, scaled by `cellSize`.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Builds the map panel once: one coloured cell image per tiled cell of the floor and wall maps.
/// </summary>
public class DungeonMapUI : MonoBehaviour
{
    public Tilemap floorTilemap;
    public Tilemap wallTilemap;
    public GameObject cellPrefab;
    public float cellSize = 10f;
    public Color floorColor = Color.white;
    public Color wallColor = Color.gray;
    private bool mapCreated = false;

    public void CreateDungeonMap()
    {
        // Later calls do nothing, so opening the panel again adds no duplicate cells.
        if (mapCreated)
        {
            return;
        }
        mapCreated = true;
        AddCells(floorTilemap, floorColor);
        AddCells(wallTilemap, wallColor);
    }

    private void AddCells(Tilemap tilemap, Color color)
    {
        foreach (var position in tilemap.cellBounds.allPositionsWithin)
        {
            if (tilemap.HasTile(position))
            {
                GameObject cell = Instantiate(cellPrefab, transform);
                // Cell (3, -2) with `cellSize` 10 lands at anchored position (30, -20). A prefab
                // without a `RectTransform` or an `Image` would throw here.
                cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x * cellSize, position.y * cellSize);
                cell.GetComponent<Image>().color = color;
            }
        }
    }
}
