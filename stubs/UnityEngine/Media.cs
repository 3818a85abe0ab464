// Stands in for the Unity engine's media and scene components (Camera, Animation, AudioSource, Renderer, ParticleSystem, ...): they keep state, draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float aspect => Screen.width / (float)Screen.height;
        /// <summary>
        /// Unity returns only an enabled camera tagged MainCamera, or null; this stub falls back to
        /// any enabled camera when none is tagged.
        /// </summary>
        public static Camera main =>
            Engine.FindAll(typeof(Camera), true).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.tag == "MainCamera" ? 0 : 1).FirstOrDefault();
        public static Camera mainCamera => main;
        // A plain perspective view: the screen centre looks down the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = transform.InverseTransformPoint(p);
            float s = Screen.height / (2 * Mathf.Max(0.01f, l.z) * System.MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2));
            return new Vector3(Screen.width / 2f + l.x * s, Screen.height / 2f + l.y * s, l.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, maxDistance = 500;
        public bool loop, mute;
        public AudioRolloffMode rolloffMode;
        bool playing;
        /// <summary>
        /// Unity's isPlaying turns false when a non-looping clip ends; here it stays true after
        /// Play until Stop or Pause, as long as a clip is set.
        /// </summary>
        public bool isPlaying => playing && clip != null;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public float length = 1;
    }

    // Playing a clip sets the current state; nothing moves. Placeholder clips last one second.
    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationState current;
        public AnimationState this[string name]
        {
            get
            {
                var s = states.FirstOrDefault(x => x.name == name);
                // Unity gives null for a name with no state; the stub adds one.
                if (s == null) states.Add(s = new AnimationState { name = name });
                return s;
            }
        }
        public bool isPlaying => current != null;
        public bool Play(string animation) { current = this[animation]; return true; }
        public void CrossFade(string animation) => Play(animation);
        public void Stop() => current = null;
    }

    public class AnimationCurve { }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object { }
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        public Material material { get => mats.Length > 0 ? mats[0] : null; set => mats = new[] { value }; }
        public Material[] materials { get => mats; set => mats = value ?? new Material[0]; }
    }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1, startLifetime = 5;
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUISkin : Object { }
}
