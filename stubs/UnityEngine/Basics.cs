// Stand-in for Unity's engine (Debug, Time, Input, KeyCode, PlayerPrefs, Application, SystemInfo,
// Random, Mathf) for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static int frameCount;
        static Time() { deltaTime = 0f; time = 0f; frameCount = 0; }   // explicit: default-valued initializers are not emitted, and a harness resets state by re-running type initializers
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        // True during the frame the host pressed the key in (Engine.Frame's keysDown).
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Always false here, where Unity reports whether the device has a gyroscope.
        /// </summary>
        public static bool isGyroAvailable { get { return false; } }
    }

    // In-memory store.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> store = new Dictionary<string, object>();

        public static bool HasKey(string key) { return store.ContainsKey(key); }
        public static void DeleteKey(string key) { store.Remove(key); }
        /// <summary>
        /// Does nothing: values live only in memory and are lost when the process ends, while Unity
        /// writes them to disk.
        /// </summary>
        public static void Save() { }
        public static void SetInt(string key, int value) { store[key] = value; }
        public static void SetString(string key, string value) { store[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return store.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return store.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return store.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
    }

    public static class Application
    {
        internal static bool quitRequested;
        static Application() { quitRequested = false; }   // explicit: default-valued initializers are not emitted, and a harness resets state by re-running type initializers

        // Ends the host loop: Engine.Frame returns false from now on.
        public static void Quit() { quitRequested = true; }

        /// <summary>
        /// Always "Title" in this stub, unlike Unity, which names the scene actually loaded.
        /// </summary>
        public static string loadedLevelName { get { return "Title"; } }

        /// <summary>
        /// Both paths are folders under the working directory, created when read, while Unity gives
        /// fixed per-application locations.
        /// </summary>
        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string dataPath { get { return Folder("data"); } }

        static string Folder(string name)
        {
            string path = Path.Combine(Directory.GetCurrentDirectory(), name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Only prints the address, where Unity opens it in the platform's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
        /// <summary>
        /// Prints the name and writes no file, unlike Unity, which saves a screenshot.
        /// </summary>
        public static void CaptureScreenshot(string filename) { Console.WriteLine("[CaptureScreenshot] " + filename); }
    }

    public static class SystemInfo
    {
        // Stable for machine and user; GAME_DEVICE_ID overrides it (so two clients can differ).
        public static string deviceUniqueIdentifier
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                if (!string.IsNullOrEmpty(env)) return env;
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        // max exclusive for ints, inclusive for floats, as in Unity.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
        public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }
}
