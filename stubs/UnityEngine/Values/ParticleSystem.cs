// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles are drawn; the system keeps the
// time of its run. It plays for main.duration (looping if main.loop), its particles live
// main.startLifetime after emission ends, and it plays by itself when enabled if main.playOnAwake.
// Time is scaled time, advanced in the host's FrameUpdate phase.
using System;
using StandIn;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float c)
            {
                constantMin = c;
                constantMax = c;
            }

            public float constant
            {
                get => constantMax;
                set
                {
                    constantMin = value;
                    constantMax = value;
                }
            }

            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }

        // A view of the system's main settings (writes go to the system, as in the engine).
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration
            {
                get => m_System.m_Duration;
                set => m_System.m_Duration = value;
            }

            public bool loop
            {
                get => m_System.m_Loop;
                set => m_System.m_Loop = value;
            }

            public bool playOnAwake
            {
                get => m_System.m_PlayOnAwake;
                set => m_System.m_PlayOnAwake = value;
            }

            public MinMaxCurve startLifetime
            {
                get => m_System.m_StartLifetime;
                set => m_System.m_StartLifetime = value;
            }

            public MinMaxCurve startRotation
            {
                get => m_System.m_StartRotation;
                set => m_System.m_StartRotation = value;
            }
        }

        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        [SerializeField] private MinMaxCurve m_StartRotation = new MinMaxCurve(0f);

        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_Emitting;
        [NonSerialized] private float m_Time;
        [NonSerialized] private float m_LifeLeft;

        private static bool s_Hooked;

        public ParticleSystem()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                Host.FrameUpdate += TickAll;
            }
        }

        public MainModule main => new MainModule(this);

        public float time => m_Time;
        public bool isPlaying => m_Playing;
        public bool isEmitting => m_Emitting;
        public bool isStopped => !m_Playing && m_LifeLeft <= 0f;

        public bool IsAlive() => m_Playing || m_LifeLeft > 0f;

        public void Play()
        {
            m_Playing = true;
            m_Emitting = true;
            m_Time = 0f;
        }

        // Emission ends now; particles already out live on for their lifetime.
        public void Stop()
        {
            if (m_Emitting)
            {
                m_LifeLeft = m_StartLifetime.constantMax;
            }
            m_Playing = false;
            m_Emitting = false;
        }

        public void Clear()
        {
            m_LifeLeft = 0f;
        }

        // Plays when its object turns active (if playOnAwake); an inactive object shows nothing.
        internal override void LiveChanged(bool live)
        {
            if (live)
            {
                if (m_PlayOnAwake)
                {
                    Play();
                }
                return;
            }
            m_Playing = false;
            m_Emitting = false;
            m_LifeLeft = 0f;
        }

        private static void TickAll()
        {
            float dt = Time.deltaTime;
            foreach (ParticleSystem p in Host.All<ParticleSystem>())
            {
                p.Tick(dt);
            }
        }

        private void Tick(float dt)
        {
            if (m_Emitting)
            {
                m_Time += dt;
                if (m_Time >= m_Duration)
                {
                    if (m_Loop && m_Duration > 0f)
                    {
                        m_Time %= m_Duration;
                    }
                    else
                    {
                        m_Time = m_Duration;
                        m_Emitting = false;
                        m_LifeLeft = m_StartLifetime.constantMax;
                    }
                }
                return;
            }
            if (m_LifeLeft > 0f)
            {
                m_LifeLeft -= dt;
            }
            // A run that ended by itself stops once its last particles are gone.
            if (m_Playing && m_LifeLeft <= 0f)
            {
                m_LifeLeft = 0f;
                m_Playing = false;
            }
        }
    }
}
