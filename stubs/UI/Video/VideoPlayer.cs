// Stand-in for UnityEngine.Video.VideoPlayer and VideoClip (Unity engine): the play time runs on the frame loop; nothing is shown.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        // The clip's length in seconds (a blank clip is 0 long).
        public double length { get; set; }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoClip clip;
        public bool playOnAwake = true;
        public double time;

        // Raised when the play time reaches the end of the clip.
        public event EventHandler loopPointReached;

        [System.NonSerialized] private bool started;

        static VideoPlayer()
        {
            Host.FrameUpdate += Tick;
        }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        // Once a frame: players that play on awake begin, then play time advances in unscaled time.
        private static void Tick()
        {
            List<VideoPlayer> players = new List<VideoPlayer>(Host.All<VideoPlayer>());
            foreach (VideoPlayer player in players)
            {
                if (player == null || !player.enabled)
                    continue;
                if (!player.started)
                {
                    player.started = true;
                    if (player.playOnAwake)
                        player.Play();
                }
                if (player.isPlaying)
                    player.Advance(Time.unscaledDeltaTime);
            }
        }

        // A player without a clip counts as a blank clip.
        private void Advance(float deltaTime)
        {
            time += deltaTime;
            double length = clip == null ? 0 : clip.length;
            if (time < length)
                return;
            Stop();
            loopPointReached?.Invoke(this);
        }
    }
}
