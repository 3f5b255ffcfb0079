// Stand-in for the Unity engine (namespace UnityEngine). It is not the engine: it holds only the
// members the game's scripts call, and the host's side that a loaded scene and the engine's player
// loop do (new GameObject, AddComponent, parenting, tags and layers, placeholder clips and sprites,
// box colliders). Engine.RunFrame and Engine.Clear are this stand-in's own calls, not engine APIs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        /// <summary>
        /// Degrees between two directions; with a zero vector it is NaN, which no comparison accepts.
        /// </summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            double cos = (from.x * to.x + from.y * to.y + from.z * to.z) / ((double)from.magnitude * to.magnitude);
            return (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    /// <summary>Rotations are not kept: a Transform faces by its up vector alone.</summary>
    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is exclusive.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator routine;
        private int frame;
        private float resumeAt;
        internal bool done;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        /// <summary>null waits for the next frame, WaitForSeconds until that much frame time passed.</summary>
        internal bool Due => Time.frameCount > frame && Time.time >= resumeAt;

        internal void Resume()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            frame = Time.frameCount;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string name;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        /// <summary>On an active object a script wakes at once: Awake, then OnEnable.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf && component is MonoBehaviour script)
            {
                script.Wake();
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Activating wakes the scripts; deactivating calls OnDisable and stops their coroutines.</summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            activeSelf = value;
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                if (value)
                {
                    script.Wake();
                }
                else
                {
                    if (script.enabled)
                    {
                        script.Send("OnDisable");
                    }
                    script.StopAllCoroutines();
                }
            }
        }

        public static GameObject Find(string name) => all.FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private readonly List<Coroutine> coroutines = new List<Coroutine>();
        private bool awake;
        internal bool started;

        /// <summary>Runs the routine up to its first yield at once, then on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        public void StopAllCoroutines()
        {
            coroutines.ForEach(c => c.done = true);
            coroutines.Clear();
        }

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            if (enabled)
            {
                Send("OnEnable");
            }
        }

        internal void ResumeCoroutines()
        {
            foreach (var coroutine in coroutines.ToList())
            {
                if (!coroutine.done && coroutine.Due)
                {
                    coroutine.Resume();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Calls a message method by name, private ones too, as the engine does.</summary>
        internal void Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    /// <summary>A child's position follows its parent's; scale and facing are the object's own.</summary>
    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parent;
        private Vector3 worldPosition;
        private Vector3 facing = Vector3.up;

        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var delta = value - worldPosition;
                worldPosition = value;
                children.ForEach(c => c.position += delta);
            }
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 up { get => facing; set => facing = value.normalized; }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    /// <summary>A blank placeholder clip of the given length in seconds.</summary>
    public class AudioClip
    {
        public AudioClip(float length) { this.length = length; }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>A blank placeholder image.</summary>
    public class Sprite
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>An axis-aligned box of size x by y around its object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics2D
    {
        internal static List<BoxCollider2D> Colliders() => GameObject.all.Where(o => o.activeSelf)
            .SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();

        /// <summary>The first enabled collider on one of the mask's layers that the circle touches.</summary>
        public static Collider2D OverlapCircle(Vector3 point, float radius, LayerMask layerMask) => Colliders().FirstOrDefault(c =>
        {
            float dx = Math.Max(Math.Abs(point.x - c.transform.position.x) - c.size.x / 2, 0);
            float dy = Math.Max(Math.Abs(point.y - c.transform.position.y) - c.size.y / 2, 0);
            return (layerMask.value & (1 << c.gameObject.layer)) != 0 && dx * dx + dy * dy <= radius * radius;
        });

        internal static bool Overlap(BoxCollider2D a, BoxCollider2D b) =>
            Math.Abs(a.transform.position.x - b.transform.position.x) <= (a.size.x + b.size.x) / 2 &&
            Math.Abs(a.transform.position.y - b.transform.position.y) <= (a.size.y + b.size.y) / 2;
    }

    /// <summary>
    /// The host's part, this stand-in's own calls and not engine APIs: a frame of the player loop,
    /// and emptying the world before another scene is built.
    /// </summary>
    public static class Engine
    {
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static void Clear()
        {
            GameObject.all.Clear();
            touching.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
        }

        /// <summary>
        /// Start once for scripts not yet started, trigger messages, Update, then coroutines; only
        /// on active objects, and Start and Update only on enabled scripts.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            var scripts = GameObject.all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                if (script.gameObject.activeSelf && script.enabled)
                {
                    script.started = true;
                    script.Send("Start");
                }
            }
            Triggers();
            foreach (var script in scripts)
            {
                if (script.gameObject.activeSelf && script.enabled)
                {
                    script.Send("Update");
                }
            }
            foreach (var script in scripts)
            {
                if (script.gameObject.activeSelf)
                {
                    script.ResumeCoroutines();
                }
            }
        }

        /// <summary>Enter and exit go to the scripts of both objects when two colliders start or stop touching.</summary>
        private static void Triggers()
        {
            var colliders = Physics2D.Colliders();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; ++i)
            {
                for (int j = i + 1; j < colliders.Count; ++j)
                {
                    if (Physics2D.Overlap(colliders[i], colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
            {
                Trigger("OnTriggerEnter2D", pair);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                Trigger("OnTriggerExit2D", pair);
            }
            touching = now;
        }

        private static void Trigger(string message, (BoxCollider2D a, BoxCollider2D b) pair)
        {
            pair.a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send(message, pair.b));
            pair.b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send(message, pair.a));
        }
    }
}
