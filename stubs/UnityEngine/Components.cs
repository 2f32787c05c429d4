// Stand-in for the game engine (Unity): the small components and assets (camera, light, audio,
// animation, renderer, material, UI Text and Image, the image-effect base class). They draw and
// play nothing; they keep the values they are given. Written from what src/ calls; see
// shared/engine.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public float range = 10;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true after Play until Stop is called, unlike Unity, where it turns false
        /// once the clip has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        /// <summary>
        /// This does nothing in the stub, whereas Unity's Animator switches to the named state.
        /// </summary>
        public void Play(string stateName) { }
    }

    public class Animation : Behaviour { }

    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal Material() { }
        public Material(Material source)
        {
            color = source.color;
            renderQueue = source.renderQueue;
            properties = new Dictionary<string, object>(source.properties);
        }

        public void SetTextureOffset(string name, Vector2 value) { properties["offset" + name] = value; }
        public Vector2 GetTextureOffset(string name) => properties.TryGetValue("offset" + name, out var v) ? (Vector2)v : default;
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) => properties.TryGetValue(name, out var v) ? v as Texture : null;
        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) => properties.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class Renderer : Component
    {
        Material own;
        public Material material => own ??= new Material();
    }

    public static class Graphics
    {
        /// <summary>
        /// This copies nothing in the stub, unlike Unity, which renders source into dest through
        /// the material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        Material own;
        public Material material { get => own ??= new Material(); set => own = value; }
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityStandardAssets.ImageEffects
{
    using UnityEngine;

    public class ImageEffectBase : MonoBehaviour
    {
        Material own;
        public Material material => own ??= new Material();
    }
}
