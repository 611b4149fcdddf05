// Stand-in for the Unity engine (not the engine itself): textures, materials, renderers, audio,
// animation and the camera. Nothing is drawn or heard: each keeps the state the scripts set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Material(string name) { this.name = name; }
        public void SetTextureOffset(string property, Vector2 offset) { if (property == "_MainTex") mainTextureOffset = offset; }
        public void SetTextureScale(string property, Vector2 scale) { if (property == "_MainTex") mainTextureScale = scale; }
        internal Material Copy() => new Material(name) { color = color, mainTextureOffset = mainTextureOffset, mainTextureScale = mainTextureScale };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material current;
        /// <summary>
        /// The first read creates a material named after the game object, and sharedMaterial is
        /// this same per-renderer material, unlike Unity, where material makes a per-renderer copy
        /// of the shared one.
        /// </summary>
        public Material material { get => current ??= new Material(gameObject.name); set => current = value; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials => new[] { material };
        internal override void CopyTo(Component clone)
        {
            var r = (Renderer)clone;
            r.enabled = enabled;
            r.current = current?.Copy();
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, ignoreListenerVolume;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip that
        /// does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        internal override void CopyTo(Component clone)
        {
            var a = (AudioSource)clone;
            a.clip = clip; a.mute = mute; a.loop = loop; a.pitch = pitch; a.ignoreListenerVolume = ignoreListenerVolume;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>The clip last played or rewound.</summary>
        public string clip;
        /// <summary>
        /// Always returns true, even for a name with no clip, where Unity returns false.
        /// </summary>
        public bool Play(string name) { clip = name; return true; }
        public void Rewind(string name) => clip = name;
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        internal override void CopyTo(Component clone) => ((Animation)clone).clip = clip;
    }

    /// <summary>A plain orthographic camera looking along its transform's forward.</summary>
    public class Camera : Behaviour
    {
        /// <summary>Half the screen height in world units.</summary>
        public float orthographicSize = 60;

        public static Camera main => Engine.objects
            .Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(Vector3.Dot(d, transform.right) / UnitsPerPixel + Screen.width / 2f,
                               Vector3.Dot(d, transform.up) / UnitsPerPixel + Screen.height / 2f,
                               Vector3.Dot(d, transform.forward));
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(
            transform.position + transform.right * ((p.x - Screen.width / 2f) * UnitsPerPixel)
                               + transform.up * ((p.y - Screen.height / 2f) * UnitsPerPixel),
            transform.forward);
    }
}
