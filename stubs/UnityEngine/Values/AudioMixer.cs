// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup (Unity engine): a mixer holds the
// values of its exposed parameters (named by the start with Expose); nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Exposed = new Dictionary<string, float>();

        // Makes a parameter settable, with its starting value.
        public void Expose(string n, float value = 0f)
        {
            m_Exposed[n] = value;
        }

        // The exposed parameters and their values (what the start's show prints).
        public IReadOnlyDictionary<string, float> Exposed => m_Exposed;

        // False (and nothing stored) for a parameter that is not exposed, as the engine.
        public bool SetFloat(string n, float v)
        {
            if (n == null || !m_Exposed.ContainsKey(n))
            {
                return false;
            }
            m_Exposed[n] = v;
            return true;
        }

        public bool GetFloat(string n, out float v)
        {
            if (n != null && m_Exposed.TryGetValue(n, out v))
            {
                return true;
            }
            v = 0f;
            return false;
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
