// Stand-in for the Unity engine's small static services: Time, Input, Debug, Application, Screen,
// Cursor, QualitySettings, LayerMask, Gizmos, and the attributes and enums the scripts name.
// Plain re-implementation from the scripting reference; not the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { deltaTime = time = 0; timeScale = 1; frameCount = 0; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> tapped = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        internal static void Press(KeyCode key) => nextDown.Add(key);
        internal static void Release(KeyCode key) => nextUp.Add(key);
        internal static void Tap(KeyCode key) { nextDown.Add(key); tapped.Add(key); }

        /// <summary>Applies what the host set since the last frame; a tap lasts one frame.</summary>
        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in held) if (tapped.Remove(k) || nextUp.Contains(k)) up.Add(k);
            held.ExceptWith(up);
            foreach (KeyCode k in nextDown) { down.Add(k); held.Add(k); }
            nextDown.Clear();
            nextUp.Clear();
        }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear(); tapped.Clear(); mousePosition = Vector3.zero; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "[log] " : type == LogType.Warning ? "[warning] " : "[error] ";
            StandIn.Host.Print(prefix + text);
            // The stack trace passed to logMessageReceived is always an empty string, while
            // Unity's callback receives the trace text; LogException here sends the exception's
            // ToString as the message.
            Application.RaiseLog(text, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        public static string dataPath { get; internal set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string persistentDataPath { get; internal set; } = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static string productName { get; internal set; } = "Game";
        public static string version { get; internal set; } = "1.0";
        internal static bool quitRequested;
        /// <summary>
        /// Only records the request in quitRequested, while Unity's player shuts down.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static bool fullScreen
        {
            get => fullScreenMode != FullScreenMode.Windowed;
            set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }
        public static void SetResolution(int width, int height, bool fullscreen)
            => SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
        /// <summary>
        /// Width and height change at once here, while Unity applies a resolution switch only after
        /// the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
        public static Texture2D texture { get; private set; }
        /// <summary>
        /// Only stores the texture: hotspot and cursorMode are ignored and nothing is drawn, unlike
        /// Unity, which changes the shown cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public static class QualitySettings
    {
        static int level;
        /// <summary>
        /// Stores the index as given and applies no settings, whereas Unity switches to that
        /// level's quality settings.
        /// </summary>
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    /// <summary>Layer names come from the project's settings (ProjectSettings/TagManager.txt beside the program).</summary>
    public struct LayerMask
    {
        static string[] names;

        static string[] Names()
        {
            if (names != null) return names;
            var list = new string[32];
            string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.txt");
            // Without the file only Default (0) and UI (5) are named, so NameToLayer gives -1 for
            // Unity's other built-in layers such as Ignore Raycast, which Unity always defines.
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new[] { "0 Default", "5 UI" })
            {
                string[] parts = line.Split(new[] { ' ' }, 2);
                if (parts.Length == 2 && int.TryParse(parts[0], out int index)) list[index] = parts[1].Trim();
            }
            return names = list;
        }

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names(), layerName);
    }

    /// <summary>Scene-view drawing; there is no scene view here, so it draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public enum HumanBodyBones { Hips = 0, LeftFoot = 5, RightFoot = 6, Neck = 9, Head = 10, LeftHand = 17, RightHand = 18 }
    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute { public readonly int lines; public MultilineAttribute(int lines) { this.lines = lines; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class ContextMenuItemAttribute : Attribute
    {
        public readonly string name, function;
        public ContextMenuItemAttribute(string name, string function) { this.name = name; this.function = function; }
    }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    /// <summary>Imported by `using static` in a script; no member of it is used.</summary>
    public class GraphicsBuffer { }
}

namespace UnityEngine.UIElements { internal class Imported { } }
namespace UnityEngine.Profiling { internal class Imported { } }
namespace UnityEngine.PlayerLoop { internal class Imported { } }
