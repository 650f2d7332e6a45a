/*
 * Declares two plain enums, one of tile kinds and one of prop names.
 */
using UnityEngine;
public enum TileType
{
    Corner,
    Wall,
    Floor,
    Corridor,
    WallTop,
    WallBottom,
    WallLeft,
    WallRight
}
public enum PropName
{
    Barrel,
    Coffin,
    Torch,
    Candle,
    Book,
    Box,
    Gold,
    Roots
}
