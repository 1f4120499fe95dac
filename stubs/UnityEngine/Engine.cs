// Stand-in for the Unity engine: the scene's frame loop, messages, input, time and camera.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does between scripts: holds the live objects in creation order and runs
    /// frames. The player calls it.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static readonly List<GameObject> toDestroy = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Takes an object and its children out of the scene, to serve as a prefab.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (GameObject g in Hierarchy(root)) g.inScene = false;
            return root;
        }

        internal static List<GameObject> Hierarchy(GameObject root)
        {
            List<GameObject> all = new List<GameObject> { root };
            for (int i = 0; i < all.Count; i++) all.AddRange(all[i].transform.children.Select(t => t.gameObject));
            return all;
        }

        private static bool Live(Component c) => !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy;

        /// <summary>Live components of a type on active objects, in creation order.</summary>
        public static List<Object> Find(Type type) => components.Where(c => type.IsInstanceOfType(c) && Live(c)).Cast<Object>().ToList();

        /// <summary>
        /// Only Start and Update are sent here, while Unity also sends messages such as Awake,
        /// OnEnable and LateUpdate.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            bool startedAny = true;
            while (startedAny)
            {
                startedAny = false;
                foreach (Component c in components.ToList())
                {
                    if (!c.started && Live(c))
                    {
                        c.started = true;
                        startedAny = true;
                        Send(c, "Start");
                    }
                }
            }
            foreach (Component c in components.Where(c => c.started).ToList())
            {
                if (Live(c)) Send(c, "Update");
            }
            FlushDestroyed();
            Input.EndFrame();
        }

        /// <summary>Sends an application message to every live component that has it.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in components.ToList())
            {
                if (Live(c)) Send(c, message, args);
            }
        }

        public static void Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void MarkDestroy(Object obj)
        {
            // A destroyed component is removed at once, while Unity defers destruction to the end
            // of the frame; GameObjects here do wait for the frame's end.
            if (obj is GameObject g) toDestroy.Add(g);
            else if (obj is Component c) Remove(c);
            else if (obj != null) obj.destroyed = true;
        }

        private static void FlushDestroyed()
        {
            while (toDestroy.Count > 0)
            {
                GameObject root = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (root.destroyed) continue;
                root.transform.parent?.children.Remove(root.transform);
                foreach (GameObject g in Hierarchy(root))
                {
                    foreach (Component c in g.components.ToList()) Remove(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
        }

        private static void Remove(Component c)
        {
            if (c.destroyed) return;
            if (c.started || c.gameObject.inScene) Send(c, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist, while Unity's KeyCode has many more.
        /// </summary>
        None, Space, A, B, D, E, F, G, L, Q, S, T, W, X, Z, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>Screen pixels, (0,0) at the bottom left; the player sets it.</summary>
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);

        public static void KeyDown(KeyCode key)
        {
            if (held.Add(key)) pressed.Add(key);
        }

        public static void KeyUp(KeyCode key) => held.Remove(key);

        internal static void EndFrame() => pressed.Clear();
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600, unlike Unity, which reports the actual window size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    public class Camera : Behaviour
    {
        /// <summary>Half the screen height in world units.</summary>
        public float orthographicSize = 5;

        /// <summary>
        /// Takes the first live Camera whatever its tag, while Unity's Camera.main looks for one
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 at = transform.position;
            return new Vector3(at.x + (screen.x - Screen.width / 2f) * unitsPerPixel, at.y + (screen.y - Screen.height / 2f) * unitsPerPixel, at.z + screen.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// The working directory, unlike Unity's per-application data folder.
        /// </summary>
        public static string persistentDataPath => Environment.CurrentDirectory;
    }
}
