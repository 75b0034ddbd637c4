// Stand-in of the Unity engine: input, time, screen, application, log, scenes, the event system
// and immediate-mode GUI. The values come from Host.cs, which plays the device.
using System;

namespace UnityEngine
{
    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum SystemLanguage
    {
        English, French, Spanish, Chinese, Japanese, Korean, German, Italian, Portuguese, Danish, Greek,
        Indonesian, Norwegian, Russian, Swedish, Turkish, Vietnamese, ChineseSimplified, ChineseTraditional
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Vector3 pointer, delta;
        internal static bool held, down, up;
        internal static KeyCode? key;

        public static Vector3 mousePosition { get { return pointer; } }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode k) { return key == k; }

        /// <summary>The pointer's move this frame in pixels times 0.1, Unity's default sensitivity.</summary>
        public static float GetAxis(string axisName)
        {
            // An unknown axis name gives 0, unlike Unity, which throws ArgumentException for an
            // axis that is not set up.
            return axisName == "Mouse X" ? delta.x * 0.1f : axisName == "Mouse Y" ? delta.y * 0.1f : 0;
        }

        public static int touchCount { get { return held || up ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            TouchPhase phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : delta != Vector3.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { position = pointer, phase = phase };
        }
    }

    public static class Time
    {
        internal static double realtime;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)realtime; } }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; }
        public static SystemLanguage systemLanguage { get; internal set; }
        internal static string lastUrl;
        internal static bool quitAsked;

        public static void OpenURL(string url)
        {
            lastUrl = url;
            Debug.Log("OpenURL " + url);
        }

        public static void Quit() { quitAsked = true; }
        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class GUI
    {
        /// <summary>True in the frame the pointer goes down inside position; GUI y runs down from the top.</summary>
        public static bool Button(Rect position, string text)
        {
            // This is true on the press, unlike Unity's GUI.Button, which reports the click when
            // the button is released over it.
            return Input.down && position.Contains(new Vector2(Input.pointer.x, Screen.height - Input.pointer.y));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static int active;
        internal static int? pending;
        public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public bool IsPointerOverGameObject(int pointerId) { return Host.pointerOverUI; }
    }
}
