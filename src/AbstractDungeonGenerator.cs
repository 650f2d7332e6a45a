using UnityEngine;

public abstract class AbstractDungeonGenerator : MonoBehaviour
{
    [SerializeField]
    protected TilemapVisualizer tilemapVisualizer;
    [SerializeField]
    protected Vector2Int startPosition;

    /// <summary>
    /// Called by the editor's button; the level is generated before it is played.
    /// </summary>
    public void GenerateDungeon()
    {
        tilemapVisualizer.Clear();
        RunProceduralGeneration();
    }

    protected abstract void RunProceduralGeneration();
}
