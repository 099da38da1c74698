// Stand-in for UnityEngine.Time (Unity engine): a plain working replacement. Time only moves with
// StandIn.Host's frames (1/60 s each); inside FixedUpdate deltaTime is the fixed step.
using System;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;
        internal static float delta = Host.FrameTime;
        internal static float unscaledDelta = Host.FrameTime;
        internal static bool inFixedStep;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;

        // Scaled seconds since the start, as of this frame.
        public static float time => (float)World.time;

        public static float unscaledDeltaTime => unscaledDelta;

        public static float fixedDeltaTime { get; set; } = Host.FrameTime;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void ResetDefaults()
        {
            scale = 1f;
            delta = Host.FrameTime;
            unscaledDelta = Host.FrameTime;
            inFixedStep = false;
            fixedDeltaTime = Host.FrameTime;
        }
    }
}
