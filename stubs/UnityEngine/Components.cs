// Stand-in for the Unity engine: camera, lighting, particles, curves, sound and the animator, each
// keeping the values the scripts set; sound prints a line in place of a speaker.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;

        /// <summary>The scene's first enabled camera.</summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled);
    }

    public static class RenderSettings
    {
        public static Rendering.AmbientMode ambientMode;
        public static Color ambientLight;
        public static Color fogColor;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        private float _rateOverTime = 10;

        public EmissionModule emission => new() { _system = this };

        public struct EmissionModule
        {
            internal ParticleSystem _system;

            public float rateOverTime
            {
                get => _system._rateOverTime;
                set => _system._rateOverTime = value;
            }
        }
    }

    /// <summary>Linear between the keys a scene gives.</summary>
    public class AnimationCurve
    {
        public (float time, float value)[] keys = { };

        public float Evaluate(float time) => Interpolate(keys, time, Mathf.Lerp);

        /// <summary>Between the keys either side of the time; the first and last hold beyond them.</summary>
        internal static T Interpolate<T>((float time, T value)[] keys, float time, Func<T, T, float, T> lerp)
        {
            if (keys.Length == 0) return default;
            int i = Math.Max(Array.FindLastIndex(keys, k => k.time <= time), 0), next = Math.Min(i + 1, keys.Length - 1);
            return lerp(keys[i].value, keys[next].value, next == i ? 0 : (time - keys[i].time) / (keys[next].time - keys[i].time));
        }
    }

    public class Gradient
    {
        public (float time, Color color)[] keys = { };

        public Color Evaluate(float time) => AnimationCurve.Interpolate(keys, time, Color.Lerp);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float pitch = 1;

        /// <summary>Prints the clip's name and the volume it plays at.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) =>
            Console.WriteLine($"sound: {clip.name} at volume {volume * volumeScale:0.00}");
    }

    /// <summary>
    /// Holds clips by trigger name, each a length and keys that set a component's field as their
    /// time passes.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, (float length, (float time, Component target, string field, object value)[] keys)> clips = new();

        private string _playing;
        private float _time;

        /// <summary>Plays the clip from its start.</summary>
        public void SetTrigger(string name)
        {
            _playing = clips.ContainsKey(name) ? name : _playing;
            _time = -1;
        }

        internal void Step()
        {
            if (_playing == null) return;
            var (length, keys) = clips[_playing];
            float from = _time;
            _time = MathF.Max(_time, 0) + Time.deltaTime;
            foreach (var key in keys.Where(k => k.time > from && k.time <= _time)) Engine.Set(key.target, key.field, key.value);
            if (_time >= length) _playing = null;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox, Trilight, Flat = 3 }
}
