// Stand-in for the Unity engine's platform services (UnityEngine): input set by the start, settings
// kept in a file, the log, the screen, sound sources that only keep their state, and renderers that
// draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        static Vector3 mouse;
        static bool held, heldBefore;
        static Touch? touch;

        public static Vector3 mousePosition { get { return mouse; } }
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index) { return touch.Value; }
        public static bool GetMouseButtonDown(int button) { return held && !heldBefore; }
        public static bool GetMouseButtonUp(int button) { return !held && heldBefore; }

        /// <summary>The pointer for the coming frame, as the platform reports it.</summary>
        public static void SetMouse(Vector3 position, bool buttonHeld)
        {
            mouse = position;
            held = buttonHeld;
        }

        /// <summary>The first touch for the coming frame, or none; while it is down the mouse follows it.</summary>
        public static void SetTouch(TouchPhase? phase, Vector3 position)
        {
            touch = phase.HasValue ? new Touch { phase = phase.Value } : (Touch?)null;
            if (phase.HasValue)
            {
                mouse = position;
            }
        }

        internal static void EndFrame()
        {
            heldBefore = held;
        }
    }

    /// <summary>Settings kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string path { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        /// <summary>The folder for settings and saved files: PERSISTENT_DATA_PATH, else one in the user's data folder.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "sliding-blocks");

        /// <summary>The platform would open the address; here it is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0) { }
    }

    public static class Screen
    {
        public static int width = 640, height = 960;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }

        void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class Sprite : Object
    {
    }
}
