// Stands in for the Unity engine's Time, Input (keys, touches, mouse), Random, Screen and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Every frame lasts a fixed Engine.Step, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime => Engine.Step * timeScale;
        public static float unscaledDeltaTime => Engine.Step;
        internal static void Advance()
        {
            time += deltaTime; timeSinceLevelLoad += deltaTime; realtimeSinceStartup += Engine.Step;
            frameCount++;
        }
        internal static void LevelLoaded() => timeSinceLevelLoad = 0;
        internal static void Clear() { timeScale = 1; time = realtimeSinceStartup = timeSinceLevelLoad = 0; frameCount = 0; }
    }

    // Keys the host pressed are down for the next frame and up in the frame after; there are no touches or mouse.
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static void Press(KeyCode key) => down.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Unlike Unity, where GetKey stays true while a key is held, this returns the same as
        /// GetKeyDown.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => default;
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        internal static void EndFrame() { up.Clear(); up.UnionWith(down); down.Clear(); }
        internal static void Clear() { up.Clear(); down.Clear(); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int seed { set => rng = new System.Random(value); }
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// Unity's float Range can return max; NextDouble stays below 1, so this never does.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static float value => (float)rng.NextDouble();
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
    }
}
