// A plain stand-in for the Unity engine, not the engine: only the members that the game's scripts and
// the example host call, a frame loop that the host runs, and scene loading that the host's builder fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The stand-in's world: the objects of the loaded scenes, the frame loop and scene loading.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Steps called once a frame until they answer false (the tweens).</summary>
        public static readonly List<Func<bool>> everyFrame = new List<Func<bool>>();
        public static int frame;
        public static bool quit;
        internal static int? sceneToLoad;
        static Action<int> buildScene;

        /// <summary>Destroys all that is left of a run before, then loads scene 0 through the host's builder.</summary>
        public static void Start(Action<int> sceneBuilder)
        {
            objects.ForEach(o => o.keep = false);
            everyFrame.Clear();
            frame = 0;
            quit = false;
            buildScene = sceneBuilder;
            Load(0);
        }

        /// <summary>One frame: Start for new behaviours, the host's input (taps, trigger hits), Update,
        /// due Invokes and coroutines, tweens, then a scene load asked for during the frame.</summary>
        public static void Frame(Action input = null)
        {
            frame++;
            foreach (MonoBehaviour b in Running())
            {
                if (!b.started) { b.started = true; b.Call("Start"); }
            }
            if (input != null) input();
            foreach (MonoBehaviour b in Running()) b.Call("Update");
            foreach (MonoBehaviour b in Running()) b.RunTimers();
            everyFrame.RemoveAll(step => !step());
            Input.down = Input.up = false;
            if (sceneToLoad != null) Load(sceneToLoad.Value);
        }

        // Lazy over a snapshot, so that an object deactivated or destroyed during the loop is passed over.
        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>()
                .Where(b => b.gameObject.activeInHierarchy);
        }

        static void Load(int buildIndex)
        {
            sceneToLoad = null;
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.keep).ToArray()) Object.Destroy(o);
            SceneManagement.SceneManager.active.buildIndex = buildIndex;
            buildScene(buildIndex);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>The object and its children leave the scene.</summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            List<GameObject> tree = gameObject.Tree();
            gameObject.SetActive(false);
            Engine.objects.RemoveAll(tree.Contains);
        }

        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).keep = true; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            List<GameObject> tree = Tree();
            bool[] was = tree.Select(o => o.activeInHierarchy).ToArray();
            active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (was[i] == tree[i].activeInHierarchy) continue;
                foreach (Component c in tree[i].components.ToArray())
                {
                    if (value) c.Enable(); else c.Disable();
                }
            }
        }

        /// <summary>Awake at once, OnEnable when the object is active.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) behaviour.Call("Awake");
            if (activeInHierarchy) component.Enable();
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
        }

        /// <summary>This object and all below it.</summary>
        internal List<GameObject> Tree() { return Engine.objects.Where(o => o.transform.IsChildOf(transform)).ToList(); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        internal virtual void Enable() { }
        internal virtual void Disable() { }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 position, localScale = new Vector3(1, 1, 1);
        public bool IsChildOf(Transform other) { return this == other || parent != null && parent.IsChildOf(other); }
    }

    public class MonoBehaviour : Component
    {
        class Timer { public float due; public string method; public IEnumerator routine; }

        internal bool started;
        readonly List<Timer> timers = new List<Timer>();

        public void Invoke(string methodName, float time) { timers.Add(new Timer { due = Time.time + time, method = methodName }); }

        /// <summary>Runs to the first yield now, then on in the frames its WaitForSeconds ask for.</summary>
        public void StartCoroutine(string methodName) { Step(new Timer { routine = (IEnumerator)Call(methodName) }); }

        void Step(Timer timer)
        {
            timers.Remove(timer);
            if (!timer.routine.MoveNext() || !gameObject.activeInHierarchy) return;
            WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
            timer.due = Time.time + (wait == null ? 0 : wait.seconds);
            timers.Add(timer);
        }

        internal void RunTimers()
        {
            foreach (Timer timer in timers.Where(t => t.due <= Time.time).ToArray())
            {
                if (!gameObject.activeInHierarchy) return;
                if (timer.routine != null) Step(timer);
                else { timers.Remove(timer); Call(timer.method); }
            }
        }

        // A coroutine stops when its object is deactivated or destroyed.
        internal override void Disable() { timers.RemoveAll(t => t.routine != null); }
        internal override void Enable() { Call("OnEnable"); }

        internal object Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method == null ? null : method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Collider : Component { }
    public class Camera : Component { }
    public class CanvasGroup : Component { public float alpha = 1; }

    /// <summary>Plays when its object is activated, and is alive until its duration has passed.</summary>
    public class ParticleSystem : Component
    {
        public float duration;
        float playedAt;
        internal override void Enable() { playedAt = Time.time; }

        public bool IsAlive(bool withChildren)
        {
            return Time.time < playedAt + duration || withChildren && gameObject.Tree()
                .Select(o => o.GetComponent<ParticleSystem>()).Any(p => p != null && p != this && p.IsAlive(false));
        }
    }

    /// <summary>The sound device's stand-in: it logs the clip it would play.</summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log("sound: " + clip.name); }
    }

    public class AudioClip : Object { }

    /// <summary>The pointer (a touch, as Unity maps it to the mouse), set by the host for the frame.</summary>
    public static class Input
    {
        public static bool down, up;
        public static Vector3 mousePosition;
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    /// <summary>Ints kept in a plain text file, written at each change: playerprefs.txt in the working
    /// directory, or the file that PLAYERPREFS names.</summary>
    public static class PlayerPrefs
    {
        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

        static Dictionary<string, int> Load()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, int>();
            return File.ReadAllLines(FilePath).Where(l => l.Contains('=')).Select(l => l.Split('='))
                .ToDictionary(kv => kv[0], kv => int.Parse(kv[1]));
        }

        public static int GetInt(string key)
        {
            int value;
            Load().TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        /// <summary>One frame of a critically damped spring toward target that settles in about
        /// smoothTime, solved exactly over the frame; currentVelocity carries on between calls.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float omega = 2f / smoothTime, decay = (float)Math.Exp(-omega * Time.deltaTime);
            Vector3 offset = current - target, drift = (currentVelocity + offset * omega) * Time.deltaTime;
            currentVelocity = (currentVelocity - drift * omega) * decay;
            return target + (offset + drift) * decay;
        }

        public override string ToString() { return "(" + string.Join(", ", new[] { x, y, z }.Select(v => Math.Round(v, 2) + 0)) + ")"; }
    }

    public static class Time
    {
        public static readonly float deltaTime = 1f / 60;
        public static float time { get { return Engine.frame * deltaTime; } }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>Asks the host to end.</summary>
        public static void Quit() { Engine.quit = true; }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Button : Component { public Action onClick; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        internal static Scene active;
        public static Scene GetActiveScene() { return active; }
        /// <summary>The load happens at the end of the frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.sceneToLoad = sceneBuildIndex; }
    }
}
