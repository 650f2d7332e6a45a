/*
 * Tests the dungeon generator and the pieces around it against a freshly reset engine. They cover
 * floor and wall painting, the map overview panel, and prop placement around a battle scene. The
 * Generator helper gives every TileBase field of the visualizer a tile named after that field, so
 * a test can read which wall kind was painted from the tile's name. Cells collects the painted
 * positions of a tilemap, and WallAt names the wall tile at one cell. WallAt reads the walls
 * field, so Generator or the test must set it first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

public class DungeonTests : EngineTest
{
    /// <summary>
    /// Set by Generator or directly by a test, then read by Cells and WallAt for the assertions.
    /// </summary>
    Tilemap floor, walls;
    TilemapVisualizer visualizer;

    /// <summary>
    /// The arguments become the random-walk parameters: 10 and 10 give a sizeable dungeon, while 1
    /// and 0 give a single floor cell at the origin.
    /// </summary>
    RoomFirstDungeonGenerator Generator(int iterations, int walkLength)
    {
        floor = Add<Tilemap>("Floor");
        walls = Add<Tilemap>("Walls");
        var generatorObject = Obj("RoomFirstDungeonGenerator");
        visualizer = generatorObject.AddComponent<TilemapVisualizer>();
        visualizer.floorTilemap = floor;
        visualizer.wallTilemap = walls;
        // Each public TileBase field gets its own Tile named after the field, so the painted
        // tile's name shows which field the visualizer chose.
        foreach (var field in typeof(TilemapVisualizer).GetFields().Where(f => f.FieldType == typeof(TileBase)))
        {
            var tile = ScriptableObject.CreateInstance<Tile>();
            tile.name = field.Name;
            field.SetValue(visualizer, tile);
        }
        var generator = generatorObject.AddComponent<RoomFirstDungeonGenerator>();
        var parameters = ScriptableObject.CreateInstance<SimpleRandomWalkSO>();
        parameters.iterations = iterations;
        parameters.walkLength = walkLength;
        // Both references are private serialized fields, so they are set by reflection the way the
        // Inspector would set them.
        Serialized(generator, "tilemapVisualizer", visualizer);
        Serialized(generator, "randomWalkParameters", parameters);
        return generator;
    }

    /// <summary>
    /// Only positions that hold a tile are kept, with z dropped, so an empty tilemap gives an empty
    /// set.
    /// </summary>
    static HashSet<Vector2Int> Cells(Tilemap map) =>
        map.cellBounds.allPositionsWithin.Where(map.HasTile).Select(p => new Vector2Int(p.x, p.y)).ToHashSet();

    /// <summary>
    /// Gives null where no wall tile was painted, so an empty cell compares as null.
    /// </summary>
    string WallAt(int x, int y) => walls.GetTile(new Vector3Int(x, y, 0))?.name;

    [Fact]
    public void GenerateDungeonPaintsOneConnectedFloorWithTypedWallsAroundIt()
    {
        Generator(10, 10).GenerateDungeon();

        var floorCells = Cells(floor);
        // A breadth-first flood fill over the four cardinal directions, starting from any floor
        // cell; if the floor were split, reached would miss some cells and the equality check
        // fails.
        var reached = new HashSet<Vector2Int> { floorCells.First() };
        var open = new Queue<Vector2Int>(reached);
        // The queue head stays in place while every direction is tried and is dequeued only on the
        // last direction when that one adds nothing; if the last direction does add a cell, the
        // head is revisited once, finds nothing new, and is then dequeued.
        while (open.Count > 0)
            foreach (var d in Direction2D.cardinalDirectionsList)
                if (floorCells.Contains(open.Peek() + d) && reached.Add(open.Peek() + d)) open.Enqueue(open.Peek() + d);
                else if (d == Direction2D.cardinalDirectionsList.Last()) open.Dequeue();
        // Ten walks of length ten are expected to paint more than ten cells.
        Assert.True(floorCells.Count > 10);
        Assert.Equal(floorCells, reached);

        var wallCells = Cells(walls);
        Assert.NotEmpty(wallCells);
        Assert.All(wallCells, w => Assert.DoesNotContain(w, floorCells));
        Assert.All(wallCells, w => Assert.Contains(Direction2D.eightDirectionsList, d => floorCells.Contains(w + d)));
        // A wall whose only floor neighbour among all eight is directly below it is the pattern
        // expected to get the wallTop tile.
        var onlyFloorBelow = wallCells.Where(w => Direction2D.eightDirectionsList.Count(d => floorCells.Contains(w + d)) == 1
            && floorCells.Contains(w + new Vector2Int(0, -1))).ToList();
        Assert.NotEmpty(onlyFloorBelow);
        Assert.All(onlyFloorBelow, w => Assert.Equal("wallTop", WallAt(w.x, w.y)));
    }

    [Fact]
    public void ASingleFloorCellGetsEachWallKindByItsNeighbourPattern()
    {
        // With one floor cell, each of the eight surrounding walls sees the floor from a different
        // side: (0,1) has floor below it and gets wallTop, and (-1,-1) has floor only up-right and
        // gets the down-left corner.
        Generator(1, 0).GenerateDungeon();

        Assert.Equal(new[] { new Vector2Int(0, 0) }, Cells(floor));
        Assert.Equal("wallTop", WallAt(0, 1));
        Assert.Equal("wallBottom", WallAt(0, -1));
        Assert.Equal("wallSideLeft", WallAt(-1, 0));
        Assert.Equal("wallSideRight", WallAt(1, 0));
        Assert.Equal("wallDiagonalCornerDownLeft", WallAt(-1, -1));
        Assert.Equal("wallDiagonalCornerDownRight", WallAt(1, -1));
        Assert.Equal("wallDiagonalCornerUpRight", WallAt(1, 1));
        Assert.Equal("wallDiagonalCornerUpLeft", WallAt(-1, 1));

        // Pattern strings are passed straight to PaintSingleCornerWall at an empty cell: the first
        // pattern is expected to paint nothing, and the all-ones pattern to paint wallFull.
        visualizer.PaintSingleCornerWall(new Vector2Int(5, 5), "00000011");
        Assert.Null(WallAt(5, 5));
        visualizer.PaintSingleCornerWall(new Vector2Int(5, 5), "11111111");
        Assert.Equal("wallFull", WallAt(5, 5));
    }

    [Fact]
    public void TheMapIsBuiltOnceFromTheTilemapsAndClosingItResumesTime()
    {
        // Built by hand: two floor cells and one wall cell on row zero, so the map should hold
        // exactly three cells.
        floor = Add<Tilemap>("Floor");
        walls = Add<Tilemap>("Walls");
        var tile = ScriptableObject.CreateInstance<Tile>();
        floor.SetTile(new Vector3Int(0, 0, 0), tile);
        floor.SetTile(new Vector3Int(1, 0, 0), tile);
        walls.SetTile(new Vector3Int(2, 0, 0), tile);
        var map = Obj("DungeonMapUI", null, typeof(RectTransform)).AddComponent<DungeonMapUI>();
        map.floorTilemap = floor;
        map.wallTilemap = walls;
        map.cellPrefab = Prefab("Cell");
        map.cellPrefab.AddComponent<Image>();
        var show = Add<ShowMap>("MapButton");
        show.gameObject.AddComponent<Button>();
        show.panel = Obj("MapPanel");
        Engine.Step();
        Assert.False(show.panel.activeSelf);

        // Both the button's onClick and OnClick run, yet only three cell images are expected, so
        // the map is built only once.
        show.GetComponent<Button>().onClick.Invoke();
        show.OnClick();

        Assert.True(show.panel.activeSelf);
        // Opening the map pauses time with timeScale 0; CloseMap below is expected to restore it
        // to 1.
        Assert.Equal(0, Time.timeScale);
        Image[] cells = map.GetComponentsInChildren<Image>();
        Assert.Equal(3, cells.Length);
        // The floor cell at x = 1 is expected at anchored (10, 0), so cells sit 10 units apart per
        // tile, with colours in floor, floor, wall order.
        Assert.Equal(new Vector2(10, 0), ((RectTransform)cells[1].transform).anchoredPosition);
        Assert.Equal(new[] { map.floorColor, map.floorColor, map.wallColor }, cells.Select(c => c.color));

        show.CloseMap();
        Assert.False(show.panel.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PlacementFillsDistinctFloorCellsAndRestartsWhenTheBattleSceneUnloads()
    {
        // DungeonLevel places three props on a 4 x 2 floor on the first frame, which the clone
        // count checks.
        floor = DungeonLevel(Prefab("Barrel"), Prefab("Box")).floorTilemap;
        var follow = Object.FindObjectOfType<CameraFollow>();
        Engine.Step();
        Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name.EndsWith("(Clone)")));

        // Build index 3 is loaded additively as the battle scene, and the test hides the main
        // canvas and turns landscape the way a battle does; unloading it is expected to show the
        // canvas, return to portrait and place three more props.
        SceneManager.LoadScene(3, LoadSceneMode.Additive);
        follow.mainCanvas.gameObject.SetActive(false);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        SceneManager.UnloadSceneAsync(3);

        var placed = Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)")).Select(t => t.position).ToList();
        Assert.Equal(6, placed.Count);
        // Six distinct positions out of the eight floor cells, each on a painted floor tile.
        Assert.Equal(6, placed.Distinct().Count());
        Assert.All(placed, p => Assert.True(floor.HasTile(new Vector3Int((int)p.x, (int)p.y, 0))));
        Assert.True(follow.mainCanvas.gameObject.activeSelf);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
    }
}
