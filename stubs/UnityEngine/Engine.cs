// Stand-in for the Unity engine, written from this project's calls: application, time, input,
// assets, saved preferences, screen, console, layers and 2D triggers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>The load is done at the end of the frame, as in Unity.</summary>
        public static void LoadLevel(string name) { Host.RequestLoad(name, false); }
        /// <summary>
        /// This stub returns nothing, unlike Unity, whose LoadLevelAdditiveAsync returns an
        /// AsyncOperation.
        /// </summary>
        public static void LoadLevelAdditiveAsync(string levelName) { Host.RequestLoad(levelName, true); }
        public static void Quit() { Host.HasQuit = true; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// Only the host can set this here, unlike Unity, where game code can set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { A, D, Space }

    /// <summary>Buttons and axes by name, and keys, as the host holds them.</summary>
    public static class Input
    {
        internal static Dictionary<string, float> s_held = new Dictionary<string, float>();
        internal static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        private static HashSet<string> s_down = new HashSet<string>();
        private static HashSet<string> s_heldLastFrame = new HashSet<string>();
        internal static int s_resetFrame = -1;

        internal static void NextFrame()
        {
            HashSet<string> held = new HashSet<string>(s_held.Where(b => b.Value != 0f).Select(b => b.Key));
            s_down = new HashSet<string>(held.Except(s_heldLastFrame));
            s_heldLastFrame = held;
        }

        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }

        public static bool GetButtonDown(string buttonName)
        {
            return s_resetFrame != Time.frameCount && s_down.Contains(buttonName);
        }

        /// <summary>
        /// A name the host never held gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis that is not set up in the input manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return s_resetFrame != Time.frameCount && s_held.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>All buttons and axes read as released for the rest of this frame.</summary>
        public static void ResetInputAxes() { s_resetFrame = Time.frameCount; }

        public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
        public static string[] GetJoystickNames() { return Host.JoystickNames; }
    }

    public static class Resources
    {
        /// <summary>
        /// What the host registered under the path; any other sound, font or sprite is a blank
        /// placeholder named after the path, and a prefab never registered is null.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            Object[] assets;
            if (Host.s_resources.TryGetValue(path, out assets))
                return assets.OfType<T>().FirstOrDefault();
            return typeof(T) == typeof(GameObject) ? null : new T { name = Path.GetFileName(path) };
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] assets;
            return Host.s_resources.TryGetValue(path, out assets) ? assets.OfType<T>().ToArray() : new T[0];
        }
    }

    /// <summary>Kept in a file beside the program, so that a save outlives it.</summary>
    public static class PlayerPrefs
    {
        private static readonly string s_file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, string> s_values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(s_file)
                        ? File.ReadAllLines(s_file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// A stored value that is not a number throws when it is parsed here, unlike Unity, which
        /// gives the default for a key stored as another type.
        /// </summary>
        public static float GetFloat(string key, float defaultValue)
        {
            return float.Parse(GetString(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return int.Parse(GetString(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(s_file, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static void SetFloat(string key, float value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(s_file);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; private set; }
        public static Resolution currentResolution { get; private set; } = new Resolution { width = 1280, height = 720, refreshRate = 60 };

        /// <summary>
        /// Width, height and currentResolution change at once in this stub, while Unity switches
        /// when the frame is finished and, in a window, reports the desktop in currentResolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
            currentResolution = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate };
        }
    }

    public static class Debug
    {
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>The layer list and collision matrix from the project's own settings files.</summary>
    internal static class ProjectSettings
    {
        private static string[] s_layers;
        private static uint[] s_collisionMatrix;

        internal static string[] Layers
        {
            get
            {
                if (s_layers == null)
                {
                    string[] lines = Read("TagManager.asset").Split('\n');
                    s_layers = lines.SkipWhile(l => l.Trim() != "layers:").Skip(1)
                        .TakeWhile(l => l.TrimStart().StartsWith("-")).Select(l => l.Trim().Substring(1).Trim()).ToArray();
                }
                return s_layers;
            }
        }

        /// <summary>32 rows, each a little-endian bit mask of the layers that its layer touches.</summary>
        internal static uint[] CollisionMatrix
        {
            get
            {
                if (s_collisionMatrix == null)
                {
                    byte[] bytes = Convert.FromHexString(Regex.Match(Read("Physics2DSettings.asset"), @"m_LayerCollisionMatrix: (\w+)").Groups[1].Value);
                    s_collisionMatrix = Enumerable.Range(0, 32).Select(i => BitConverter.ToUInt32(bytes, i * 4)).ToArray();
                }
                return s_collisionMatrix;
            }
        }

        private static string Read(string file)
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", file));
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) { return Array.IndexOf(ProjectSettings.Layers, layerName); }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> s_contacts = new HashSet<(Collider2D, Collider2D)>();

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return (ProjectSettings.CollisionMatrix[layer1] & (1u << layer2)) == 0;
        }

        /// <summary>
        /// Overlapping pairs with a trigger among them get OnTriggerEnter2D the first step,
        /// OnTriggerStay2D after, and OnTriggerExit2D once they part or one leaves.
        /// </summary>
        internal static void Simulate()
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // This stub finds only trigger pairs, by box overlap alone and with no
                    // Rigidbody2D needed, unlike Unity, which needs a Rigidbody2D on one side and
                    // also reports collisions between solid colliders.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && !GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) && a.bounds.Intersects(b.bounds))
                        contacts.Add((a, b));
                }
            }
            HashSet<(Collider2D, Collider2D)> previous = s_contacts;
            s_contacts = contacts;
            foreach ((Collider2D, Collider2D) pair in contacts)
                Touch(pair, previous.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach ((Collider2D, Collider2D) pair in previous.Where(p => !contacts.Contains(p)))
                Touch(pair, "OnTriggerExit2D");
        }

        private static void Touch((Collider2D, Collider2D) pair, string message)
        {
            Host.SendTo(pair.Item1.gameObject, message, pair.Item2);
            Host.SendTo(pair.Item2.gameObject, message, pair.Item1);
        }
    }
}
