// Stand-in for the Unity engine: PlayerPrefs, JSON, input, screen, camera, 2D raycast, scenes,
// events and the plain components (animator, particles, renderer, sprites). No renderer or physics
// engine behind them: they keep the state that the scripts and a host read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Unity returns a per-application folder chosen by the platform, while this stub returns a
        /// fixed folder under the system temp path and creates it on every read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "DungeonCardGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>Kept in memory and written to a file under persistentDataPath by Save.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Store store = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(File)) : new Store();

        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => store.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static void SetInt(string key, int value) { DeleteKey(key); store.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); store.floats[key] = value; }
        public static bool HasKey(string key) => store.ints.ContainsKey(key) || store.floats.ContainsKey(key);
        public static void DeleteKey(string key) { store.ints.Remove(key); store.floats.Remove(key); }
        public static void DeleteAll() => store = new Store();
        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(store));
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Unity's JsonUtility writes public fields and private fields marked SerializeField, but
        /// not properties; System.Text.Json with IncludeFields writes public fields and public
        /// properties, and skips private fields whatever their attributes.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, options);
    }

    public enum KeyCode { LeftArrow, RightArrow }
    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>A host sets the input for the next frame; it clears after that frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<int> buttons = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        public static void ResetInputAxes()
        {
            buttons.Clear();
            keys.Clear();
        }

        // Stand-in only: what a host presses for the next frame.
        public static void Click(Vector3 position)
        {
            mousePosition = position;
            buttons.Add(0);
        }
        public static void Press(KeyCode key) => keys.Add(key);
        public static void SetTouch(Vector2 position, TouchPhase phase) => touches.Add(new Touch { position = position, phase = phase });

        internal static void EndFrame()
        {
            ResetInputAxes();
            touches.Clear();
        }
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static ScreenOrientation orientation;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        // No projection: a screen point is taken as the world point.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    /// <summary>
    /// Unity's Raycast casts along direction up to distance, but this stub ignores both arguments
    /// and only tests whether the origin lies in an unscaled box of size centred on each collider's
    /// position.
    /// </summary>
    public static class Physics2D
    {
        /// <summary>Finds the first active collider whose box around its object's position holds the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => new RaycastHit2D
        {
            collider = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled
                && Math.Abs(origin.x - c.transform.position.x) <= c.size.x / 2 && Math.Abs(origin.y - c.transform.position.y) <= c.size.y / 2)
        };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>Plays nothing: remembers the triggers and bools that the scripts set.</summary>
    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public static Texture2D whiteTexture { get; } = new Texture2D();
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        /// <summary>
        /// Unity builds the sprite from the texture and pivot, but this stub ignores both and keeps
        /// only rect.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public static class GUI
    {
        public static Color color = Color.white;
        /// <summary>Stand-in only: the colour of each texture drawn.</summary>
        public static readonly List<Color> drawn = new List<Color>();
        public static void DrawTexture(Rect position, Texture image) => drawn.Add(color);
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public struct BoundsInt
    {
        public Vector3Int min, max;
        public IEnumerable<Vector3Int> allPositionsWithin
        {
            get
            {
                for (int z = min.z; z < max.z; z++)
                    for (int y = min.y; y < max.y; y++)
                        for (int x = min.x; x < max.x; x++)
                            yield return new Vector3Int(x, y, z);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; }
        public string name { get; }
        public Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
        public bool isLoaded => SceneManager.loaded.Contains(this);
    }

    public class AsyncOperation { }

    /// <summary>
    /// A single load destroys every object not kept by DontDestroyOnLoad and starts an empty
    /// scene; objects made after a load belong to the scene loaded last.
    /// </summary>
    public static class SceneManager
    {
        internal static readonly List<Scene> loaded = new List<Scene> { new Scene(0, null) };
        static Scene active;
        public static event UnityAction<Scene> sceneUnloaded;

        public static void LoadScene(int sceneBuildIndex) => Load(new Scene(sceneBuildIndex, null), LoadSceneMode.Single);
        public static void LoadScene(string sceneName) => Load(new Scene(-1, sceneName), LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Load(new Scene(sceneBuildIndex, null), mode);

        /// <summary>
        /// Unity's LoadScene finishes on the next frame, but here the old objects are destroyed and
        /// the new scene is recorded at once, before LoadScene returns.
        /// </summary>
        static void Load(Scene scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                DestroyRoots(g => true);
                loaded.Clear();
                active = scene;
            }
            loaded.Add(scene);
            Engine.newObjectScene = scene;
        }

        /// <summary>
        /// Unity unloads over later frames and reports progress on the operation, but this stub
        /// unloads at once and returns an empty AsyncOperation.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            Scene scene = GetSceneByBuildIndex(sceneBuildIndex);
            loaded.Remove(scene);
            DestroyRoots(g => g.scene.Equals(scene));
            Engine.newObjectScene = active;
            sceneUnloaded?.Invoke(scene);
            return new AsyncOperation();
        }

        // Destroys the scene objects that DontDestroyOnLoad does not keep, with their children.
        static void DestroyRoots(Func<GameObject, bool> which)
        {
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent is null && !g.kept && !g.prefab && which(g)).ToList())
                Engine.DestroyNow(g);
        }

        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(buildIndex, null);
        public static Scene GetActiveScene() => active;

        internal static void Reset(Scene first)
        {
            loaded.Clear();
            loaded.Add(first);
            active = first;
            sceneUnloaded = null;
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
