// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement, UnityEngine.AI):
// only the members that src/, host/ and tests call, written from those callers. Engine runs the scene
// and the frames for host/: messages by name, coroutines and tweens on scaled time, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, whereas Unity returns the zero vector when the
        /// magnitude is nearly zero.
        /// </summary>
        public Vector3 normalized => this / magnitude;
        public float this[int i]
        {
            // Any index other than 0 or 1 reads or writes z here, whereas Unity throws for an
            // index outside 0 to 2.
            get => i == 0 ? x : i == 1 ? y : z;
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        const float Deg = 180 / MathF.PI;
        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float s = MathF.Sin(degrees / Deg / 2);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(degrees / Deg / 2));
        }
        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            return Euler(-MathF.Asin(f.y) * Deg, MathF.Atan2(f.x, f.z) * Deg, 0);
        }
        public Vector3 eulerAngles
        {
            get
            {
                float ex = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
                float ey = MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                float ez = MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3((ex * Deg + 360) % 360, (ey * Deg + 360) % 360, (ez * Deg + 360) % 360);
            }
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(p.x, p.y, p.z);
        }
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Unlike Unity, children are not copied, and each component is a shallow member copy, so
        /// its references to parts of the original are not redirected to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.localScale = original.transform.localScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            Engine.Refresh(copy);
            return copy;
        }

        /// <summary>
        /// Takes only a GameObject and requires a delay, whereas Unity's Destroy accepts any Object
        /// with t defaulting to 0.
        /// </summary>
        public static void Destroy(GameObject obj, float t) => Engine.After(t, () => Engine.Remove(obj));

        // Components of active scene objects, enabled or not.
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; }
        public Transform transform { get; }
        public GameObject gameObject => this;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Unity's constructor has no active flag and always makes an active object; this one can
        /// start inactive, and it joins the scene list at once.
        /// </summary>
        public GameObject(string name, bool active = true)
        {
            this.name = name;
            activeSelf = active;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Matches the exact name only, whereas Unity also accepts a path with slashes to search
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// An unmatched tag gives null here, whereas Unity throws when the tag is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 position_;
        Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Setting rotation here neither turns the children nor moves them around this transform,
        /// as Unity would.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // World positions only; children move along with their parent.
        public Vector3 position
        {
            get => position_;
            set
            {
                foreach (Transform child in children) child.position += value - position_;
                position_ = value;
            }
        }

        public Transform parent
        {
            get => parent_;
            set
            {
                parent_?.children.Remove(this);
                parent_ = value;
                value?.children.Add(this);
                Engine.Refresh(gameObject);
            }
        }

        public Vector3 forward => rotation * Vector3.forward;
        /// <summary>
        /// Finds only direct children by exact name, whereas Unity's Find also takes a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position);
    }

    public class Behaviour : Component
    {
        bool enabled_ = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get => enabled_;
            set { enabled_ = value; Sync(); }
        }

        // Sends Awake, OnEnable and OnDisable as the object enters, leaves or changes state in the scene.
        internal void Sync()
        {
            bool active = !Engine.building && gameObject.activeInHierarchy && Engine.objects.Contains(gameObject);
            if (active && !awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if (live != (active && enabled_))
            {
                live = !live;
                Engine.Send(this, live ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.routine == routine);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double resume;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, fixedDeltaTime = 0.02f;
    }

    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        internal static double time;
        internal static int frame;
        internal static bool building;
        internal static string pending;
        public static string scene;
        public static Action<string> build;

        /// <summary>
        /// Only Start and Update are sent; unlike Unity's loop, there is no FixedUpdate or
        /// LateUpdate.
        /// </summary>
        public static void Frame(float dt = 0.02f)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            List<MonoBehaviour> running = objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in running.Where(b => b.live && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in running.Where(b => b.live && b.started)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (coroutines.Contains(c) && frame > c.frame && time >= c.resume - 1e-4f) Step(c);
            foreach (Func<bool> ticker in tickers.ToList())
                if (!ticker()) tickers.Remove(ticker);
            if (pending != null) Load(pending);
        }

        public static void Load(string name)
        {
            pending = null;
            building = true;
            List<GameObject> old = objects.ToList();
            objects.Clear();
            foreach (GameObject g in old) Refresh(g);
            coroutines.Clear();
            tickers.Clear();
            scene = name;
            build(name);
            building = false;
            foreach (GameObject g in objects.ToList()) Refresh(g);
        }

        // Runs the action once that much scaled time has passed.
        internal static void After(float seconds, Action action)
        {
            double end = time + seconds;
            tickers.Add(() =>
            {
                if (time < end - 1e-4f) return true;
                action();
                return false;
            });
        }

        // Takes an object out of the scene: an asset, such as a prefab or loaded level data.
        public static GameObject Asset(GameObject g)
        {
            objects.Remove(g);
            return g;
        }

        internal static void Refresh(GameObject g)
        {
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) b.Sync();
            foreach (Transform child in g.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Remove(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToList()) Remove(child.gameObject);
            objects.Remove(g);
            Refresh(g);
        }

        internal static void Step(Coroutine c)
        {
            bool running = false;
            if (c.owner.gameObject.activeInHierarchy && objects.Contains(c.owner.gameObject))
                Try(() => running = c.routine.MoveNext());
            if (!running)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frame;
            c.resume = time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void Send(Behaviour b, string message)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null) Try(() => m.Invoke(b, null));
        }

        // As in the engine, an exception is logged and the frame goes on.
        public static void Try(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")");
            }
        }
    }

    public class Camera : Behaviour
    {
        // A 1280x720 screen at a 60 degree vertical field of view.
        public Ray ScreenPointToRay(Vector3 p)
        {
            float k = MathF.Tan(MathF.PI / 6) / 360;
            return new Ray(transform.position, transform.rotation * new Vector3((p.x - 640) * k, (p.y - 360) * k, 1));
        }
    }

    public class Canvas : Behaviour { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        // The nearest enabled BoxCollider of an active object: a box at its position of size x localScale.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
            {
                float near = 0, far = best;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    // Ignores the box's rotation, its center offset and its parents' scale, all of
                    // which Unity's BoxCollider takes into account.
                    float half = box.size[i] * box.transform.localScale[i] / 2, o = origin[i] - box.transform.position[i];
                    if (d[i] == 0)
                    {
                        if (Math.Abs(o) > half) far = -1;
                        continue;
                    }
                    float t1 = (-half - o) / d[i], t2 = (half - o) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                // A ray starting inside a box hits it at distance 0, whereas Unity does not report
                // colliders that contain the ray's origin.
                if (near <= far)
                {
                    best = near;
                    found = true;
                    hit.point = origin + d * near;
                }
            }
            return found;
        }
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    /// <summary>
    /// No physics runs: velocity and mass are only stored, and gravity never moves the body.
    /// </summary>
    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public float mass = 1;
    }

    public class BoxCollider : Behaviour
    {
        public Vector3 size = Vector3.one;
    }

    public static class Resources
    {
        // Reads Resources/<path>.json beside the binary into a new asset holding a component of that type.
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            JsonElement json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            Component asset = Engine.Asset(new GameObject(Path.GetFileName(path))).AddComponent(type);
            foreach (FieldInfo f in type.GetFields())
                if (json.TryGetProperty(f.Name, out JsonElement value)) f.SetValue(asset, Value(f.FieldType, value));
            return asset;
        }

        static object Value(Type type, JsonElement v)
        {
            if (type == typeof(bool)) return v.GetBoolean();
            if (type == typeof(string)) return v.GetString();
            if (type.IsArray)
            {
                Array items = Array.CreateInstance(type.GetElementType(), v.GetArrayLength());
                for (int i = 0; i < items.Length; i++) items.SetValue(Value(type.GetElementType(), v[i]), i);
                return items;
            }
            GameObject g = Engine.Asset(new GameObject(""));
            g.transform.position = Vector(v.GetProperty("position"));
            Vector3 euler = Vector(v.GetProperty("rotation"));
            g.transform.rotation = Quaternion.Euler(euler.x, euler.y, euler.z);
            return type == typeof(Transform) ? g.transform : g;
        }

        static Vector3 Vector(JsonElement v) => new Vector3(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle());
    }

    public static class PlayerPrefs
    {
        // Kept in memory for one run.
        public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => saved.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Log("sound: " + gameObject.name);
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state = "";
        double until;

        public void SetBool(string name, bool value) => bools[name] = value;

        // Plays the state of that name for one second of scaled time.
        public void SetTrigger(string name)
        {
            state = name;
            double end = until = Engine.time + 1;
            Engine.After(1, () =>
            {
                if (until == end) state = "";
            });
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => string.Equals(state, name, StringComparison.OrdinalIgnoreCase);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { public float fillAmount = 1; }
    public class Button : Behaviour { public bool interactable = true; }
    public class Slider : Behaviour { public float value; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The current scene is unloaded and the named one built at the end of the frame.
        public static void LoadSceneAsync(string name) => Engine.pending = name;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
