// A plain stand-in for the Unity engine, not the engine: only the members the scripts, the start and
// the tests call, doing the engine's work for real (frames, coroutines, scaled time, 2D physics and
// its messages, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50, M = 109, Mouse0 = 323 }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        internal static double time; // scaled time since the start
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && down.Contains(KeyCode.Mouse0);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>
        /// NextDouble is below 1, so max itself is never returned here, whereas Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public class Object
    {
        public string name;

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// The copy always starts active, even from an inactive original, whereas Unity's copy
        /// keeps the original's active state.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components) copy.Attach(c.Copy());
            return copy;
        }

        public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public void Translate(Vector3 translation) => position += translation;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) { this.name = name; Engine.objects.Add(this); }
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;

        internal void Step()
        {
            if (routine.MoveNext()) resumeAt = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            else Engine.coroutines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5, aspect = 16f / 9;
        /// <summary>
        /// Returns the first active camera whatever its tag, whereas Unity's Camera.main only finds
        /// a camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        internal float velocity; // vertical, units per second
        internal List<GameObject> touching = new List<GameObject>(), inside = new List<GameObject>();
    }

    /// <summary>The player loop: one frame, as the engine runs it.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void Frame(float seconds, params KeyCode[] keys)
        {
            Input.down = new HashSet<KeyCode>(keys);
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours.Where(b => b.gameObject.activeSelf)) Call(b, "Update");

            // A coroutine on an inactive object is only skipped here and resumes once the object
            // is shown again, whereas Unity stops it when the object is deactivated.
            foreach (var c in coroutines.ToList()) // due once their wait is up, give or take float rounding
                if (coroutines.Contains(c) && c.owner.gameObject.activeSelf && Time.time >= c.resumeAt - 1e-4) c.Step();

            // Physics runs once per frame with the frame's scaled deltaTime, after Update and
            // coroutines, whereas Unity steps physics at a fixed interval before Update.
            if (Time.deltaTime > 0) foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) Move(body);

            foreach (var o in destroyed)
            {
                objects.Remove(o);
                coroutines.RemoveAll(c => c.owner.gameObject == o);
            }
            destroyed.Clear();

            if (SceneManagement.SceneManager.pending is int index)
            {
                SceneManagement.SceneManager.pending = null;
                objects.Clear();
                coroutines.Clear();
                SceneManagement.SceneManager.scenes[index].build();
            }
        }

        // Falls with gravityScale, stops against solid colliders on the side of least overlap, and
        // sends the contact and trigger messages.
        static void Move(Rigidbody2D body)
        {
            var t = body.transform;
            body.velocity -= 9.81f * body.gravityScale * Time.deltaTime;
            t.position += new Vector3(0, body.velocity * Time.deltaTime, 0);
            var touching = new List<GameObject>();
            var inside = new List<GameObject>();
            foreach (var other in Object.FindObjectsOfType<Collider2D>().Where(c => c.gameObject != body.gameObject))
            {
                var o = other.transform;
                float dx = t.position.x - o.position.x, dy = t.position.y - o.position.y;
                float overlapX = (t.localScale.x + o.localScale.x) / 2 - Math.Abs(dx);
                float overlapY = (t.localScale.y + o.localScale.y) / 2 - Math.Abs(dy);
                if (overlapX <= 0 || overlapY <= 0) continue;
                if (other.isTrigger)
                {
                    inside.Add(other.gameObject);
                    // No OnTriggerExit2D is ever sent here, unlike Unity, which sends it when the
                    // body leaves the trigger.
                    if (!body.inside.Contains(other.gameObject)) Send(body.gameObject, "OnTriggerEnter2D", other);
                    continue;
                }
                if (overlapY <= overlapX) { t.position += new Vector3(0, Math.Sign(dy) * overlapY, 0); body.velocity = 0; }
                else t.position += new Vector3(Math.Sign(dx) * overlapX, 0, 0);
                touching.Add(other.gameObject);
                if (!body.touching.Contains(other.gameObject)) Send(body.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
            }
            foreach (var gone in body.touching.Except(touching)) Send(body.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = gone });
            body.touching = touching;
            body.inside = inside;
        }

        // Unity calls its messages by name, private or public.
        static void Call(MonoBehaviour b, string message, params object[] args) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

        static void Send(GameObject target, string message, object arg)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>()) Call(b, message, arg);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build settings: each scene's name and what builds its objects.</summary>
        public static List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        internal static int? pending;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);
    }
}
