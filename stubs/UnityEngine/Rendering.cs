// Stand-in for the Unity engine's rendering, animation and audio components: they keep the values they are
// given (colours, sprites, sorting, clips, volumes) and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public partial class Texture : Object { public int width, height; }
    public partial class Texture2D : Texture { }
    public partial class Sprite : Object { public Texture2D texture = new Texture2D(); }
    public partial class Shader : Object { }

    public partial class Material : Object {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
        public Color color = Color.white;
        public Texture mainTexture;
        public void SetColor(string name, Color c) { if (name == "_Color") color = c; else colors[name] = c; }
        public Color GetColor(string name) => name == "_Color" ? color : colors.TryGetValue(name, out var c) ? c : Color.clear;
        public void SetTextureOffset(string name, Vector2 v) => offsets[name] = v;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }

    public partial class Renderer : Component {
        Material _material;
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>
        /// The copy is made on first read and then kept, but unlike Unity, sharedMaterial still
        /// points at the original afterwards.
        /// </summary>
        public Material material { get => _material ??= sharedMaterial != null ? new Material(sharedMaterial) : new Material(); set => _material = value; }
        public int sortingLayerID;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        /// <summary>
        /// Only enabled and active count here, unlike Unity, where this tells whether any camera
        /// renders it.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }
    public partial class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public partial class MeshRenderer : Renderer { }
    public partial class ParticleSystemRenderer : Renderer { }
    public partial class LineRenderer : Renderer {
        Vector3[] positions = new Vector3[0];
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth, endWidth;
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPositions(Vector3[] p) { for (int i = 0; i < p.Length && i < positions.Length; i++) positions[i] = p[i]; }
        public void SetPosition(int i, Vector3 p) => positions[i] = p;
        public Vector3 GetPosition(int i) => positions[i];
    }
    public partial class TrailRenderer : Renderer { public float time; public void Clear() { } }

    public partial class TextMesh : Component { public string text; public Color color = Color.white; }

    public partial class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        public Color startColor = Color.white;
        internal bool emitting = true;
        public struct EmissionModule {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
        public EmissionModule emission => new EmissionModule { system = this };
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Clear() { }
    }

    public partial class AnimationClip : Object { public float length; }
    public partial class RuntimeAnimatorController : Object { public AnimationClip[] animationClips = new AnimationClip[0]; }

    public partial class Animator : Behaviour {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        // The state last played, so a reader can tell what the animation shows.
        public string currentState;
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        /// <summary>
        /// A trigger name becomes currentState at once, unlike Unity, where a trigger only sets a
        /// parameter for the controller's transitions; SetBool below keeps nothing.
        /// </summary>
        public void SetTrigger(string name) { currentState = name; }
        public void SetBool(string name, bool value) { }
    }

    public partial class AudioClip : Object { public float length; }
    public partial class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop, playOnAwake = true, mute;
        public float volume = 1f, pitch = 1f, maxDistance = 500f;
        public int priority = 128;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
    }

    public partial class Camera : Behaviour {
        /// <summary>
        /// Any camera found is returned, unlike Unity, which wants an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        public float orthographicSize = 5f;
        public Color backgroundColor;
        /// <summary>
        /// The camera is treated as orthographic and p.z is ignored, so the point gets the camera's
        /// own z; e.g. at 1920x1080 with size 5, pixel x 1920 gives 8.89 right of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x / Screen.width - 0.5f) * 2f * orthographicSize * Screen.width / Screen.height, (p.y / Screen.height - 0.5f) * 2f * orthographicSize, 0) + transform.position;
        public Vector3 WorldToScreenPoint(Vector3 p) { var d = p - transform.position; return new Vector3((d.x / (2f * orthographicSize * Screen.width / Screen.height) + 0.5f) * Screen.width, (d.y / (2f * orthographicSize) + 0.5f) * Screen.height, 0); }
    }
    public partial class Canvas : Behaviour { public Camera worldCamera; public int sortingOrder; }

    public static partial class Gizmos {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
    }
}
