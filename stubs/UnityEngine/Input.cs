// Stand-in for the Unity engine's Input (touches, mouse, keys), with only what TapInput reads.
// A phone gives the engine its touches; here the host sets them: Input.Touches holds the fingers
// on the screen this frame, SetMouseButton/mousePosition the mouse, SetKey the held keys.
using System.Collections.Generic;

namespace UnityEngine {
    public enum TouchPhase {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch {
        public Touch(Vector2 position, TouchPhase phase) {
            this.position = position;
            this.phase = phase;
        }

        /// <summary>Screen position in pixels, (0,0) at the bottom left.</summary>
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum KeyCode {
        RightArrow = 275,
        LeftArrow = 276
    }

    public static partial class Input {
        /// <summary>The touches on the screen, set by the host.</summary>
        public static List<Touch> Touches = new List<Touch>();

        private static readonly HashSet<int> _mouseButtons = new HashSet<int>();
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        public static int touchCount {
            get { return Touches.Count; }
        }

        public static Touch GetTouch(int index) {
            return Touches[index];
        }

        /// <summary>Mouse position in screen pixels, set by the host.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) {
            return _mouseButtons.Contains(button);
        }

        public static void SetMouseButton(int button, bool held) {
            if (held)
                _mouseButtons.Add(button);
            else
                _mouseButtons.Remove(button);
        }

        public static bool GetKey(KeyCode key) {
            return _keys.Contains(key);
        }

        public static void SetKey(KeyCode key, bool held) {
            if (held)
                _keys.Add(key);
            else
                _keys.Remove(key);
        }
    }
}
