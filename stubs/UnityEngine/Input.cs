/*
 * Stand-in for the game engine's input, time, application, scene and attribute types
 * (UnityEngine, UnityEngine.SceneManagement). Input comes from the start program's typed
 * commands through Engine; a frame lasts 1/30 s of unscaled time.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1
    }

    public static class Input
    {
        internal static List<KeyCode> pending = new List<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static float pendingScroll;
        private static float scroll;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>A pressed key is down, and held, for the one frame after it was typed.</summary>
        internal static void beginFrame()
        {
            down = new HashSet<KeyCode>(pending);
            pending.Clear();
            scroll = pendingScroll;
            pendingScroll = 0;
        }

        internal static void reset()
        {
            pending.Clear();
            down.Clear();
            pendingScroll = scroll = 0;
            mousePosition = Vector3.zero;
        }

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKeyDown(string name) { return down.Contains(keyNamed(name)); }

        public static bool GetKey(KeyCode key) { return down.Contains(key); }

        public static bool GetMouseButton(int button) { return down.Contains(KeyCode.Mouse0 + button); }

        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0; }

        /// <summary>A KeyCode name (Escape, R, Mouse0) or a letter.</summary>
        public static KeyCode keyNamed(string name)
        {
            return (KeyCode) Enum.Parse(typeof(KeyCode), name, true);
        }
    }

    public static class Time
    {
        public const float frameLength = 1 / 30f;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }

        /// <summary>deltaTime is fixed for the frame by the timeScale that stands when it begins.</summary>
        internal static void beginFrame()
        {
            unscaledDeltaTime = frameLength;
            deltaTime = frameLength * timeScale;
            time += deltaTime;
            unscaledTime += frameLength;
        }

        internal static void reset()
        {
            timeScale = 1;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
        }
    }

    public static class Application
    {
        public static void Quit() { Engine.quit = true; }
    }

    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
