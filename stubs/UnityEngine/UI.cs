// Stand-in for Unity UI (UnityEngine.UI), UnityEngine.Events and TextMesh Pro (TMPro): a text field holds its text,
// a button calls its onClick listeners when the host clicks it; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);
    public partial class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveListener(UnityAction a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
    public partial class UnityEvent<T> {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> a) => listeners.Add(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T v) { foreach (var l in listeners.ToArray()) l(v); }
    }
}

namespace UnityEngine {
    public partial class RectTransform : Transform { }
}

namespace UnityEngine.UI {
    public partial class Graphic : Behaviour {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
    }
    public partial class MaskableGraphic : Graphic { }
    public partial class Image : MaskableGraphic {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
    public partial class Text : MaskableGraphic { public string text = ""; public int fontSize; }

    public struct SpriteState { public Sprite highlightedSprite, pressedSprite, disabledSprite, selectedSprite; }

    public partial class Selectable : Behaviour {
        public bool interactable = true;
        public SpriteState spriteState;
        public Graphic targetGraphic;
        /// <summary>
        /// Falls back to an Image on the same object, unlike Unity, which gives null when
        /// targetGraphic is not an Image.
        /// </summary>
        public Image image => targetGraphic as Image ?? GetComponent<Image>();
    }
    public partial class Button : Selectable {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        // The host's tap: a click reaches the listeners only on an active, enabled and interactable button.
        public bool Click() {
            if (!isActiveAndEnabled || !interactable) return false;
            onClick.Invoke();
            return true;
        }
    }
    public partial class Slider : Selectable { public float value, minValue, maxValue = 1f; }
    public partial class Scrollbar : Selectable { public float value, size; }
    public partial class Toggle : Selectable { public bool isOn; }
    public partial class CanvasScaler : Behaviour {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution;
        public float matchWidthOrHeight;
    }
}

namespace TMPro {
    using UnityEngine;
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, Midline }
    public partial class TMP_Text : UnityEngine.UI.MaskableGraphic {
        public string text = "";
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;
    }
    public partial class TextMeshProUGUI : TMP_Text { }
    public partial class TextMeshPro : TMP_Text { }
    public partial class TMP_InputField : UnityEngine.UI.Selectable {
        public string text = "";
        public TMP_Text textComponent;
    }
}
