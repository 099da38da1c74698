// Stand-in for UnityEngine.AudioClip, AudioSource, AudioListener, AnimationCurve, AudioRolloffMode and
// AudioSourceCurveType (Unity engine): nothing is heard. A clip holds its samples; a source keeps
// its settings and the position of what it plays, which runs in unscaled time (times |pitch|) in the
// host's FrameUpdate phase, as sound is not slowed by Time.timeScale.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public enum AudioSourceCurveType
    {
        CustomRolloff,
        SpatialBlend,
        ReverbZoneMix,
        Spread
    }

    // A curve is art: held and passed on, never evaluated here.
    [Serializable]
    public class AnimationCurve
    {
    }

    public class AudioClip : Object
    {
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Channels = 1;
        [SerializeField] private int m_Frequency = 44100;
        [SerializeField] private float[] m_Data;

        private AudioClip()
        {
        }

        public int samples => m_Samples;
        public int channels => m_Channels;
        public int frequency => m_Frequency;
        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        /// <summary>
        /// The stream flag is ignored in this stub, and the clip only holds what SetData writes; in
        /// Unity that flag makes a streamed clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.m_Samples = Math.Max(0, lengthSamples);
            c.m_Channels = Math.Max(1, channels);
            c.m_Frequency = frequency;
            return c;
        }

        // Reads interleaved samples from offsetSamples on; samples never set read as 0.
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0)
            {
                return false;
            }
            int start = offsetSamples * m_Channels;
            int total = m_Samples * m_Channels;
            for (int i = 0; i < data.Length; i++)
            {
                int at = start + i;
                data[i] = m_Data != null && at < total ? m_Data[at] : 0f;
            }
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0)
            {
                return false;
            }
            int start = offsetSamples * m_Channels;
            int total = m_Samples * m_Channels;
            if (m_Data == null)
            {
                m_Data = new float[total];
            }
            for (int i = 0; i < data.Length && start + i < total; i++)
            {
                m_Data[start + i] = data[i];
            }
            return true;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] private float m_Volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool bypassEffects;
        public bool bypassListenerEffects;
        public bool bypassReverbZones;
        public int priority = 128;
        public float panStereo;
        public float spatialBlend;
        public float reverbZoneMix = 1f;
        public float dopplerLevel = 1f;
        public float spread;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public bool spatialize;
        public float minDistance = 1f;
        public float maxDistance = 500f;

        [SerializeField] private AnimationCurve[] m_Curves = new AnimationCurve[4];

        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_Time;
        [NonSerialized] private readonly List<float> m_OneShotsLeft = new List<float>();

        private static bool s_Hooked;

        public AudioSource()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                Host.FrameUpdate += TickAll;
            }
        }

        // Kept between 0 and 1, as the engine's.
        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        // True while the clip or a one-shot is still sounding.
        public bool isPlaying => m_Playing || m_OneShotsLeft.Count > 0;

        // Position in the clip, in seconds.
        public float time
        {
            get => m_Time;
            set => m_Time = clip != null ? Mathf.Clamp(value, 0f, clip.length) : 0f;
        }

        // Plays the clip from the current time (a finished or stopped clip is back at 0).
        public void Play()
        {
            // A disabled or inactive source returns here without a word; Unity logs a warning that
            // a disabled audio source cannot play.
            if (clip == null || !isActiveAndPlayable)
            {
                return;
            }
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Time = 0f;
            m_OneShotsLeft.Clear();
        }

        /// <summary>
        /// The volume scale v is ignored in this stub; Unity multiplies the one-shot's loudness by
        /// it.
        /// </summary>
        public void PlayOneShot(AudioClip c, float v)
        {
            if (c == null || !isActiveAndPlayable)
            {
                return;
            }
            m_OneShotsLeft.Add(c.length);
        }

        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve)
        {
            m_Curves[(int)type] = curve;
        }

        public AnimationCurve GetCustomCurve(AudioSourceCurveType type)
        {
            return m_Curves[(int)type];
        }

        private bool isActiveAndPlayable => enabled && gameObject.activeInHierarchy;

        // Plays its clip when it goes live (if playOnAwake); stops when it is disabled or its object turns inactive.
        internal override void LiveChanged(bool live)
        {
            if (!live)
            {
                Stop();
            }
            else if (playOnAwake && clip != null)
            {
                m_Time = 0f;
                m_Playing = true;
            }
        }

        private static void TickAll()
        {
            float dt = Time.unscaledDeltaTime;
            foreach (AudioSource s in Host.All<AudioSource>())
            {
                // A negative pitch still moves the position forward here, because of the absolute
                // value; Unity plays the clip backwards.
                s.Tick(dt * Math.Abs(s.pitch));
            }
        }

        private void Tick(float dt)
        {
            for (int i = m_OneShotsLeft.Count - 1; i >= 0; i--)
            {
                m_OneShotsLeft[i] -= dt;
                if (m_OneShotsLeft[i] <= 0f)
                {
                    m_OneShotsLeft.RemoveAt(i);
                }
            }
            if (!m_Playing)
            {
                return;
            }
            float length = clip != null ? clip.length : 0f;
            m_Time += dt;
            if (m_Time >= length)
            {
                if (loop && length > 0f)
                {
                    m_Time %= length;
                }
                else
                {
                    m_Playing = false;
                    m_Time = 0f;
                }
            }
        }
    }
}
