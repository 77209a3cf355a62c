// Plain stand-in for Unity's runtime services: Time, Screen, Input, PlayerPrefs, Application, Debug,
// WWW, and the attributes and enums the scripts name. The host sets what a device would report.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, timeScale = 1f, fixedDeltaTime = 0.02f, unscaledDeltaTime;
        public static int frameCount;

        internal static void Advance(float delta)
        {
            frameCount++;
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            time += deltaTime;
        }

        internal static void Reset() { time = deltaTime = unscaledDeltaTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 800;
        public static bool lockCursor;
    }

    public enum KeyCode { None, Space, Escape, F, Mouse0 }

    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// An axis never set reads 0 here; Unity throws an ArgumentException for an axis name that
        /// is not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>Host side: a key held down or let go.</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        /// <summary>Host side: the value an input axis reports.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        internal static void Reset() { keys.Clear(); axes.Clear(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
    }

    public static class Debug
    {
        public static readonly List<string> logs = new List<string>();
        public static void Log(object message) { logs.Add(message?.ToString()); }
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception exception) => Log("Exception: " + exception);
    }

    /// <summary>A real download over HTTP; <see cref="proxy"/> can route every download through another address.</summary>
    public class WWW : IDisposable
    {
        public static string proxy;
        readonly Task<string> download;
        readonly HttpClient client;

        public WWW(string url)
        {
            var handler = new HttpClientHandler();
            if (proxy != null) { handler.Proxy = new WebProxy(proxy); handler.UseProxy = true; }
            client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            download = Task.Run(async () =>
            {
                using (client) { HttpResponseMessage r = await client.GetAsync(url); r.EnsureSuccessStatusCode(); return await r.Content.ReadAsStringAsync(); }
            });
        }

        public bool isDone => download.IsCompleted;
        public string error => download.IsFaulted ? download.Exception.GetBaseException().Message : null;
        public string text => download.IsCompletedSuccessfully ? download.Result : null;
        public void Dispose() => client.Dispose();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PlayMode { StopSameLayer, StopAll }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class Texture2D : Object { }
    public class GUIStyle { }
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
