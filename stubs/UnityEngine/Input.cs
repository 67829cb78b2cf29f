// Stand-in for UnityEngine.Input (Unity engine): the key, mouse button and touch count that the host sets for
// one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Mouse0 = 323
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttonsDown = new HashSet<int>();

        public static int touchCount { get; private set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown.Contains(button);
        }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>The host taps the screen (mouse button 0 and one touch) for the next frame.</summary>
        public static void Tap()
        {
            buttonsDown.Add(0);
            touchCount = 1;
        }

        internal static void Clear()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            touchCount = 0;
        }
    }
}
