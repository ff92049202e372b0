// Stand-in for Unity's player services: Time, Debug (console), Application, Screen, QualitySettings, PlayerPrefs
// (kept in a file: setting PLAYERPREFS_FILE), Input and TouchScreenKeyboard (fed by the host), Camera, Animator,
// audio (plain: nothing is heard), CanvasGroup, Canvas, and WWW / WWWForm (a real HTTP POST).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
        }

        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1f; frameCount = 0; }
    }

    public static class Debug
    {
        /// <summary>
        /// Unlike Unity, where this is true only in the Editor and in development builds, this stub
        /// always returns true.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static NetworkReachability? s_reachability;
        public static bool isPlaying = true;
        public static bool isMobilePlatform { get { return false; } }
        /// <summary>
        /// This is a fixed value; Unity returns the version set in the project's Player Settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "5.6.0f3 (stand-in)"; } }
        /// <summary>
        /// This only sets hasQuit, and the caller keeps running; in a Unity player, Quit closes the
        /// application.
        /// </summary>
        public static void Quit() { hasQuit = true; }

        /// <summary>From the machine's network interfaces, unless a test set it (until Engine.Reset).</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                if (s_reachability.HasValue) return s_reachability.Value;
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
            // Unity's internetReachability is read-only; this setter overrides the interface check
            // until Reset clears it.
            set { s_reachability = value; }
        }

        internal static void Reset() { s_reachability = null; isPlaying = true; hasQuit = false; }
        internal static bool hasQuit;
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        static int s_level = 1;
        public static void SetQualityLevel(int index) { s_level = index; }
        public static int GetQualityLevel() { return s_level; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values == null)
                    s_values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return s_values;
            }
        }

        internal static void Reload() { s_values = null; }

        /// <summary>
        /// Every Set writes the whole file at once, whereas Unity writes PlayerPrefs to disk only
        /// on Save or when the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e;
            int value;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    /// <summary>Keyboard state; the host presses and releases keys between frames (SetKey).</summary>
    public static class Input
    {
        static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && s_held.Add(key)) s_down.Add(key);
            if (!down && s_held.Remove(key)) s_up.Add(key);
        }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key) || s_down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

        /// <summary>
        /// Only the arrow keys count, as exactly -1, 0 or 1 with no smoothing, and an unknown axis
        /// name gives 0; Unity's default axes also read other keys and ease toward the value, and
        /// an axis that is not set up raises an error.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
            if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
            return 0f;
        }

        internal static void EndFrame() { s_down.Clear(); s_up.Clear(); }
        internal static void Reset() { s_held.Clear(); EndFrame(); }
    }

    /// <summary>The on-screen keyboard; the host types into the open one (Type).</summary>
    public class TouchScreenKeyboard
    {
        static TouchScreenKeyboard s_open;
        public string text;
        public bool done { get; private set; }
        public bool wasCanceled { get; private set; }
        public bool active { get { return s_open == this; } }

        public static TouchScreenKeyboard Open(string text)
        {
            s_open = new TouchScreenKeyboard { text = text };
            return s_open;
        }

        /// <summary>Finishes the open keyboard with the text; false when none is open.</summary>
        public static bool Type(string text)
        {
            if (s_open == null) return false;
            s_open.text = text;
            s_open.done = true;
            s_open = null;
            return true;
        }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera[] all = FindObjectsOfType<Camera>();
                // Unity returns only an enabled camera tagged MainCamera, or null; this stub falls
                // back to the first enabled camera of any tag.
                return all.FirstOrDefault(c => c.enabled && c.tag == "MainCamera") ?? all.FirstOrDefault(c => c.enabled);
            }
        }

        /// <summary>A plain projection: the point relative to the camera (no renderer here).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return Quaternion.Inverse(transform.rotation) * (position - transform.position); }
    }

    public class Animator : Behaviour
    {
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name) hash = (hash ^ c) * 16777619;
            return (int)hash;
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// The length, channel, frequency and stream arguments are ignored, so the clip keeps none
        /// of them, unlike Unity's.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>Plays nothing (no audio device): it only records what would play.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, because no clip length is tracked; in Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] float m_ScaleFactor = 1f;
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
        public int sortingOrder;
    }

    public sealed class WWWForm
    {
        internal List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>A real HTTP request: a POST of the form's fields as application/x-www-form-urlencoded.</summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        static Task s_last = Task.CompletedTask;
        readonly Task m_task;
        string m_text = string.Empty, m_error;

        // Requests go out one after another, in the order they are made.
        public WWW(string url, WWWForm form)
        {
            // Unity's WWW requests run concurrently, but here each request waits for the one made
            // before it.
            lock (s_client) m_task = s_last = s_last.ContinueWith(previous => Send(url, form)).Unwrap();
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.PostAsync(url, new FormUrlEncodedContent(form.m_fields)).ConfigureAwait(false))
                {
                    m_text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { m_error = e.Message; }
        }

        public bool isDone { get { return m_task.IsCompleted; } }
        public string text { get { return isDone ? m_text : string.Empty; } }
        public string error { get { return isDone ? m_error : null; } }

        // The player waits for the answer here, so a request never outlasts the frame that asks it.
        internal bool WaitDone() { m_task.Wait(TimeSpan.FromSeconds(30)); return true; }
        public void Dispose() { }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps the exposed parameters; nothing is mixed.</summary>
    public sealed class AudioMixer : Object
    {
        Dictionary<string, float> m_values = new Dictionary<string, float>();
        /// <summary>
        /// This accepts any name and returns true, while Unity's AudioMixer returns false for a
        /// parameter that is not exposed.
        /// </summary>
        public bool SetFloat(string name, float value) { m_values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return m_values.TryGetValue(name, out value); }
    }
}
