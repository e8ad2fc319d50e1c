// Plain stand-in for the Unity engine: the components the scripts read and set. They keep the values set
// on them; nothing is drawn, moved by physics or played aloud.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A named blank placeholder for art.
    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite has no public constructor and is made with Sprite.Create; this one takes
        /// only a name and holds no image.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    // Parameters set and read by name.
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }
    }

    // A clip that only has a length.
    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float sourceVolume = 1f;
        bool playing;

        // Kept within 0..1, as Unity clamps it.
        public float volume
        {
            get => sourceVolume;
            set => sourceVolume = Math.Clamp(value, 0f, 1f);
        }

        public bool isPlaying => playing;

        /// <summary>
        /// Here the flag stays true until Stop is called, while in Unity isPlaying turns false by
        /// itself once a non-looping clip ends.
        /// </summary>
        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Texture : Object
    {
    }

    public class MovieTexture : Texture
    {
        bool playing;

        public bool isPlaying => playing;

        public void Play()
        {
            playing = true;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture texture) ? texture : null;

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
