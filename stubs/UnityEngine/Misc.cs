// Stand-in for the Unity engine: time, log, application, player settings, resources, web requests and
// input state, for running the game's scripts under Mono.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance()
        {
            frameCount++;
            // Steps by fixedDeltaTime times timeScale each frame, not by real elapsed time as in
            // Unity: 0.02 a frame by default, so time reaches 1 after 50 frames.
            deltaTime = fixedDeltaTime * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; timeScale = 1; }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; stdout unless the host says otherwise.</summary>
        public static Action<string> Sink = s => Console.WriteLine(s);
        public static void Log(object message) { Sink(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Logs a plain line, just as Log does, unlike Unity, which marks it as an error.
        /// </summary>
        public static void LogError(object message) { Log(message); }
        public static void LogException(Exception e)
        {
            string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
            Sink(e.GetType().Name + ": " + e.Message + (at == null ? "" : " (" + at + ")"));
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// Only logs the address here, while Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here; in Unity they are read-only and report the real
        /// window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return false; } }
    }

    /// <summary>Kept in a file, so a setting survives a restart of the program.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "PlayerPrefs.txt");
        static Dictionary<string, string> Load()
        {
            var d = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return d;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('\t');
                if (i > 0) d[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
            }
            return d;
        }
        static void Store(Dictionary<string, string> d)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, d.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)).ToArray());
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }
        public static bool HasKey(string key) { return Load().ContainsKey(key); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def) { string v; return Load().TryGetValue(key, out v) ? v : def; }
        /// <summary>
        /// Each call here reads or rewrites the whole file, while Unity keeps values in memory and
        /// writes them on Save or at quit.
        /// </summary>
        public static void SetString(string key, string value) { var d = Load(); d[key] = value; Store(d); }
        public static void DeleteKey(string key) { var d = Load(); d.Remove(key); Store(d); }
    }

    /// <summary>Resources.Load finds the prefabs the scene registered under their names.</summary>
    public static class Resources
    {
        public static readonly Dictionary<string, Object> Registry = new Dictionary<string, Object>();
        public static void Register(string name, Object asset) { Registry[name] = asset; }
        /// <summary>
        /// Looks the name up in Registry, filled by Register, not in a Resources folder as Unity
        /// does.
        /// </summary>
        public static Object Load(string path) { Object o; return Registry.TryGetValue(path, out o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
        internal byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }
    }

    /// <summary>Real HTTP through .NET: a form is POSTed form-encoded, else a GET. Done when the reply has arrived.</summary>
    public class WWW
    {
        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public WWW(string url) : this(url, (WWWForm)null) { }
        /// <summary>
        /// The request finishes inside the constructor and blocks for up to 10 seconds, so isDone
        /// is already true on return; Unity's WWW runs in the background.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            bytes = new byte[0];
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Timeout = 10000;
                req.Proxy = null;
                if (form != null)
                {
                    req.Method = "POST";
                    req.ContentType = "application/x-www-form-urlencoded";
                    byte[] body = form.data;
                    using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                using (WebResponse resp = req.GetResponse()) bytes = ReadAll(resp);
            }
            catch (WebException e)
            {
                error = e.Message;
                if (e.Response != null) using (WebResponse r = e.Response) bytes = ReadAll(r);
            }
            catch (Exception e) { error = e.Message; }
            isDone = true;
        }
        static byte[] ReadAll(WebResponse r)
        {
            using (Stream s = r.GetResponseStream())
            using (MemoryStream m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); }
        }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, S = 115 }

    /// <summary>Input state, as the input device sets it (Mouse for the pointer, PressKey for keys); Down and Up last one frame.</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>The device presses a key: GetKeyDown is true for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        internal static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !held[button]) down[button] = true;
            if (!pressed && held[button]) up[button] = true;
            held[button] = pressed;
        }
        /// <summary>Engine.Step ends the frame's Down and Up events.</summary>
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysDown.Clear();
        }
        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) held[i] = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class GL
    {
        public const int LINES = 1, QUADS = 7;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Flush() { }
        public static void LoadPixelMatrix() { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void Vertex3(float x, float y, float z) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
