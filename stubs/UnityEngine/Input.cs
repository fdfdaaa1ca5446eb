// Stand-in for the Unity engine's Input (touches), with only what TapInput reads.
// A phone gives the engine its touches; here the host sets them: Input.Touches holds the fingers
// on the screen this frame.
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

    public static partial class Input {
        /// <summary>The touches on the screen, set by the host.</summary>
        public static List<Touch> Touches = new List<Touch>();

        public static int touchCount {
            get { return Touches.Count; }
        }

        public static Touch GetTouch(int index) {
            return Touches[index];
        }
    }
}
