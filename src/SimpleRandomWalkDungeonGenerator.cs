using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public class SimpleRandomWalkDungeonGenerator : AbstractDungeonGenerator
{
    [SerializeField]
    protected SimpleRandomWalkSO randomWalkParameters;
    public RoomFirstDungeonGenerator roomFirstDungeonGenerator;

    protected override void RunProceduralGeneration() {
        HashSet<Vector2Int> floorPositions = RunRandomWalk(randomWalkParameters, startPosition);
        tilemapVisualizer.Clear();
        tilemapVisualizer.PaintFloorTiles(floorPositions);
        WallGenerator.CreateWalls(floorPositions, tilemapVisualizer);
    }

    protected HashSet<Vector2Int> RunRandomWalk(SimpleRandomWalkSO parameters, Vector2Int position) {
        // Definiere Platzhalter für letzte Position
        var currentPosition = position;
        // erstelle HashSet für floorPositions
        HashSet<Vector2Int> floorPositions = new HashSet<Vector2Int>();
        // Each walk starts from the last start, or from a random floor tile when the flag is set,
        // so the walks form one connected floor.
        for (int i = 0; i < parameters.iterations; i++) {
            // Füge floorPosition-HashSet als Argument des Random-Walks an die letzte Position
            var path = ProceduralGenerationAlgorithms.SimpleRandomWalk(currentPosition, parameters.walkLength);
            // The HashSet drops duplicates, so the tile count can fall below iterations times
            // walkLength.
            floorPositions.UnionWith(path);
            // sorgt dafür, dass Random Walks randomly überall anfangen können
            if (parameters.startRandomlyEachIteration)
                // Nimm ein zufälliges Element der HashSet-Liste
                currentPosition = floorPositions.ElementAt(Random.Range(0, floorPositions.Count));
        }
        return floorPositions;
    }
}
