// Stand-in for the Unity engine: time, input, saved preferences, logging and quitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public static class Time
    {
        public static float deltaTime => Engine.step;
        public static float time => (float)Engine.now;
    }

    public static class Input
    {
        internal static float horizontal;
        internal static HashSet<string> held = new HashSet<string>(), was = new HashSet<string>();

        /// <summary>
        /// The axis jumps straight to the held value, unlike Unity's keyboard axis, which ramps
        /// toward it.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => was.Contains(buttonName) && !held.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key.ToString()) && !was.Contains(key.ToString());
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values = new Dictionary<string, string>();
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var value) ? value : "";
        public static bool HasKey(string key) => values.ContainsKey(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
        internal static void Reset() => quitting = null;
    }
}
