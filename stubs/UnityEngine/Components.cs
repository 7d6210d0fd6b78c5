// Stand-in for the engine's assets and plain components: materials, sprites, audio, lights, cameras, renderers,
// canvas groups and the inspector attributes. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name) { this.name = name; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
        public void SetColor(string property, Color value) { colors[property] = value; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length = 1f;

        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute;
        float startedAt = -1;

        public bool isPlaying { get { return startedAt >= 0 && (loop || Time.time - startedAt < clip.length); } }
        public void Play()
        {
            startedAt = Time.time;
            Host.Log("Audio: " + clip?.name + (mute ? " (muted)" : ""));
        }
        public void Stop() { startedAt = -1; }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
