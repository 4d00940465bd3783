// Stand-in for the Unity engine (not the real engine): the player loop that a host drives one frame
// at a time, and scene loading from builders that the host registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// A frame: Start (once, before a behaviour's first Update), Update, a physics step,
    /// LateUpdate, OnGUI, then the console renders texts and destroyed objects are removed.
    /// </summary>
    public static class PlayerLoop
    {
        public const int FRAMES_PER_SECOND = 60;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame()
        {
            SceneManager.LoadPending();
            Time.deltaTime = Time.unscaledDeltaTime = 1f / FRAMES_PER_SECOND;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Broadcast("Update");
            // Physics steps once per frame with the frame's delta, and Frame sends no FixedUpdate,
            // unlike Unity's separate fixed-timestep loop.
            Physics.Step(Time.deltaTime);
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            Text.Render();

            foreach (Object obj in destroyQueue.ToList())
            {
                // Only queued GameObjects are removed, and other queued objects are cleared
                // without effect, while Unity also removes a destroyed component at the end of the
                // frame.
                if (obj is GameObject gameObject)
                {
                    Remove(gameObject);
                }
            }
            destroyQueue.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * FRAMES_PER_SECOND); i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Sends the message to every running behaviour, as the engine does for OnApplicationPause.
        /// </summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Send(behaviour, message, args);
                }
            }
        }

        internal static List<T> Live<T>()
        {
            return components.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToList();
        }

        internal static void Send(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, args);
            }
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        private static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, message)] = method;
            }
            if (method != null)
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent to the removed behaviours, though Unity sends
        /// both when it destroys an object.
        /// </summary>
        internal static void Remove(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            gameObject.transform.Attach(null);
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
                components.Remove(component);
            }
            objects.Remove(gameObject);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// LoadScene ends the current scene at the end of the frame, destroying every object, and
    /// builds the scene again from the builder registered under its name.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string activeScene;
        private static string pendingScene;

        public static void Register(string name, Action builder)
        {
            builders[name] = builder;
        }

        public static void LoadScene(string name)
        {
            pendingScene = name;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        internal static void LoadPending()
        {
            if (pendingScene == null)
            {
                return;
            }
            foreach (GameObject gameObject in PlayerLoop.objects.Where(o => o.transform.parent == null).ToList())
            {
                PlayerLoop.Remove(gameObject);
            }
            activeScene = pendingScene;
            pendingScene = null;
            builders[activeScene]();
        }
    }
}
