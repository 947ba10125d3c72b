// Stand-in for the Unity engine's player loop, input, time and scene loading: only what the game's
// scripts call, plus the few entries the host uses to build scenes, set input and run frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Builders of the scenes by name; the host fills them in code, as scene files would.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string sceneName;
        public static bool quit;
        // While set, new objects are prefabs: kept out of the scene until instantiated.
        public static bool buildingPrefab;

        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static string sceneToLoad;
        private static bool loading;

        internal static void Register(MonoBehaviour behaviour)
        {
            behaviour.started = false;
            behaviours.Add(behaviour);
            if (!loading)
                Call(behaviour, "Awake");
        }

        public static void LoadScene(string name)
        {
            objects.ForEach(Object.Destroy);
            objects.Clear();
            behaviours.Clear();
            sceneName = name;
            loading = true;
            scenes[name]();
            loading = false;
            foreach (var behaviour in behaviours.ToArray())
                Call(behaviour, "Awake");
        }

        public static void Frame()
        {
            foreach (var behaviour in behaviours.ToArray())
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            // Only Awake, Start and Update are sent here; Unity also sends others such as OnEnable
            // and LateUpdate.
            foreach (var behaviour in behaviours.ToArray())
                if (Runs(behaviour) && behaviour.started)
                    Call(behaviour, "Update");
            Input.EndFrame();
            var name = sceneToLoad;
            sceneToLoad = null;
            if (name != null)
                LoadScene(name);
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                if (method != null)
                    method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step here, where Unity measures each frame's time.
        /// </summary>
        public static float deltaTime = 1f / 60f;
    }

    public enum KeyCode
    {
        Space, Escape, LeftAlt, RightAlt, Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static float scrollWheel;
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key))
                pressed.Add(key);
            if (!down)
                held.Remove(key);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            scrollWheel = 0f;
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            // Any other axis gives 0 here; in Unity, defined axes follow the input and an axis
            // that is not set up throws.
            return axisName == "Mouse ScrollWheel" ? scrollWheel : 0f;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
