// Stand-in for the Unity engine's host side: Application, Screen, QualitySettings, PlayerPrefs
// (kept in memory, written to a file), Camera and Input. The host sets platform, prefs file,
// keys, touches and tilt.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Set by the host; a desktop player unless it says otherwise.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        /// <summary>True once Quit ran; the host stops then.</summary>
        public static bool quitting { get; private set; }

        /// <summary>Carried out at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        public static void Quit()
        {
            if (quitting)
                return;
            quitting = true;
            Engine.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
            Network.Disconnect();
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.WindowsPlayer;
            quitting = false;
        }
    }

    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public static class QualitySettings
    {
        private static int level;
        public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int vSyncCount { get; set; }

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }

        internal static void Reset() { level = 0; vSyncCount = 0; }
    }

    /// <summary>Kept in memory, read from the host's file at start, written to it on Save and at quit.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store = new Store();
        private static string path;

        /// <summary>The file the host names; what it holds is read at once.</summary>
        public static string file
        {
            set
            {
                path = value;
                store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return store.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return store.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key) { return store.strings.TryGetValue(key, out string v) ? v : string.Empty; }

        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; }

        private static void Remove(string key)
        {
            store.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }

        public static void Save()
        {
            if (path != null)
                File.WriteAllText(path, JsonSerializer.Serialize(store));
        }

        internal static void Reset() { file = null; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); } }

        /// <summary>Orthographic: pixels from the bottom left, the camera's position at the centre of the screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float scale = Screen.height / (2f * orthographicSize);
            Vector3 centre = transform.position;
            return new Vector3((position.x - centre.x) * scale + Screen.width / 2f, (position.y - centre.y) * scale + Screen.height / 2f, position.z - centre.z);
        }
    }

    public enum TouchPhase { Moved, Stationary }

    public struct Touch
    {
        /// <summary>Pixels, origin bottom left.</summary>
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Keys, touches and tilt as the host sets them.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Vector3 acceleration { get; private set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                held.Add(key);
            else
                held.Remove(key);
        }

        public static void SetTouches(params Touch[] now) { touches = now; }

        public static void SetTilt(float x) { acceleration = new Vector3(x, 0, 0); }

        internal static void Reset()
        {
            held.Clear();
            touches = new Touch[0];
            acceleration = Vector3.zero;
        }
    }
}
