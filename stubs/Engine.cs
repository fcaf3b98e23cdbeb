// Stand-in for the Unity engine, which does not run here: the members that the game's scripts call,
// with the work behind them, and the frame loop that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Num = System.Numerics;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool alive = true, kept;

        public static implicit operator bool(Object o) => o != null && o.alive;
        /// <summary>
        /// Destroy on a component removes nothing in this stub, since only objects are checked at
        /// frame end; Unity removes that component.
        /// </summary>
        public static void Destroy(Object o) => Engine.doomed.Add(o);
        public static void DestroyObject(Object o) => Destroy(o);
        public static void DontDestroyOnLoad(Object o) => o.kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal bool shown => Engine.Lineage(this).All(g => g.activeSelf);
        /// <summary>
        /// Only sets the flag here; Unity also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// Awake waits for the next Frame in this stub, whereas Unity runs it inside AddComponent
        /// on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.shown && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => Engine.Lineage(gameObject).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>Position and rotation are kept in world space; parent only nests objects.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Each later step runs one frame after the last whatever the routine yields, unlike Unity,
        /// which waits on a yielded WaitForSeconds. This stub also returns no Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new(1, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : default;
        internal Num.Vector3 N => new(x, y, z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        Quaternion(Num.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
        Num.Quaternion N => new(x, y, z, w);
        public static Quaternion identity => new(Num.Quaternion.Identity);
        /// <summary>Degrees, applied about Z, then X, then Y.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            new(Num.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new(Num.Quaternion.Lerp(a.N, b.N, Math.Clamp(t, 0, 1)));
        /// <summary>The rotation that turns Z to forward, keeping Y up.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            var z = Num.Vector3.Normalize(forward.N);
            var x = Num.Vector3.Normalize(Num.Vector3.Cross(Num.Vector3.UnitY, z));
            var y = Num.Vector3.Cross(z, x);
            return new(Num.Quaternion.CreateFromRotationMatrix(new(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.N * b.N);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = Num.Vector3.Transform(v.N, q.N);
            return new(r.X, r.Y, r.Z);
        }
    }

    /// <summary>What Unity does for a built game: loads scenes by build index and runs frames.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly HashSet<Object> doomed = new();
        internal static readonly List<(MonoBehaviour by, IEnumerator routine)> coroutines = new();
        static readonly HashSet<(Rigidbody, Collider)> inside = new();
        /// <summary>The build: what builds each scene, by build index.</summary>
        internal static Action[] scenes = Array.Empty<Action>();
        internal static int? pending;
        internal static bool quit;

        internal static IEnumerable<GameObject> Lineage(GameObject g)
        {
            for (var t = g.transform; t != null; t = t.parent) yield return t.gameObject;
        }

        static List<T> Shown<T>() => objects.Where(g => g.shown).SelectMany(g => g.components).OfType<T>().ToList();

        /// <summary>Removes the objects for which gone holds of them or of a parent.</summary>
        static void Remove(Func<GameObject, bool> gone)
        {
            foreach (var g in objects.Where(g => Lineage(g).Any(gone)).ToList())
            {
                objects.Remove(g);
                g.alive = false;
                g.components.ForEach(c => c.alive = false);
            }
            coroutines.RemoveAll(c => !c.by.alive);
            inside.RemoveWhere(p => !p.Item1.alive || !p.Item2.alive);
        }

        internal static void Reset()
        {
            Remove(g => true);
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            pending = null;
            quit = false;
        }

        /// <summary>Calls a script's method by name, as the engine sends messages, when it has one.
        /// An exception in it is printed and the caller goes on.</summary>
        internal static void Send(MonoBehaviour script, string method, params object[] args)
        {
            var m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(script, args); }
            catch (Exception e)
            {
                var error = e.InnerException ?? e;
                Console.WriteLine($"{script.GetType().Name}.{method}: {error.GetType().Name}: {error.Message}");
            }
        }

        internal static void Frame()
        {
            if (pending is int index)
            {
                pending = null;
                Remove(g => g.transform.parent == null && !g.kept);
                Application.loadedLevel = index;
                scenes[index]();
            }
            var scripts = Shown<MonoBehaviour>();
            foreach (var s in scripts.Where(s => !s.awoken)) { s.awoken = true; Send(s, "Awake"); }
            foreach (var s in scripts.Where(s => s.enabled && !s.started)) { s.started = true; Send(s, "Start"); }
            var triggers = Shown<Collider>();
            foreach (var body in Shown<Rigidbody>())
            {
                if (!body.isKinematic) body.transform.position += body.velocity * Time.deltaTime;
                // OnTriggerEnter goes only to the body's scripts and needs no collider on the body
                // in this stub. Unity also tells the trigger's scripts and needs colliders on
                // both.
                foreach (var trigger in triggers.Where(c => c.gameObject != body.gameObject))
                {
                    if (Vector3.Distance(body.transform.position, trigger.transform.position) > trigger.radius) inside.Remove((body, trigger));
                    else if (inside.Add((body, trigger)))
                        foreach (var s in body.gameObject.components.OfType<MonoBehaviour>()) Send(s, "OnTriggerEnter", trigger);
                }
            }
            foreach (var s in Shown<MonoBehaviour>().Where(s => s.enabled && s.started)) Send(s, "Update");
            foreach (var c in coroutines.ToList())
                if (c.by.enabled && c.by.gameObject.shown && !c.routine.MoveNext()) coroutines.Remove(c);
            Remove(doomed.Contains);
            doomed.Clear();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Always 0.02 times timeScale here, while Unity's follows real frame time.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index)
        {
            if (index >= 0 && index < Engine.scenes.Length) Engine.pending = index;
            else Console.WriteLine($"scene {index} is not in the build");
        }
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>Kept for the run only.</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, int> values = new();
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { Escape, LeftArrow, RightArrow }

    public static class Input
    {
        /// <summary>The key held down for this frame.</summary>
        internal static KeyCode? down;
        public static bool GetKeyDown(KeyCode key) => down == key;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    /// <summary>A trigger sphere of radius around its object.</summary>
    public class Collider : Component
    {
        public float radius = 1;
    }

    public class CharacterController : Component
    {
        /// <summary>Never below the ground at y = 0.</summary>
        public void Move(Vector3 motion)
        {
            var p = transform.position + motion;
            p.y = Math.Max(p.y, 0);
            transform.position = p;
        }
    }

    public class Animator : Behaviour
    {
        internal readonly SortedDictionary<string, bool> flags = new();
        public void SetBool(string name, bool value) => flags[name] = value;
    }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { public Sprite sprite; }
    public class Button : Behaviour { }
    public class Slider : Behaviour { public float value; }
}
