// A plain stand-in for the Unity engine, not the engine: the objects and scene members that src/ calls,
// and the frame loop that the start (host/) drives. No rendering, physics or raycasting.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        //copies the object, its children and its scripts' field values, references inside it pointing at the copy
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            var copy = Clone(original, null, map);
            foreach (var (from, to) in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (var t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(from);
                        f.SetValue(to, v != null && map.TryGetValue(v, out var m) ? m : v);
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var s in map.Values.OfType<MonoBehaviour>()) Engine.Wake(s);
            return copy;
        }

        static GameObject Clone(GameObject o, Transform parent, Dictionary<object, object> map)
        {
            var c = new GameObject(o.name, parent) { tag = o.tag, activeSelf = o.activeSelf };
            map[o] = c;
            map[o.transform] = c.transform;
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localRotation = o.transform.localRotation;
            foreach (var k in o.components.Skip(1)) map[k] = c.Add(k.GetType());
            foreach (var t in o.transform.children) Clone(t.gameObject, c.transform, map);
            return c;
        }

        //at the end of the frame
        public static void Destroy(Object obj) => Engine.dying.Add((GameObject)obj);

        public static T[] FindObjectsOfType<T>() => Engine.Active().SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        public List<Component> components = new List<Component>();

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            transform.parent = parent;
            if (parent == null) Engine.roots.Add(this);
            else parent.children.Add(transform);
        }

        internal Component Add(System.Type type)
        {
            var c = (Component)System.Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Add(typeof(T));
            if (c is MonoBehaviour s) Engine.Wake(s);
            return c;
        }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable runs, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        //calls the method of that name, private ones too, on each script of the object
        public void SendMessage(string methodName, object value = null)
        {
            // A method no script has is skipped silently, where Unity's default logs an error that
            // there is no receiver.
            foreach (var s in components.OfType<MonoBehaviour>()) Engine.Call(s, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        public Transform parent;
        public List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Transform GetChild(int index) => children[index];

        //in degrees about its own axes
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        //along its own axes
        public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Collider : Component
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });
    }

    //the frame loop and the one scene, built again by the builder the start registered
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float time;
        }

        public static List<GameObject> roots = new List<GameObject>();
        internal static HashSet<GameObject> dying = new HashSet<GameObject>();
        internal static bool loadRequested;
        static List<Routine> routines = new List<Routine>();
        static System.Action scene;
        static int frame;

        public static void Load(System.Action build)
        {
            scene = build;
            roots.Clear();
            routines.Clear();
            dying.Clear();
            loadRequested = false;
            scene();
        }

        //active objects and their active children, in scene order
        public static IEnumerable<GameObject> Active() => roots.SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject g) =>
            g.activeSelf ? g.transform.children.SelectMany(t => Tree(t.gameObject)).Prepend(g) : Enumerable.Empty<GameObject>();

        static List<MonoBehaviour> Scripts() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool InScene(Transform t) => t.parent == null ? roots.Contains(t.gameObject) : InScene(t.parent);

        //Start where not yet run, the start's input events, Update, coroutines, LateUpdate, destroys, a scene load
        public static void Frame(float deltaTime, System.Action input = null)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var s in Scripts().Where(s => !s.started))
            {
                s.started = true;
                Call(s, "Start");
            }
            input?.Invoke();
            foreach (var s in Scripts()) Call(s, "Update");
            foreach (var r in routines.ToList())
                if (!InScene(r.owner.transform)) routines.Remove(r);
                else if (frame >= r.frame && Time.time >= r.time) Step(r);
            foreach (var s in Scripts()) Call(s, "LateUpdate");
            foreach (var g in dying)
            {
                if (g.transform.parent == null) roots.Remove(g);
                else g.transform.parent.children.Remove(g.transform);
                g.transform.parent = null;
            }
            dying.Clear();
            Input.down.Clear();
            if (loadRequested) Load(scene);
        }

        internal static void Wake(MonoBehaviour s)
        {
            Call(s, "Awake");
            Call(s, "OnEnable");
        }

        //runs the routine to its next yield: null resumes next frame, WaitForSeconds after its seconds
        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            r.frame = frame + 1;
            if (r.body.Current is WaitForSeconds w) r.time = Time.time + w.seconds;
            routines.Add(r);
        }

        internal static void Call(MonoBehaviour s, string name, object value = null)
        {
            var m = s.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(s, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The index is ignored: whatever the builder given to Load is, it runs again at the end of
        /// this frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.loadRequested = true;
    }
}
