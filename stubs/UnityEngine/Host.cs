// Stand-in for the Unity engine: the host's side, for the example and the tests. It runs the
// player loop a frame at a time, builds the scenes and prefabs that Unity would load from the
// project's assets, holds the input, and resets the whole engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static Dictionary<string, Object[]> s_resources = new Dictionary<string, Object[]>();
        private static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static List<string> s_sceneNames = new List<string>();
        private static Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();
        private static string s_pendingLevel;
        private static bool s_pendingAdditive;
        private static int s_building;
        private static float s_fixedTime;

        public static string[] JoystickNames = new string[0];
        public static bool HasQuit { get; internal set; }

        #region Host Interface

        /// <summary>Registers a scene under its name; the build order gives its index.</summary>
        public static void AddScene(string name, Action build)
        {
            s_scenes[name] = build;
            s_sceneNames.Add(name);
        }

        public static void AddPrefab(string path, Func<GameObject> recipe)
        {
            s_resources[path] = new Object[] { new GameObject(System.IO.Path.GetFileName(path), recipe) };
        }

        public static void AddResource(string path, params Object[] assets)
        {
            s_resources[path] = assets;
        }

        public static void Hold(string button, float value = 1f) { Input.s_held[button] = value; }
        public static void Release(string button) { Input.s_held.Remove(button); }
        public static void Hold(KeyCode key) { Input.s_keys.Add(key); }
        public static void Release(KeyCode key) { Input.s_keys.Remove(key); }

        /// <summary>
        /// One frame: Start on new behaviours, FixedUpdate and the triggers at the fixed step,
        /// Update, the coroutines, then a level load that was asked for.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.realtimeSinceStartup += deltaTime;
            float frameDelta = deltaTime * Time.timeScale;
            Time.time += frameDelta;
            Time.deltaTime = frameDelta;
            Input.NextFrame();
            RunStarts();

            s_fixedTime += frameDelta;
            while (s_fixedTime >= Time.fixedDeltaTime)
            {
                s_fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToStarted("FixedUpdate");
                Physics2D.Simulate();
            }
            Time.deltaTime = frameDelta;

            SendToStarted("Update");
            Coroutine.ResumeAll(false);
            Coroutine.ResumeAll(true);
            AudioSource.RemoveFinishedOneShots();
            if (s_pendingLevel != null)
                LoadPendingLevel();
        }

        public static void Reset()
        {
            GameObject.s_all.ToList().ForEach(g => g.DestroyHierarchy());
            Coroutine.s_running.Clear();
            AudioSource.s_oneShots.Clear();
            s_resources.Clear();
            s_scenes.Clear();
            s_sceneNames.Clear();
            s_pendingLevel = null;
            s_fixedTime = 0f;
            Input.s_held.Clear();
            Input.s_keys.Clear();
            Input.s_resetFrame = -1;
            Input.NextFrame();
            JoystickNames = new string[0];
            HasQuit = false;
            Time.time = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Application.loadedLevelName = "";
            Screen.SetResolution(1280, 720, false, 60);
            Physics2D.s_contacts.Clear();
        }

        #endregion

        #region Engine Internals

        /// <summary>Objects made inside a build get Awake once the whole build is done.</summary>
        internal static void Build(Action build)
        {
            s_building++;
            build();
            s_building--;
            AwakenAll();
        }

        internal static void Awaken(MonoBehaviour behaviour)
        {
            if (s_building == 0 && !behaviour.m_awoken && !behaviour.m_destroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.m_awoken = true;
                Send(behaviour, "Awake");
            }
        }

        internal static void AwakenAll()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                Awaken(behaviour);
        }

        internal static void RequestLoad(string level, bool additive)
        {
            s_pendingLevel = level;
            s_pendingAdditive = additive;
        }

        /// <summary>Sends a message to every behaviour on a live, active object.</summary>
        internal static void SendTo(GameObject gameObject, string message, object argument)
        {
            if (gameObject.activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in gameObject.m_components.OfType<MonoBehaviour>().ToList())
                    Send(behaviour, message, argument);
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return GameObject.s_all.ToList().SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool IsLive(MonoBehaviour behaviour)
        {
            return !behaviour.m_destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            List<MonoBehaviour> due;
            while ((due = Behaviours().Where(b => b.m_awoken && !b.m_started && IsLive(b)).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in due)
                {
                    if (!behaviour.m_started && IsLive(behaviour))
                    {
                        behaviour.m_started = true;
                        Send(behaviour, "Start");
                    }
                }
            }
        }

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.m_started && IsLive(behaviour))
                    Send(behaviour, message);
            }
        }

        /// <summary>
        /// Everything not kept by DontDestroyOnLoad goes, then the scene is built and every live
        /// object hears OnLevelWasLoaded. An additive load only builds.
        /// </summary>
        private static void LoadPendingLevel()
        {
            string level = s_pendingLevel;
            s_pendingLevel = null;
            if (!s_pendingAdditive)
            {
                GameObject.s_all.Where(g => g.transform.m_parent == null && !g.m_keepOnLoad).ToList().ForEach(g => g.DestroyHierarchy());
                Application.loadedLevelName = level;
            }
            Action build;
            Build(s_scenes.TryGetValue(level, out build) ? build : () => { });
            if (!s_pendingAdditive)
            {
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.m_destroyed && b.gameObject.activeInHierarchy))
                    Send(behaviour, "OnLevelWasLoaded", s_sceneNames.IndexOf(level));
            }
        }

        /// <summary>
        /// Calls a message by name, private ones too: only the most derived declaration, as Unity
        /// does. An exception in the game's code reaches the host as it was thrown.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method;
            string key = behaviour.GetType().FullName + "." + message;
            if (!s_messages.TryGetValue(key, out method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethods(flags).FirstOrDefault(m => m.Name == message);
                s_messages[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        #endregion
    }
}
