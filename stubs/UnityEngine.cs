// Stand-in for the Unity 5 engine and its UI: the members that the scripts, player/ and the tests
// call, and the frame loop, scenes and coroutines of the Unity player. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Any non-null reference is true here; Unity's test also gives false for a destroyed
        /// object.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        /// <summary>
        /// The copy keeps the original's name, where Unity adds "(Clone)".
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject g = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = g.Copy(null);
            if (original is Component)
                return (T)(Object)copy.components[g.components.IndexOf(original as Component)];
            return copy as T;
        }

        /// <summary>
        /// The rotation argument is ignored, where Unity applies it.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original as GameObject);
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag; Unity would also call OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// No Awake or OnEnable runs here, unlike Unity; Engine.Frame calls Start later.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is Transform)
            {
                components.Remove(transform);
                transform = c as Transform;
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Includes components on inactive children, which Unity leaves out by default.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Matches the exact name only; Unity also reads a name containing "/" as a path.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToList().SelectMany(g => g.Tree()));
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = components.ConvertAll(c => c.CopyTo(copy));
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<GameObject>();
            copy.transform.parent = parent;
            foreach (GameObject child in transform.children)
                child.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal Component CopyTo(GameObject g)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unlike Unity, no Coroutine is returned, and the routine belongs to no object, so
        /// deactivating the object does not stop it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        float angle;
        Transform p;
        internal List<GameObject> children = new List<GameObject>();

        public Transform parent
        {
            get { return p; }
            set
            {
                (p == null ? Engine.roots : p.children).Remove(gameObject);
                p = value;
                (p == null ? Engine.roots : p.children).Add(gameObject);
            }
        }

        float rotation
        {
            get { return p == null ? angle : angle + p.rotation; }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (p == null)
                    return localScale;
                Vector3 s = p.lossyScale;
                return new Vector3(localScale.x * s.x, localScale.y * s.y, localScale.z * s.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (p == null)
                    return localPosition;
                Vector3 s = p.lossyScale;
                return p.position + Turn(localPosition.x * s.x, localPosition.y * s.y, localPosition.z, p.rotation);
            }
            set
            {
                if (p == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 o = p.position, s = p.lossyScale;
                Vector3 v = Turn(value.x - o.x, value.y - o.y, value.z - o.z, -p.rotation);
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z);
            }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, (rotation % 360 + 360) % 360); }
            set { angle = value.z - (p == null ? 0 : p.rotation); }
        }

        /// <summary>
        /// Only the z angle turns; x and y are dropped, unlike Unity.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            angle += zAngle;
        }

        public void Translate(Vector3 translation)
        {
            position = position + Turn(translation.x, translation.y, translation.z, rotation);
        }

        static Vector3 Turn(float x, float y, float z, float degrees)
        {
            double a = degrees * Math.PI / 180;
            return new Vector3((float)(x * Math.Cos(a) - y * Math.Sin(a)), (float)(x * Math.Sin(a) + y * Math.Cos(a)), z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            if (distance <= maxDistanceDelta || distance == 0)
                return target;
            float k = maxDistanceDelta / distance;
            return new Vector3(current.x + dx * k, current.y + dy * k, current.z + dz * k);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Empty body: no animator state changes, unlike Unity.
        /// </summary>
        public void SetTrigger(string name)
        {
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class AudioSource
    {
        /// <summary>
        /// Prints the clip name instead of playing it, and prints nothing while AudioListener.pause
        /// is set.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (!AudioListener.pause)
                Console.WriteLine("Sound: " + clip.name);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds)
        {
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WWW
    {
        Task<string> task;

        public WWW(string url)
        {
            task = new HttpClient().GetStringAsync(url);
        }

        public string text
        {
            get { return task.IsCompletedSuccessfully ? task.Result : ""; }
        }

        public string error
        {
            get { return task.IsFaulted ? task.Exception.InnerException.Message : null; }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }

        // Waits at most one frame's real time, so that a download ends within the frames it takes.
        internal bool Done()
        {
            ((IAsyncResult)task).AsyncWaitHandle.WaitOne(20);
            return task.IsCompleted;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        internal static double now, real;

        public static float time
        {
            get { return (float)now; }
        }

        /// <summary>
        /// Fixed at 0.02 s times timeScale; Unity's varies with the real frame time.
        /// </summary>
        public static float deltaTime
        {
            get { return 0.02f * timeScale; }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static KeyCode? held;

        /// <summary>
        /// Input.held is cleared at the end of every frame, so a key reads as held for one frame
        /// only, unlike a key held down in Unity.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return held == key;
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        public static void LoadLevel(string name)
        {
            Engine.next = name;
        }

        public static void LoadLevel(int index)
        {
            Engine.next = Engine.scenes.GetAt(index).Key;
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.Behaviours())
                Engine.Call(b, "OnApplicationQuit");
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        /// <summary>
        /// Unity keeps prefs in platform storage; here they are key=value lines in a file in the
        /// working directory, rewritten by every Set.
        /// </summary>
        static Dictionary<string, string> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).Where(kv => kv.Length == 2).ToDictionary(kv => kv[0], kv => kv[1])
            : new Dictionary<string, string>();

        public static string GetString(string key)
        {
            return prefs.GetValueOrDefault(key, "");
        }

        public static int GetInt(string key)
        {
            int value;
            int.TryParse(GetString(key), out value);
            return value;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(kv => kv.Key + "=" + kv.Value));
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void DeleteAll()
        {
            prefs.Clear();
            File.Delete(file);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name, not a device identifier as in Unity.
        /// </summary>
        public static readonly string deviceUniqueIdentifier = Environment.MachineName;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds only a .json file under Resources beside the program and returns it as a
        /// TextAsset; Unity loads any asset type.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    // The player's loop: scenes, frames of 0.02 s, callbacks by name, coroutines and trigger contacts.
    public static class Engine
    {
        public static OrderedDictionary<string, Action> scenes = new OrderedDictionary<string, Action>();
        public static List<GameObject> roots = new List<GameObject>();
        public static bool quit;
        internal static string next;
        static List<Routine> routines = new List<Routine>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static int frame;

        class Routine
        {
            public IEnumerator body;
            public object wait;
            public double until;
            public int frame;
        }

        public static void Load(string name)
        {
            Action build = scenes[name];
            roots = new List<GameObject>();
            routines.Clear();
            started.Clear();
            contacts.Clear();
            Application.loadedLevelName = name;
            build();
        }

        public static List<GameObject> Objects()
        {
            return roots.ToList().SelectMany(g => g.Tree()).ToList();
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return Objects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        public static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || !b.enabled || !b.gameObject.activeInHierarchy)
                return;
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Print(e.InnerException);
            }
        }

        public static void Send(GameObject g, string method, params object[] args)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                Call(b, method, args);
        }

        static void Print(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }

        /// <summary>
        /// Unlike Unity, FixedUpdate runs exactly once per frame, and not at all while timeScale is
        /// 0.
        /// </summary>
        public static void Frame()
        {
            frame++;
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all)
                if (b.enabled && b.gameObject.activeInHierarchy && started.Add(b))
                    Call(b, "Start");
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour b in all)
                    Call(b, "FixedUpdate");
                Touch();
            }
            foreach (MonoBehaviour b in all)
                Call(b, "Update");
            foreach (Routine r in routines.ToList())
                if (r.frame < frame && (r.wait is WWW ? (r.wait as WWW).Done() : Clock(r.wait) >= r.until))
                    Step(r);
            Time.now += 0.02 * Time.timeScale;
            Time.real += 0.02;
            Input.held = null;
            if (next != null)
            {
                string name = next;
                next = null;
                Load(name);
            }
        }

        /// <summary>
        /// Only CircleCollider2D pairs are tested and only OnTriggerEnter2D is sent; Unity also
        /// needs a Rigidbody2D and sends stay and exit messages.
        /// </summary>
        static void Touch()
        {
            List<CircleCollider2D> all = Objects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<CircleCollider2D>()).Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    CircleCollider2D a = all[i], b = all[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    float dx = pa.x - pb.x, dy = pa.y - pb.y;
                    float r = a.radius * Math.Abs(a.transform.lossyScale.x) + b.radius * Math.Abs(b.transform.lossyScale.x);
                    if (dx * dx + dy * dy >= r * r)
                        continue;
                    touching.Add((a, b));
                    if (contacts.Contains((a, b)))
                        continue;
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            contacts = touching;
        }

        internal static void StartCoroutine(IEnumerator body)
        {
            Routine r = new Routine { body = body };
            routines.Add(r);
            Step(r);
        }

        static double Clock(object wait)
        {
            return wait is WaitForSecondsRealtime ? Time.real : Time.now;
        }

        static void Step(Routine r)
        {
            try
            {
                if (r.body.MoveNext())
                {
                    r.frame = frame;
                    r.wait = r.body.Current;
                    // WaitForEndOfFrame waits for the next frame here, as null does; Unity resumes
                    // it at the end of the same frame.
                    r.until = Clock(r.wait) + (r.wait is WaitForSeconds ? (r.wait as WaitForSeconds).seconds : 0);
                    return;
                }
            }
            catch (Exception e)
            {
                Print(e);
            }
            routines.Remove(r);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text = "";
        public int fontSize;
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
    }
}
