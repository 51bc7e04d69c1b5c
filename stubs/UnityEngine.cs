// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which cannot run here.
// Plain: only the members that the game's scripts call, a frame loop of fixed 0.02 s frames, 2D physics as gravity
// and box overlaps, and no rendering, input or sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int ids;
        internal int id = ++ids;
        internal bool destroyed;
        public string name;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// Only GameObjects are destroyed here, at the end of the frame; Unity's Destroy also
        /// removes a component or asset passed to it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                Engine.toDestroy.Add(go);
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        /// <summary>
        /// Unlike Unity, the copy keeps the original's name with no (Clone) suffix, the rotation
        /// argument is ignored, and Awake waits for the next frame instead of running inside
        /// Instantiate.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            return copy;
        }

        // Copies the object, its children and their components with the values of their public fields.
        static GameObject Copy(GameObject from, Transform parent)
        {
            var go = new GameObject(from.name) { tag = from.tag, activeSelf = from.activeSelf };
            go.transform.SetParent(parent);
            go.transform.localPosition = from.transform.localPosition;
            go.transform.localScale = from.transform.localScale;
            go.transform.eulerAngles = from.transform.eulerAngles;
            foreach (Component c in from.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object v = f.GetValue(c);
                    // Only public fields are copied, and references to objects inside the copied
                    // hierarchy still point at the original's objects. Unity also copies
                    // serialized private fields and remaps such references to the copy.
                    f.SetValue(n, v is Array a ? a.Clone() : v);
                }
                go.Attach(n);
            }
            foreach (Transform child in from.transform.children)
            {
                Copy(child.gameObject, go.transform);
            }
            return go;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool prefab; // set by the hosting code: a prefab stays out of play, its copies are in play
        internal bool keep;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        internal bool InPlay => this && activeSelf && !prefab && (transform.parent == null || transform.parent.gameObject.InPlay);

        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeSelf)
            {
                return new T[0];
            }
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        /// <summary>
        /// Only an exact name matches, not a path with slashes as Unity accepts.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.InPlay && g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.InPlay && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, it = routine });

        public void Invoke(string methodName, float time)
        {
            if (Engine.Method(GetType(), methodName) == null)
            {
                Debug.Log("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        /// <summary>
        /// Rotation is ignored here: up is always world up, and position ignores the parents'
        /// rotation and scale, both of which Unity applies.
        /// </summary>
        public Vector3 up => Vector3.up;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            Vector3 pos = position;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = pos;
        }

        public void Translate(Vector3 translation) => position += translation;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Mathf
    {
        public static float Round(float f) => MathF.Round(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run gives the same sequence, unlike Unity, which seeds
        /// differently on each run.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, fixedDeltaTime = 0.02f, timeScale = 1;
    }

    public static class Debug
    {
        internal static List<string> lines = new List<string>();

        public static void Log(object message)
        {
            lines.Add(message?.ToString() ?? "Null");
            Console.WriteLine(lines[lines.Count - 1]);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this run and Save does nothing; Unity keeps them between
        /// runs.
        /// </summary>
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void Save() { }
    }

    public static class Social
    {
        // No platform service here: every report fails.
        public static void ReportScore(long score, string board, Action<bool> callback) => callback(false);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 1;
        public static Camera main => Engine.objects.Where(g => g.InPlay && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        /// <summary>
        /// Treats the camera as orthographic and unrotated and passes z through unchanged, whereas
        /// Unity takes z as the distance from the camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x * 2 - 1) * orthographicSize * aspect, (p.y * 2 - 1) * orthographicSize, p.z);
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public List<AudioClip> played = new List<AudioClip>(); // no sound device here: what it was told to play
        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip c) => played.Add(c);
    }

    public class Animator : Behaviour { }
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
    }

    public class BoxCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    // The engine's part that the hosting code calls: Run plays frames.
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public float due;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>(), toDestroy = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(MonoBehaviour b, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Action> later = new List<Action>();
        internal static float time, frameTime = 0.02f;
        static int frame;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            foreach (var list in new IList[] { objects, toDestroy, routines, invokes, later, Debug.lines })
            {
                list.Clear();
            }
            touching.Clear();
            PlayerPrefs.ints.Clear();
            time = frame = 0;
            frameTime = 0.02f;
            Time.timeScale = 1;
            Random.InitState(0);
            SceneManager.active = SceneManager.requested = null;
            AppodealAds.Unity.Api.Appodeal.Reset();
            Purchasing.Store.bought.Clear();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            frame++;
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            List<Action> due = later;
            later = new List<Action>();
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live.Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (MonoBehaviour b in live.Where(b => !b.started && b.enabled && b.gameObject.InPlay))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate and physics run once per frame, and never at timeScale 0; Unity runs
            // them as many times as fixed steps fit in the elapsed time.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics();
            }
            Broadcast("Update");
            due.ForEach(a => a());
            foreach (var call in invokes.Where(v => v.due <= time + 1e-3f).ToList())
            {
                invokes.Remove(call);
                if (call.b)
                {
                    Send(call.b, call.method);
                }
            }
            foreach (Routine r in routines.ToList())
            {
                // A routine stops only when its owner is destroyed; Unity also stops coroutines
                // when the object is deactivated.
                if (!r.owner || (r.due >= 0 ? r.due <= time + 1e-3f : r.frame < frame))
                {
                    routines.Remove(r);
                    if (r.owner)
                    {
                        Step(r);
                    }
                }
            }
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            toDestroy.ToList().ForEach(Remove);
            toDestroy.Clear();
            if (SceneManager.requested is string scene)
            {
                SceneManager.requested = null;
                objects.Where(g => g.transform.parent == null && !g.keep).ToList().ForEach(Remove);
                SceneManager.active = scene;
                SceneManager.builders[scene]();
            }
        }

        internal static void Step(Routine r)
        {
            if (r.it.MoveNext())
            {
                r.due = r.it.Current is WaitForSeconds w ? time + w.seconds : -1;
                r.frame = frame;
                routines.Add(r);
            }
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.InPlay).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.enabled && b.gameObject.InPlay)
                {
                    Send(b, message);
                }
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return m;
        }

        static void Send(MonoBehaviour b, string message, params object[] args) => Method(b.GetType(), message)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);

        static void Remove(GameObject go)
        {
            go.transform.SetParent(null);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                objects.Remove(t.gameObject);
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
            }
        }

        static void Physics()
        {
            List<Collider2D> colliders = objects.Where(g => g.InPlay).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            foreach (Rigidbody2D rb in objects.Where(g => g.InPlay).Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb && !rb.isKinematic).ToList())
            {
                rb.velocity += new Vector2(0, -9.81f) * (rb.gravityScale * Time.fixedDeltaTime);
                rb.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var touches = new List<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders.Where(c => c.GetComponent<Rigidbody2D>()))
            {
                foreach (Collider2D b in colliders.Where(c => c != a && Overlap(a, c)))
                {
                    // Only enter messages are sent, once for each newly overlapping pair, and
                    // bodies are never pushed apart. Unity also sends stay and exit messages and
                    // resolves contacts.
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    if (now.Add(pair) && !touching.Contains(pair))
                    {
                        touches.Add(pair);
                    }
                }
            }
            touching = now;
            foreach (var (a, b) in touches)
            {
                Touch(a, b);
                Touch(b, a);
            }
        }

        /// <summary>
        /// Every collider, polygons included, is treated as an axis-aligned box of its size times
        /// its scale, with no offset or rotation.
        /// </summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 d = a.transform.position - b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
            return Math.Abs(d.x) * 2 < Math.Abs(a.size.x * sa.x) + Math.Abs(b.size.x * sb.x)
                && Math.Abs(d.y) * 2 < Math.Abs(a.size.y * sa.y) + Math.Abs(b.size.y * sb.y);
        }

        static void Touch(Collider2D self, Collider2D other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
            {
                if (trigger)
                {
                    Send(b, "OnTriggerEnter2D", other);
                }
                else
                {
                    Send(b, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ToList().ForEach(a => a());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The engine reads scenes from asset files; here the hosting code registers a builder under each scene's name.
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string active, requested;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => requested = sceneName;
        public static void LoadSceneAsync(string sceneName) => requested = sceneName;
    }
}
