// Stand-in for the Unity engine (UnityEngine): application, input, resources, preferences and the
// platform services, headless.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { English, Russian, Unknown }
    public enum KeyCode { Escape }
    public enum TouchScreenKeyboardType { Default }
    public enum RPCMode { Others }
    public enum NetworkDisconnection { LostConnection, Disconnected }
    public enum NetworkConnectionError { NoError }
    public struct NetworkPlayer { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }

    public static class Application
    {
        /// <summary>From LANG, as a phone reports its system language.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("ru"))
                    return SystemLanguage.Russian;
                return lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Host.DataPath);
                return Host.DataPath;
            }
        }
        public static void LoadLevel(string name) { Host.pendingLevel = name; }
        public static void Quit() { Host.Quit(); }
    }

    public static class Screen
    {
        public static int width { get { return Host.Width; } }
        public static int height { get { return Host.Height; } }
    }

    public static class Time
    {
        public static float deltaTime { get { return Host.Step; } }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return Host.mouse; } }
        public static bool GetKeyUp(KeyCode key) { return Host.keysUp.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static int Abs(int value) { return Math.Abs(value); }
    }

    public static class Resources
    {
        /// <summary>A registered prefab or font; any other name gives a blank texture carrying the name.</summary>
        public static Object Load(string path)
        {
            Object found;
            if (Host.resources.TryGetValue(path, out found))
                return found;
            // Unity returns null where nothing is found at the path.
            return new Texture2D(1, 1) { name = path };
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    /// <summary>Integers kept in a file under persistentDataPath, so they survive restarts.</summary>
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, int> Read()
        {
            var prefs = new Dictionary<string, int>();
            if (System.IO.File.Exists(File))
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    int at = line.IndexOf('=');
                    prefs[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
                }
            return prefs;
        }
        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> p in prefs)
                lines.Add(p.Key + "=" + p.Value);
            // Each SetInt writes the file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            System.IO.File.WriteAllLines(File, lines);
        }
    }

    /// <summary>The on-screen keyboard; the host types into the open one and closes it.</summary>
    public sealed class TouchScreenKeyboard
    {
        public string text;
        public bool active;
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            // Only the starting text is kept; the keyboard type, placeholder and other options are
            // ignored.
            Host.keyboard = new TouchScreenKeyboard { text = text, active = true };
            Host.Print("keyboard open: \"" + text + "\"");
            return Host.keyboard;
        }
    }

    /// <summary>A Java class's statics, held by the host per class (0 until set).</summary>
    public sealed class AndroidJavaClass : IDisposable
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public T GetStatic<T>(string fieldName)
        {
            int value;
            Host.javaStatics.TryGetValue(className + "." + fieldName, out value);
            return (T)Convert.ChangeType(value, typeof(T));
        }
        public void Dispose() { }
    }

    /// <summary>Network play has no peer here: every call does nothing.</summary>
    public static class Network
    {
        public static void Disconnect() { }
        /// <summary>
        /// NoError comes back although nothing connects, so a caller's success path runs.
        /// </summary>
        public static NetworkConnectionError Connect(string IP, int remotePort) { return NetworkConnectionError.NoError; }
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat) { return NetworkConnectionError.NoError; }
    }
    public sealed class NetworkView : Behaviour
    {
        public void RPC(string name, RPCMode mode, params object[] args) { }
    }
}
