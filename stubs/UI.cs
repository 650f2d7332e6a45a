// Stand-in for the Unity engine's UI, event system, TextMeshPro and tilemap types: they hold the
// state that the scripts set and read. No layout engine, no text or tile rendering.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components; adding one gives the object a RectTransform.</summary>
    public class UIBehaviour : MonoBehaviour { }

    public class PointerEventData
    {
        public GameObject pointerDrag;
        public GameObject pointerEnter;
        public Vector2 delta;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Image : UIBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;

        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Button : UIBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : UIBehaviour
    {
        float max = 1, current;
        public float maxValue { get => max; set { max = value; this.value = current; } }
        // The minimum stays 0.
        public float value { get => current; set => current = Mathf.Clamp(value, 0, max); }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// This stub's method has an empty body, so it lays nothing out, unlike Unity, which
        /// recomputes the layout of the root and its children at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : UIBehaviour
    {
        public string text;
        public Color color = Color.white;
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tile : TileBase { }

    public class Tilemap : Component
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile is null) tiles.Remove(position);
            else tiles[position] = tile;
        }
        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out TileBase tile) ? tile : null;
        public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);
        public void ClearAllTiles() => tiles.Clear();

        /// <summary>
        /// Unity's cellBounds does not shrink when tiles are removed until CompressBounds is
        /// called, but this stub recomputes the bounds from the tiles present on every read.
        /// </summary>
        public BoundsInt cellBounds => tiles.Count == 0 ? new BoundsInt() : new BoundsInt
        {
            min = new Vector3Int(tiles.Keys.Min(p => p.x), tiles.Keys.Min(p => p.y), tiles.Keys.Min(p => p.z)),
            max = new Vector3Int(tiles.Keys.Max(p => p.x) + 1, tiles.Keys.Max(p => p.y) + 1, tiles.Keys.Max(p => p.z) + 1),
        };
    }
}
