// Stand-in for the Unity engine, a host that can't be had here: objects and components, the frame
// loop (60 frames a simulated second), coroutines, input, time, scenes, 2D triggers, prefs kept in a
// text file, and audio as printed lines. Only what the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);
        public static Vector3 down => new Vector3(0f, -1f, 0f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
        public static Color operator -(Color p, Color q) => new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
    }

    public enum KeyCode { Escape }

    public class Object
    {
        public string name;
        /// <summary>
        /// Only a component original works here: the cast throws for a GameObject, which Unity's
        /// Instantiate also accepts.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject copy = Engine.Clone(((Component)(Object)original).gameObject, null);
            copy.transform.position = position;
            Engine.Wake();
            return (T)(Object)copy.GetComponent(original.GetType());
        }
        /// <summary>
        /// Destroy and DontDestroyOnLoad both cast to GameObject, so a component argument throws
        /// here. Unity accepts a component: Destroy removes just that component, and
        /// DontDestroyOnLoad keeps its object.
        /// </summary>
        public static void Destroy(Object obj) { Engine.doomed.Add((GameObject)obj); }
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true, kept, prefab, dead;
        internal List<Component> components = new List<Component>();
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Messages go only to this object's own components, disabled ones too. Unity sends
        /// OnEnable or OnDisable to the enabled behaviours of the object's active children as well,
        /// and skips disabled ones.
        /// </summary>
        public void SetActive(bool value) {
            if (active == value) return;
            active = value;
            SendMessage(value ? "OnEnable" : "OnDisable");
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.pending.Add(b);
            return c;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        /// <summary>
        /// A method that no component has is silently skipped here, unlike Unity's default, which
        /// logs an error for a message with no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null) {
            foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value == null ? null : new[] { value });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        Transform above;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent {
            get => above;
            set { above?.children.Remove(this); above = value; value?.children.Add(this); }
        }
        public Vector3 position {
            get => above == null ? localPosition : above.position + localPosition;
            set => localPosition = above == null ? value : value - above.position;
        }
        public void Translate(Vector3 translation) { position += translation; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(string methodName) {
            Engine.Routine r = new Engine.Routine { owner = this, name = methodName, steps = (IEnumerator)Engine.Call(this, methodName, null) };
            Engine.routines.Add(r);
            Engine.Advance(r);
        }
        public void StopCoroutine(string methodName) { Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName); }
        public void StopAllCoroutines() { Engine.routines.RemoveAll(r => r.owner == this); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A box for taps (2D Toolkit's buttons) around its object, its size in world units.</summary>
    public class BoxCollider : Behaviour
    {
        public Vector3 size;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size, offset;
        internal bool Overlaps(BoxCollider2D o) {
            Vector3 p = transform.position, q = o.transform.position;
            // Size and offset are used unscaled here, while Unity scales a BoxCollider2D by its
            // transform's scale.
            return Math.Abs(p.x + offset.x - q.x - o.offset.x) <= (size.x + o.size.x) / 2f
                && Math.Abs(p.y + offset.y - q.y - o.offset.y) <= (size.y + o.size.y) / 2f;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>No sound device here: a clip that plays prints one line, unless the volume is 0.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { Print((loop ? "music: " : "sound: ") + clip.name); }
        public void PlayOneShot(AudioClip clip) { Print("sound: " + clip.name); }
        static void Print(string line) {
            if (AudioListener.volume > 0f) Console.WriteLine(line);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Each frame is a fixed sixtieth of a second here, where Unity measures the real frame
        /// time.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
    }

    public static class Input
    {
        internal static bool down, up, escape;
        public static Vector3 mousePosition;
        /// <summary>
        /// The button number is ignored here, unlike Unity, which keeps buttons 0, 1 and 2 apart;
        /// GetKeyDown likewise ignores its key.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        public static bool GetKeyDown(KeyCode key) => escape;
    }

    /// <summary>A 640 by 960 screen, one pixel to a world unit, (0, 0) at its centre.</summary>
    public class Camera
    {
        public static Camera main = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x - 320f, position.y - 480f, position.z);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next() / (double)(int.MaxValue - 1));
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Engine.level = index; }
        public static void Quit() { Engine.quit = true; }
    }

    public static class PlayerPrefs
    {
        /// <summary>The text file that keeps the values, a key=value line each.</summary>
        public static string file = "playerprefs.txt";
        static Dictionary<string, int> Read() => !File.Exists(file) ? new Dictionary<string, int>()
            : File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int v) ? v : defaultValue;
        /// <summary>
        /// Each call rereads and rewrites the whole file, where Unity keeps prefs in memory and
        /// writes them on Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) {
            Dictionary<string, int> all = Read();
            all[key] = value;
            File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>
    /// The host's side of the engine: scenes, the frame loop and a player's input, driven by the
    /// example program and the tests.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator steps;
            public double until;
        }
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static int level = -1;
        internal static List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Action> later = new List<Action>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double clock;

        /// <summary>Destroys every object not kept across loads, then builds scene n.</summary>
        public static void Load(int n) {
            level = -1;
            foreach (GameObject o in objects.ToArray()) {
                if (!o.kept) Remove(o);
            }
            touching.Clear();
            scenes[n]();
            Wake();
        }

        /// <summary>Takes a built object and its children out of the scene: it only serves Instantiate.</summary>
        public static void Prefab(GameObject o) {
            o.prefab = true;
            objects.Remove(o);
            foreach (Transform child in o.transform.children) Prefab(child.gameObject);
        }

        public static void Run(float seconds) {
            for (int i = 0; i < Math.Round(seconds * 60f) && !quit; i++) Frame();
        }

        /// <summary>Presses at screen pixel (x, y) in one frame and lifts in the next.</summary>
        public static void Tap(float x, float y) {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.down = true;
            Frame();
            Input.down = false;
            Input.up = true;
            Frame();
            Input.up = false;
        }

        public static void Escape() {
            Input.escape = true;
            Frame();
            Input.escape = false;
        }

        public static void Frame() {
            Wake();
            clock += Time.deltaTime;
            MonoBehaviour[] live = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in live) {
                if (!b.started && Running(b)) {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in live) {
                if (b.started && Running(b)) Call(b, "Update", null);
            }
            foreach (Routine r in routines.ToArray()) {
                if (routines.Contains(r) && clock >= r.until - 1e-4) Advance(r);
            }
            iTween.Step();
            Action[] now = later.ToArray();
            later.Clear();
            foreach (Action a in now) a();
            Triggers();
            foreach (GameObject o in doomed) Remove(o);
            doomed.Clear();
            if (level >= 0) Load(level);
        }

        static bool Running(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Awake and OnEnable of the behaviours added since the last call, once their fields are set.</summary>
        internal static void Wake() {
            // Unity runs Awake as soon as a component is added or instantiated, and runs Awake and
            // OnEnable only on active objects (OnEnable only for enabled behaviours). Here both
            // wait for this call and also run on inactive or disabled ones.
            MonoBehaviour[] woken = pending.Where(b => !b.gameObject.prefab).ToArray();
            pending.Clear();
            foreach (MonoBehaviour b in woken) {
                Call(b, "Awake", null);
                Call(b, "OnEnable", null);
            }
        }

        internal static GameObject Clone(GameObject o, Transform parent) {
            GameObject copy = new GameObject(o.name) { tag = o.tag, active = o.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = o.transform.localPosition;
            copy.transform.localScale = o.transform.localScale;
            // Components are shallow copies, so a field that points into the template's hierarchy
            // still points there. Unity's Instantiate retargets such a field to the copy.
            foreach (Component c in o.components.Skip(1)) {
                Component d = c.Copy();
                d.gameObject = copy;
                copy.components.Add(d);
                if (d is MonoBehaviour b) pending.Add(b);
            }
            foreach (Transform child in o.transform.children) Clone(child.gameObject, copy.transform);
            return copy;
        }

        static void Remove(GameObject o) {
            if (o.dead) return;
            o.dead = true;
            o.SendMessage("OnDisable");
            objects.Remove(o);
            routines.RemoveAll(r => r.owner.gameObject == o);
            foreach (Transform child in o.transform.children) Remove(child.gameObject);
        }

        internal static void Advance(Routine r) {
            if (!r.steps.MoveNext()) {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.until = clock + (wait == null ? 0f : wait.seconds);
        }

        /// <summary>OnTriggerEnter2D to the scripts of both objects when two enabled boxes begin to overlap.</summary>
        static void Triggers() {
            BoxCollider2D[] boxes = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToArray();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++) {
                for (int j = i + 1; j < boxes.Length; j++) {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    // Any two enabled boxes trigger here, while Unity also needs a Rigidbody2D on
                    // one of them and at least one box marked as a trigger.
                    if (!a.Overlaps(b) || !now.Add((a, b)) || touching.Contains((a, b))) continue;
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
            }
            touching = now;
        }

        /// <summary>Calls a component's method by name, private ones too, as the engine does; none there, nothing.</summary>
        internal static object Call(object target, string name, object[] args) {
            (Type, string) key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m)) {
                methods[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
