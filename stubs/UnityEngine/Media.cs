// Stand-in for the Unity engine: audio on the simulated clock, renderers, animators and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Plays no sound and holds no samples; clips, renderers, animators and particles keep only the
    /// state that scenes read back, and Resources loads from a folder on disk.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Only the duration is kept; channels and stream are ignored.
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioSettings
    {
        /// <summary>
        /// Reads the simulated clock, not audio hardware.
        /// </summary>
        public static double dspTime { get { return Engine.Now; } }
    }

    /// <summary>
    /// Sounds start now, after a delay or at a DSP time; each plays for length / pitch (for ever
    /// while looping). Every sound that starts is written to the log.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public bool loop;

        class Voice { public double start, end; public bool oneShot; }
        readonly List<Voice> voices = new List<Voice>();

        public bool isPlaying { get { return voices.Any(v => v.start <= Engine.Now && Engine.Now < v.end); } }

        void Begin(AudioClip sound, double at, bool oneShot)
        {
            if (!oneShot) voices.RemoveAll(v => !v.oneShot);
            if (sound == null) return;
            double end = loop && !oneShot ? double.PositiveInfinity : at + sound.length / Math.Abs(pitch);
            voices.Add(new Voice { start = at, end = end, oneShot = oneShot });
            Engine.Write("[sound] " + Engine.Device + " " + gameObject.name + ": " + sound.name + " pitch " + pitch.ToString("0.###")
                + " volume " + volume.ToString("0.##") + " at " + at.ToString("0.000") + (oneShot ? " (one-shot)" : loop ? " (loop)" : ""));
        }

        public void Play() { Begin(clip, Engine.Now, false); }
        public void PlayDelayed(float delay) { Begin(clip, Engine.Now + delay, false); }
        public void PlayScheduled(double time) { Begin(clip, time, false); }
        public void PlayOneShot(AudioClip sound) { Begin(sound, Engine.Now, true); }

        /// <summary>Ends every sound of this source, scheduled ones too.</summary>
        public void Stop() { voices.Clear(); }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class RuntimeAnimatorController : Object { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    /// <summary>Remembers the bools and triggers it was given.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var value) && value; }
        /// <summary>
        /// Triggers pile up in the list and are never consumed; in Unity a transition resets them.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    /// <summary>Reads the game's Resources folder, copied beside the program by the build.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly (string extension, Type type)[] kinds =
        {
            (".png", typeof(Sprite)), (".wav", typeof(AudioClip)), (".controller", typeof(RuntimeAnimatorController))
        };

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>
        /// Only .png, .wav and .controller files are found, each as a bare object; Unity loads
        /// packed assets of any type.
        /// </summary>
        static Object Load(string path, Type type)
        {
            var file = Path.Combine(Root, path.Replace('\\', '/'));
            foreach (var kind in kinds)
                if (type.IsAssignableFrom(kind.type) && File.Exists(file + kind.extension))
                    return Read(file + kind.extension, kind.type);
            return null;
        }

        public static Object[] LoadAll(string path, Type type)
        {
            var folder = Path.Combine(Root, path.Replace('\\', '/'));
            if (!Directory.Exists(folder)) return new Object[0];
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .SelectMany(f => kinds.Where(k => f.EndsWith(k.extension) && type.IsAssignableFrom(k.type)).Select(k => Read(f, k.type)))
                .ToArray();
        }

        static Object Read(string file, Type type)
        {
            if (loaded.TryGetValue(file, out var asset)) return asset;
            asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            // Only the clip's length is read from the WAV file; no sample data is loaded.
            if (asset is AudioClip clip) clip.length = WavSeconds(File.ReadAllBytes(file));
            loaded[file] = asset;
            return asset;
        }

        /// <summary>The data chunk's size over the byte rate of the fmt chunk.</summary>
        static float WavSeconds(byte[] wav)
        {
            int byteRate = 0;
            for (int at = 12; at + 8 <= wav.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
                int size = BitConverter.ToInt32(wav, at + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, at + 16);
                if (id == "data") return byteRate == 0 ? 0 : (float)size / byteRate;
                at += 8 + size + (size & 1);
            }
            return 0;
        }
    }
}
