// Stand-in for UnityEngine's engine services: Time, Input, KeyCode, Application, RuntimePlatform, Debug, Screen, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Frame time, advanced by EngineHost.Step (simulated, not wall-clock).</summary>
    public static class Time
    {
        private static float scale = 1f;

        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        Plus = 43, Minus = 45,
        K = 107,
        KeypadMinus = 269, KeypadPlus = 270
    }

    /// <summary>Keys pressed through EngineHost.PressKey are down during the next frame only.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => down.Contains(key);

        internal static void Press(KeyCode key) => pending.Add(key);

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame() => down.Clear();

        internal static void Reset()
        {
            pending.Clear();
            down.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        public static RuntimePlatform platform => EngineHost.Platform;
        public static bool isEditor => EngineHost.IsEditor;
        public static bool isPlaying => true;
        public static string identifier => "com.h.keepjumping";
        public static string version => "1.0";
        public static string productName => "Keep Jumping";
        /// <summary>DataPath/Assets, so its parent is EngineHost.DataPath.</summary>
        public static string dataPath => Path.Combine(Path.GetFullPath(EngineHost.DataPath), "Assets");
        public static string persistentDataPath => Path.GetFullPath(EngineHost.DataPath);
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Prints, sets EngineHost.QuitRequested, then (at the end of the frame) sends OnApplicationQuit and destroys every object.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.RequestQuit();
        }

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    /// <summary>Prints to standard output.</summary>
    public static class Debug
    {
        public static bool isDebugBuild => EngineHost.IsEditor;

        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", Format(format, args));
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogWarning(object message, Object context) => Write("[Warning] ", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("[Warning] ", Format(format, args));
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogError(object message, Object context) => Write("[Error] ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("[Error] ", Format(format, args));
        public static void LogException(Exception exception) => Write("[Exception] ", Trim(exception));
        public static void LogException(Exception exception, Object context) => LogException(exception);

        /// <summary>The exception without the reflection and engine frames below the game code.</summary>
        private static string Trim(Exception e)
        {
            var lines = (e?.ToString() ?? "Null").Split('\n');
            return string.Join("\n", Array.FindAll(lines, l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_")
                && !l.Contains("UnityEngine.Engine.") && !l.Contains("UnityEngine.Coroutines.")));
        }

        private static string Format(string format, object[] args)
        {
            if (args == null || args.Length == 0) return format;
            try { return string.Format(format, args); }
            catch (FormatException) { return format; }
        }

        private static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + (message ?? "Null"));
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 420f;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "00000000-stand-in-device";
        public static string deviceModel => "Stand-in device";
    }
}
