// Stand-in for the Unity engine's services: time, input, prefs, application, logging, screen, camera,
// audio and sprites. There is no renderer or sound device: sizes, colours and clips are plain values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public enum KeyCode
    {
        None,
        Help,
        Space,
        A,
        D,
        W
    }

    // The host presses keys, sets axes, joystick names and the mouse position
    public static class Input
    {
        public static Vector3 mousePosition;
        public static string[] joystickNames = new string[0];
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        // Down in the next frame only
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static string[] GetJoystickNames() => joystickNames;
    }

    // Kept for the process
    public static class PlayerPrefs
    {
        static Dictionary<string, float> floats = new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => floats.TryGetValue(key, out float value) ? value : defaultValue;

        public static void SetFloat(string key, float value)
        {
            floats[key] = value;
        }
    }

    public static class Application
    {
        // Read by the host
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class ScreenCapture
    {
        // No renderer: writes a blank placeholder file of that name
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, new byte[0]);
        }
    }

    public class Camera : Component
    {
        public Color backgroundColor;

        public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault();
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Plays nothing: it counts as playing until the clip's length has passed
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        float endTime = -1;

        public bool isPlaying => Time.time < endTime;

        public void Play()
        {
            endTime = Time.time + clip.length;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
