/*
 * Paints generated cells onto two tilemaps. Floor positions get the single floor tile. Each wall
 * position gets the first tile whose `WallTypesHelper` set contains its neighbour pattern, read as
 * a binary number. `Clear` empties both maps, which generation does before painting again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TilemapVisualizer : MonoBehaviour
{
    public Tilemap floorTilemap;
    public Tilemap wallTilemap;
    public TileBase floorTile;
    public TileBase wallTop;
    public TileBase wallSideRight;
    public TileBase wallSideLeft;
    public TileBase wallBottom;
    public TileBase wallFull;
    public TileBase wallInnerCornerDownLeft;
    public TileBase wallInnerCornerDownRight;
    public TileBase wallInnerCornerUpLeft;
    public TileBase wallInnerCornerUpRight;
    public TileBase wallDiagonalCornerDownLeft;
    public TileBase wallDiagonalCornerDownRight;
    public TileBase wallDiagonalCornerUpLeft;
    public TileBase wallDiagonalCornerUpRight;

    public void PaintFloorTiles(IEnumerable<Vector2Int> floorPositions)
    {
        foreach (var position in floorPositions)
        {
            PaintSingleTile(floorTilemap, floorTile, position);
        }
    }

    /// <summary>
    /// These sets are for patterns built from the four cardinal neighbours. If the pattern is in
    /// none of them, the cell stays empty.
    /// </summary>
    public void PaintSingleBasicWall(Vector2Int position, string binaryType)
    {
        PaintSingleWall(position, binaryType, new List<(HashSet<int>, TileBase)>
        {
            (WallTypesHelper.wallTop, wallTop),
            (WallTypesHelper.wallSideLeft, wallSideLeft),
            (WallTypesHelper.wallSideRight, wallSideRight),
            (WallTypesHelper.wallBottom, wallBottom),
            (WallTypesHelper.wallFull, wallFull)
        });
    }

    /// <summary>
    /// Order matters here: the inner and diagonal corners are tried before the eight-direction
    /// full, bottom, side and top walls. A pattern in more than one set therefore takes the earlier
    /// tile.
    /// </summary>
    public void PaintSingleCornerWall(Vector2Int position, string binaryType)
    {
        PaintSingleWall(position, binaryType, new List<(HashSet<int>, TileBase)>
        {
            (WallTypesHelper.wallInnerCornerDownLeft, wallInnerCornerDownLeft),
            (WallTypesHelper.wallInnerCornerDownRight, wallInnerCornerDownRight),
            (WallTypesHelper.wallInnerCornerUpRight, wallInnerCornerUpRight),
            (WallTypesHelper.wallInnerCornerUpLeft, wallInnerCornerUpLeft),
            (WallTypesHelper.wallDiagonalCornerDownLeft, wallDiagonalCornerDownLeft),
            (WallTypesHelper.wallDiagonalCornerDownRight, wallDiagonalCornerDownRight),
            (WallTypesHelper.wallDiagonalCornerUpLeft, wallDiagonalCornerUpLeft),
            (WallTypesHelper.wallDiagonalCornerUpRight, wallDiagonalCornerUpRight),
            (WallTypesHelper.wallFullEightDirections, wallFull),
            (WallTypesHelper.wallBottomEightDirections, wallBottom),
            (WallTypesHelper.wallLeftEightDirections, wallSideLeft),
            (WallTypesHelper.wallRightEightDirections, wallSideRight),
            (WallTypesHelper.wallTopEightDirections, wallTop)
        });
    }

    /// <summary>
    /// The pattern is read as a base-2 number; the sets are tried in WallTypesHelper's order, the
    /// first match wins and no match paints nothing.
    /// </summary>
    private void PaintSingleWall(Vector2Int position, string binaryType, List<(HashSet<int> types, TileBase tile)> wallKinds)
    {
        // "0101" becomes 5. A string with characters other than 0 and 1 throws a
        // `FormatException`.
        int typeAsInt = Convert.ToInt32(binaryType, 2);
        foreach (var wallKind in wallKinds)
        {
            if (wallKind.types.Contains(typeAsInt))
            {
                PaintSingleTile(wallTilemap, wallKind.tile, position);
                return;
            }
        }
    }

    private void PaintSingleTile(Tilemap tilemap, TileBase tile, Vector2Int position)
    {
        // All tiles go on layer z = 0. Setting a cell again replaces its tile.
        tilemap.SetTile(new Vector3Int(position.x, position.y, 0), tile);
    }

    public void Clear()
    {
        floorTilemap.ClearAllTiles();
        wallTilemap.ClearAllTiles();
    }
}
