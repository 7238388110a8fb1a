// Stand-in for the Unity engine's rendering and sound: sprites, renderers, text meshes, the
// Animator and audio hold what the scripts set on them; nothing is drawn or heard.
using System;

namespace UnityEngine
{
    public class Texture2D : Object { }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material own;

        /// <summary>Each renderer has its own material, as Unity's material property gives.</summary>
        public Material material { get { return own ?? (own = new Material()); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class AnimationClip : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        private string state = string.Empty;

        public void Play(string stateName) { state = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField]
        private float level = 1f;

        /// <summary>Clamped to 0..1.</summary>
        public float volume { get { return level; } set { level = Math.Clamp(value, 0f, 1f); } }

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip oneShot) { }
    }
}
