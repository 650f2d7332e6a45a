using System.Collections.Generic;
using UnityEngine;

public static class ProceduralGenerationAlgorithms
{
    /// <summary>
    /// The start cell, then walkLength steps, each one cardinal step from the previous cell.
    /// </summary>
    public static HashSet<Vector2Int> SimpleRandomWalk(Vector2Int startPosition, int walkLength)
    {
        HashSet<Vector2Int> path = new HashSet<Vector2Int>();
        path.Add(startPosition);
        var previousPosition = startPosition;
        for (int i = 0; i < walkLength; i++)
        {
            var newPosition = previousPosition + Direction2D.GetRandomCardinalDirection();
            path.Add(newPosition);
            previousPosition = newPosition;
        }
        return path;
    }
}

/// <summary>
/// The bit patterns in WallTypesHelper read these lists in order, first direction = highest bit.
/// </summary>
public static class Direction2D
{
    public static List<Vector2Int> cardinalDirectionsList = new List<Vector2Int>
    {
        new Vector2Int(0, 1), // up
        new Vector2Int(1, 0), // right
        new Vector2Int(0, -1), // down
        new Vector2Int(-1, 0) // left
    };

    public static List<Vector2Int> diagonalDirectionsList = new List<Vector2Int>
    {
        new Vector2Int(1, 1), // up-right
        new Vector2Int(1, -1), // down-right
        new Vector2Int(-1, -1), // down-left
        new Vector2Int(-1, 1) // up-left
    };

    public static List<Vector2Int> eightDirectionsList = new List<Vector2Int>
    {
        new Vector2Int(0, 1), // up
        new Vector2Int(1, 1), // up-right
        new Vector2Int(1, 0), // right
        new Vector2Int(1, -1), // down-right
        new Vector2Int(0, -1), // down
        new Vector2Int(-1, -1), // down-left
        new Vector2Int(-1, 0), // left
        new Vector2Int(-1, 1) // up-left
    };

    public static Vector2Int GetRandomCardinalDirection()
    {
        return cardinalDirectionsList[Random.Range(0, cardinalDirectionsList.Count)];
    }
}
