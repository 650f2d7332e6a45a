/*
 * Turns a set of floor cells into painted walls. Every non-floor cell next to a floor cell is
 * collected twice, once stepping along the cardinal directions and once along the diagonals. For
 * each collected cell, a string of 1s and 0s records which neighbours are floor, and the
 * visualizer gets the cell and string. Basic walls are painted before corner walls.
 */
using System.Collections.Generic;
using UnityEngine;

public static class WallGenerator
{
    public static void CreateWalls(HashSet<Vector2Int> floorPositions, TilemapVisualizer tilemapVisualizer)
    {
        var basicWallPositions = FindWallsInDirections(floorPositions, Direction2D.cardinalDirectionsList);
        var cornerWallPositions = FindWallsInDirections(floorPositions, Direction2D.diagonalDirectionsList);
        CreateBasicWall(tilemapVisualizer, basicWallPositions, floorPositions);
        // A cell can be in both sets, since it may touch one floor cell straight on and another
        // diagonally, so the corner pass reaches it after the basic pass.
        CreateCornerWalls(tilemapVisualizer, cornerWallPositions, floorPositions);

    }

    private static void CreateCornerWalls(TilemapVisualizer tilemapVisualizer, HashSet<Vector2Int> cornerWallPositions, HashSet<Vector2Int> floorPositions)
    {
        foreach (var position in cornerWallPositions)
        {
            // One character per entry of the eight-direction list, in list order: 1 where that
            // neighbour is floor, 0 otherwise, so neighbours that are walls also count as 0.
            string neighboursBinaryType = "";
            foreach (var direction in Direction2D.eightDirectionsList)
            {
                var neighbourPosition = position + direction;
                if (floorPositions.Contains(neighbourPosition))
                {
                    neighboursBinaryType += "1";
                }
                else
                {
                    neighboursBinaryType += "0";
                }
            }
            tilemapVisualizer.PaintSingleCornerWall(position, neighboursBinaryType);
        }
    }

    private static void CreateBasicWall(TilemapVisualizer tilemapVisualizer, HashSet<Vector2Int> basicWallPositions, HashSet<Vector2Int> floorPositions)
    {
        foreach (var position in basicWallPositions)
        {
            // Same encoding as the corner pass, but built over the cardinal list.
            string neighboursBinaryType = "";
            foreach (var direction in Direction2D.cardinalDirectionsList)
            {
                var neighbourPosition = position + direction;
                if (floorPositions.Contains(neighbourPosition))
                {
                    neighboursBinaryType += "1";
                }
                else
                {
                    neighboursBinaryType += "0";
                }
            }
            tilemapVisualizer.PaintSingleBasicWall(position, neighboursBinaryType);
        }
    }

    /// <summary>
    /// Returns every cell one step from a floor cell in the given directions that is not itself
    /// floor; an empty floor set skips both loops and returns an empty set.
    /// </summary>
    private static HashSet<Vector2Int> FindWallsInDirections(HashSet<Vector2Int> floorPositions, List<Vector2Int> directionList)
    {
        HashSet<Vector2Int> wallPositions = new HashSet<Vector2Int>();
        int minX = int.MaxValue, minY = int.MaxValue;
        int maxX = int.MinValue, maxY = int.MinValue;

        foreach (var position in floorPositions)
        {
            minX = Mathf.Min(minX, position.x);
            minY = Mathf.Min(minY, position.y);
            maxX = Mathf.Max(maxX, position.x);
            maxY = Mathf.Max(maxY, position.y);
        }

        foreach (var position in floorPositions)
        {
            foreach (var direction in directionList)
            {
                var neighbourPosition = position + direction;
                if (neighbourPosition.x >= minX && neighbourPosition.x <= maxX &&
                    neighbourPosition.y >= minY && neighbourPosition.y <= maxY)
                {
                    if (!floorPositions.Contains(neighbourPosition))
                    {
                        wallPositions.Add(neighbourPosition);
                    }
                }
                else
                {
                    // Outside the floor bounding box no cell can be floor, so the lookup is
                    // skipped; e.g. floor {(0,0),(1,0)} stepping (1,0) from (1,0) gives (2,0),
                    // past maxX 1, and it is added directly.
                    wallPositions.Add(neighbourPosition);
                }
            }
        }

        return wallPositions;
    }
}
