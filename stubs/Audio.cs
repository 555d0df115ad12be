// Stand-in for the Unity engine's audio: AudioClip, AudioSource and AudioMixer. Nothing is heard;
// what plays is written to the host's output (clip, source, volume), as a speaker would make it
// heard. Plain re-implementation; not the engine.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float seconds;
        public float length => seconds;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, seconds = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1, m_Pitch = 1, m_SpatialBlend, m_PanStereo;
        [SerializeField] bool m_Loop;
        float playingUntil = -1;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }
        public float panStereo { get => m_PanStereo; set => m_PanStereo = Mathf.Clamp(value, -1, 1); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool isPlaying => playingUntil >= 0 && (m_Loop || Time.time < playingUntil);

        void Sound(AudioClip played, string how)
        {
            string where = m_SpatialBlend > 0 ? " at " + transform.position : "";
            StandIn.Host.Print(string.Format(CultureInfo.InvariantCulture, "[sound] {0} {1} on {2}, volume {3:0.##}, pitch {4:0.##}{5}",
                how, played.name, name, m_Volume, m_Pitch, where));
        }

        public void Play()
        {
            if (m_Clip == null) return;
            playingUntil = Time.time + m_Clip.length / Mathf.Max(0.01f, Mathf.Abs(m_Pitch));
            Sound(m_Clip, m_Loop ? "loops" : "plays");
        }

        public void Stop()
        {
            if (isPlaying && m_Clip != null) StandIn.Host.Print("[sound] stops " + m_Clip.name + " on " + name);
            playingUntil = -1;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Sound(clip, "plays");
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is stored and true returned, where Unity returns false for a name that is not
        /// an exposed parameter; GetFloat here is false only for a name never set.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
