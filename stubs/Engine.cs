// Stand-in for the Unity engine: objects, components, transforms, messages, coroutines and the
// frame loop. A host (the example, the tests) builds the objects and drives them with Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        internal virtual bool IsDead => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDead, bNull = b is null || b.IsDead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Engine.Clone(original, null, position);
            Engine.GameObjectOf(clone).transform.localRotation = rotation;
            return clone;
        }
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t <= 0) Engine.doomed.Add(obj);
            else Engine.After(t, null, () => Engine.doomed.Add(obj));
        }
        /// <summary>
        /// In this stub, the root of any object is kept. Unity honours `DontDestroyOnLoad` only for
        /// root objects or components on them, and only warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => Engine.GameObjectOf(target).transform.root.gameObject.kept = true;
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, kept;
        internal Scene scene;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            scene = Engine.newObjectScene;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.root.gameObject.prefab;

        /// <summary>
        /// This stub runs only `Awake` on activation and never calls `OnEnable` or `OnDisable`,
        /// unlike Unity, which calls them when an object or script is turned on or off.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            // UI components live on a RectTransform.
            if ((c is UIBehaviour || c is Canvas) && !(transform is RectTransform)) UseRectTransform();
            c.go = this;
            components.Add(c);
            Engine.FillSerialized(c);
            if (c is MonoBehaviour b && InScene && activeInHierarchy) Engine.Awake(b);
            return c;
        }

        void UseRectTransform()
        {
            Transform old = transform;
            var rect = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rect.go = this;
            rect.parentT = old.parentT;
            rect.children = old.children;
            foreach (Transform child in rect.children) child.parentT = rect;
            if (!(old.parentT is null)) old.parentT.children[old.parentT.children.IndexOf(old)] = rect;
            components[components.IndexOf(old)] = rect;
            transform = rect;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Engine.Tree(this).Where(g => g == this || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        public bool CompareTag(string t) => tag == t;

        /// <summary>
        /// A message that no script receives is silently dropped here. Unity's `SendMessage` logs
        /// an error by default when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject g in Engine.Live().Where(g => g.name == path[0]))
            {
                Transform t = path.Length == 1 ? g.transform : g.transform.Find(string.Join("/", path.Skip(1)));
                if (!(t is null) && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        internal override bool IsDead => destroyed || go is null || go.destroyed;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public bool CompareTag(string t) => go.CompareTag(t);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// World position here is the parents' positions added up, ignoring their rotation and
        /// scale, which Unity applies. `rotation` likewise gives only the local rotation.
        /// </summary>
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT is null ? value : value - parentT.position;
        }
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT is null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            if (!(p is null) && gameObject.InScene && gameObject.activeInHierarchy) Engine.Wake(gameObject);
        }

        public int GetSiblingIndex() => parentT is null ? 0 : parentT.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentT is null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Anchors and pivot are ignored in this stub: `anchoredPosition` is just the local x and
        /// y, and `rect` is always centred. In Unity, both depend on anchors and pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so changing it calls no `OnEnable` or `OnDisable`, as
        /// Unity's property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.After(time, this, () => Engine.Call(this, methodName, null));
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only constructs the object. Unity's `CreateInstance` also calls the instance's
        /// `Awake` and `OnEnable`.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int frame;
        internal bool done;

        internal bool Ready() => wait switch
        {
            WaitForSeconds _ => Engine.clock >= resumeAt - 1e-6,
            WaitUntil u => u.predicate(),
            Coroutine c => c.done,
            _ => true,
        };

        internal void Advance()
        {
            frame = Engine.frameCount;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Fail(e); break; }
                if (!more) { stack.Pop(); continue; }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds w) resumeAt = Engine.clock + w.seconds;
                return;
            }
            done = true;
        }
    }

    /// <summary>
    /// Stand-in only: the host's side of the engine. Steps frames, keeps templates out of the
    /// scene and resets all engine state.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<Object> doomed = new HashSet<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(double at, Object owner, Action act)> timers = new List<(double, Object, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static Scene newObjectScene = new Scene(0, null);
        internal static double clock;
        internal static int frameCount;
        /// <summary>Exceptions thrown by scripts that the engine called; the engine logs them and goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Marks an object as a template (prefab): it is not in the scene and gets no messages; its clones are.</summary>
        public static GameObject Prefab(GameObject template)
        {
            template.prefab = true;
            return template;
        }

        public static void Step(int frames = 1, float deltaTime = 0.02f)
        {
            for (int i = 0; i < frames; i++)
            {
                frameCount++;
                Time.deltaTime = deltaTime * Time.timeScale;
                clock += Time.deltaTime;
                Time.time = (float)clock;
                foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
                {
                    if (!Runs(b)) continue;
                    b.started = true;
                    Call(b, "Start", null);
                }
                // `FixedUpdate` runs exactly once per frame here, not on Unity's fixed timestep,
                // which can give it zero or several calls in a frame.
                Each("FixedUpdate");
                Each("Update");
                foreach (Coroutine c in routines.ToList())
                {
                    if (c.owner.IsDead || !c.owner.gameObject.activeInHierarchy) c.done = true;
                    else if (!c.done && c.frame != frameCount && c.Ready()) c.Advance();
                }
                routines.RemoveAll(c => c.done);
                foreach (var timer in timers.Where(t => clock >= t.at - 1e-6).ToList())
                {
                    timers.Remove(timer);
                    if (timer.owner is null || timer.owner) timer.act();
                }
                Each("LateUpdate");
                // `OnGUI` is called once per frame here. Unity calls it once for each GUI event,
                // often several times a frame.
                Each("OnGUI");
                EndOfFrame();
                Input.EndFrame();
            }
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            timers.Clear();
            errors.Clear();
            clock = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            newObjectScene = new Scene(0, null);
            SceneManager.Reset(newObjectScene);
            PlayerPrefs.DeleteAll();
            foreach (string file in Directory.GetFiles(Application.persistentDataPath)) File.Delete(file);
            Input.EndFrame();
            GUI.drawn.Clear();
            Screen.orientation = ScreenOrientation.Portrait;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.InScene && g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Runs(b)) Call(b, message, null);
        }

        // Checked again for each call: an earlier script in the same pass may have turned it off.
        static bool Runs(MonoBehaviour b) => b.enabled && !b.IsDead && b.gameObject.activeInHierarchy;

        internal static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        internal static void Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m is null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        internal static void Fail(Exception e)
        {
            Console.WriteLine("Exception: " + e);
            errors.Add(e);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found is null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake", null);
        }

        internal static void Wake(GameObject g)
        {
            if (!g.InScene || !g.activeInHierarchy) return;
            foreach (GameObject o in Tree(g).Where(o => o.activeInHierarchy).ToList())
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                    Awake(b);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            c.Advance();
            c.frame = frameCount;
            return c;
        }

        internal static void After(float seconds, Object owner, Action act) => timers.Add((clock + seconds, owner, act));

        static void EndOfFrame()
        {
            foreach (Object o in doomed.ToList())
            {
                if (o is GameObject g) DestroyNow(g);
                else if (o is Component c && !(c.go is null))
                {
                    c.go.components.Remove(c);
                    c.destroyed = true;
                }
            }
            doomed.Clear();
        }

        internal static void DestroyNow(GameObject g)
        {
            g.transform.parentT?.children.Remove(g.transform);
            g.transform.parentT = null;
            foreach (GameObject o in Tree(g).Where(o => !o.destroyed).ToList())
            {
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList()) Call(b, "OnDestroy", null);
                o.destroyed = true;
                objects.Remove(o);
            }
        }

        internal static void FillSerialized(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()).Where(f => f.GetValue(c) is null))
            {
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        /// <summary>
        /// The fields the engine serializes: public or [SerializeField] ones of the scripts, and all
        /// state of the engine's own components.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = GameObjectOf(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                foreach (FieldInfo f in Fields(pair.Key.GetType()))
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentT = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out Object mapped):
                    return mapped;
                case UnityEvent _:
                    return new UnityEvent();
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList list when list.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) copy.Add(Remap(item, map));
                    return copy;
                // Plain objects held in fields, such as serializable classes, are shared between
                // the original and the clone here. Unity's `Instantiate` copies serialized plain
                // classes into new instances.
                default:
                    return value;
            }
        }
    }
}
