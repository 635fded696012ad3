// Stand-in for the Unity engine's input (Input, KeyCode): there is no keyboard or mouse; keys,
// mouse buttons and axes are in the state a test or the engine player sets (SetKey,
// SetMouseButton, SetAxis). A key or button set down (or up) counts as just pressed (or just
// released) until the end of the next frame. The characters typed in a frame (inputString) are
// those of the printable keys just pressed, in capitals while Shift is held, and '\b' for
// Backspace.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The keys the game reads, with the engine's numbers.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Space = 32,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        LeftShift = 304,
        LeftControl = 306,
        AltGr = 313,
    }

    /// <summary>
    /// The state of keys, mouse buttons and axes.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<KeyCode, Press> Keys = new Dictionary<KeyCode, Press>();

        private static readonly Dictionary<int, Press> MouseButtons = new Dictionary<int, Press>();

        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        /// <summary>
        /// Presses (true) or releases (false) a key.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            Input.Set(Input.Keys, key, down);
        }

        /// <summary>
        /// Presses (true) or releases (false) a mouse button: 0 left, 1 right, 2 middle.
        /// </summary>
        public static void SetMouseButton(int button, bool down)
        {
            Input.Set(Input.MouseButtons, button, down);
        }

        /// <summary>
        /// Sets an axis ("Mouse X", "Mouse Y", "Mouse ScrollWheel"...) until it is set again.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            Input.Axes[axisName] = value;
        }

        /// <summary>
        /// Gets the characters typed in this frame.
        /// </summary>
        public static string inputString
        {
            get
            {
                string typed = string.Empty;
                foreach (KeyValuePair<KeyCode, Press> key in Input.Keys)
                {
                    if (key.Value.JustChanged(true) && (key.Key == KeyCode.Backspace || (key.Key >= KeyCode.Space && (int)key.Key < 127)))
                    {
                        char character = (char)key.Key;
                        typed += Input.GetKey(KeyCode.LeftShift) ? char.ToUpperInvariant(character) : character;
                    }
                }

                return typed;
            }
        }

        public static bool GetKey(KeyCode key)
        {
            return Input.Get(Input.Keys, key).Down;
        }

        /// <summary>
        /// Reads a key by its name ("y", "space", "left shift"...).
        /// </summary>
        public static bool GetKey(string name)
        {
            KeyCode key;
            if (!Enum.TryParse(name.Replace(" ", string.Empty), true, out key))
            {
                throw new ArgumentException("Input Key named: " + name + " is unknown");
            }

            return Input.GetKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Input.Get(Input.Keys, key).JustChanged(true);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Input.Get(Input.Keys, key).JustChanged(false);
        }

        public static bool GetMouseButton(int button)
        {
            return Input.Get(Input.MouseButtons, button).Down;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Input.Get(Input.MouseButtons, button).JustChanged(true);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return Input.Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        private static void Set<T>(Dictionary<T, Press> presses, T key, bool down)
        {
            if (Input.Get(presses, key).Down != down)
            {
                presses[key] = new Press { Down = down, LastFrame = Time.frameCount + 1 };
            }
        }

        private static Press Get<T>(Dictionary<T, Press> presses, T key)
        {
            Press press;
            return presses.TryGetValue(key, out press) ? press : new Press { LastFrame = -1 };
        }

        /// <summary>
        /// Whether a key or button is down, and the last frame in which that change is new.
        /// </summary>
        private struct Press
        {
            public bool Down;

            public int LastFrame;

            public bool JustChanged(bool down)
            {
                return this.Down == down && Time.frameCount <= this.LastFrame;
            }
        }
    }
}
