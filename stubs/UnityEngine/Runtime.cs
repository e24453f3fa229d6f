// A plain stand-in for the Unity engine: time, input, the application, scene loading and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static int renderedFrameCount;
        internal static float time, unscaledTime;

        /// <summary>
        /// Every frame lasts exactly 1/60 second here, however much time really passes; Unity
        /// measures the real frame time.
        /// </summary>
        public static float unscaledDeltaTime => 1 / 60f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    public enum KeyCode { W, A, S, D, Q, R, Space, Escape, Mouse0 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        internal static Vector2 mouse, nextMouse;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
        /// <summary>
        /// The button number is ignored and every button reads the Mouse0 key, where Unity tells
        /// buttons 0, 1 and 2 apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0);
        public static float GetAxisRaw(string axis) => GetAxis(axis);

        /// <summary>
        /// Keys give -1, 0 or 1 at once with no smoothing, so GetAxis equals GetAxisRaw here;
        /// Unity's GetAxis eases keyboard axes toward those values.
        /// </summary>
        public static float GetAxis(string axis) => axis switch
        {
            "Horizontal" => Pair(KeyCode.D, KeyCode.A),
            "Vertical" => Pair(KeyCode.W, KeyCode.S),
            "Mouse X" => mouse.x,
            "Mouse Y" => mouse.y,
            _ => throw new ArgumentException("no axis " + axis)
        };

        static float Pair(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        internal static bool quitting;

        /// <summary>
        /// Quit only sets the flag that Engine.quit reads, and frames go on until the host stops
        /// calling Frame, whereas Unity closes the player.
        /// </summary>
        public static void Quit() => quitting = true;
    }

    // The host's side, what Unity's player does: for the example and the tests only.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int? loading;
        internal static int sceneIndex;
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<GameObject, float> dying = new Dictionary<GameObject, float>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool quit => Application.quitting;

        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;

        // Loads afresh: time, frames, time scale, input and the quit request start over.
        public static void Load(int buildIndex)
        {
            Time.time = Time.unscaledTime = Time.renderedFrameCount = 0;
            Time.timeScale = 1;
            Input.held.Clear();
            Hold(0, 0);
            Application.quitting = false;
            loading = null;
            Build(buildIndex);
        }

        // What the player holds from the next frame on.
        public static void Hold(float mouseX, float mouseY, params KeyCode[] keys)
        {
            Input.next = new HashSet<KeyCode>(keys);
            Input.nextMouse = new Vector2(mouseX, mouseY);
        }

        public static void Frame()
        {
            Input.last = Input.held;
            Input.held = Input.next;
            Input.mouse = Input.nextMouse;
            MonoBehaviour[] behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            // Only Start, Update, LateUpdate and OnDestroy are ever called; Unity also calls
            // Awake, OnEnable and OnDisable, which never run here.
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
                if (Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started))
                if (Live(b))
                    Call(b, "Update");
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
                if (agent.enabled)
                    agent.Walk();
            foreach (MonoBehaviour b in behaviours.Where(b => b.started))
                if (Live(b))
                    Call(b, "LateUpdate");
            foreach (GameObject gone in dying.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
                Remove(gone);
            if (loading is int index)
            {
                loading = null;
                Build(index);
            }
            Time.time += Time.deltaTime;
            Time.unscaledTime += Time.unscaledDeltaTime;
            Time.renderedFrameCount++;
        }

        internal static void Destroy(GameObject obj, float t)
        {
            if (!dying.TryGetValue(obj, out float due) || due > Time.time + t)
                dying[obj] = Time.time + t;
        }

        static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        static void Build(int index)
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList())
                Remove(o);
            sceneIndex = index;
            builders[index]();
        }

        // The object leaves the scene with its children.
        static void Remove(GameObject gone)
        {
            foreach (GameObject o in objects.Where(o => Under(o.transform, gone)).ToList())
            {
                objects.Remove(o);
                dying.Remove(o);
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
                    Call(b, "OnDestroy");
            }
        }

        static bool Under(Transform t, GameObject root) => t != null && (t.gameObject == root || Under(t.parent, root));

        static void Call(MonoBehaviour b, string name)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The scene is built again at the end of this frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.loading = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
    }
}
