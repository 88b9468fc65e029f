// Stand-in for UnityEngine audio: AudioSource, AudioClip (sample data kept in memory) and AudioListener; nothing is played.
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioClip : Object
    {
        float[] m_Data = new float[0];

        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        /// <summary>
        /// The stream flag is ignored: the samples are always held in memory, where GetData and
        /// SetData reach them.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                m_Data = new float[Math.Max(0, lengthSamples * channels)]
            };

        // Interleaved samples from sample offsetSamples on.
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(m_Data, start, data, 0, Math.Max(0, Math.Min(data.Length, m_Data.Length - start)));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(data, 0, m_Data, start, Math.Max(0, Math.Min(data.Length, m_Data.Length - start)));
            return true;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        /// <summary>
        /// Only stored; Unity scales all audio output by it.
        /// </summary>
        public static float volume { get; set; } = 1f;
    }
}
