// Stand-in for the Unity engine's input, cursor, time, PlayerPrefs, Animator and audio: plain
// replacements with the members that the game's scripts call. The host presses, holds and releases keys
// and moves the mouse; there is no sound or animation device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { W, A, S, D, E, F, Q, Space, Escape }

    public enum CursorLockMode { None, Locked }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static float mouseX, mouseY;

        /// <summary>The key is down in the next frame and held until it is released.</summary>
        public static void Press(KeyCode key)
        {
            held.Add(key);
            pressed.Add(key);
        }
        public static void Release(KeyCode key) => held.Remove(key);

        /// <summary>The mouse moves by this much in the next frame.</summary>
        public static void MoveMouse(float x, float y)
        {
            mouseX = x;
            mouseY = y;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            MoveMouse(0, 0);
        }

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);
        public static float GetAxisRaw(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0;
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Time
    {
        /// <summary>Every frame, and every physics step, is 0.02 s.</summary>
        public static float deltaTime => 0.02f;
    }

    /// <summary>Keeps its values in a file, one "key=value" a line, so a later start loads them.</summary>
    public static class PlayerPrefs
    {
        public static string file = "PlayerPrefs.txt";

        static Dictionary<string, string> Read() => File.Exists(file)
            ? File.ReadAllLines(file).Where(line => line.Contains('=')).ToDictionary(line => line.Split('=')[0], line => line.Substring(line.IndexOf('=') + 1))
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue) => Read().TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> values = Read();
            values[key] = value;
            File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>Keeps the parameters set on it; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    }

    public class AudioClip : Object { }

    /// <summary>Prints the name of the clip it plays.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (enabled) Console.WriteLine("sound: " + clip.name);
        }
    }
}
