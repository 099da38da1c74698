// Stand-in for DG.Tweening.TweenSettingsExtensions (tweening package): the chained settings of a
// tween and the building of sequences.
using System;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // Sets a setting on t unless it is null, and gives t back for the next one.
        static T Apply<T>(T t, Action<T> set) where T : Tween
        {
            if (t != null)
            {
                set(t);
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return Apply(t, x => x.ease = ease);
        }

        // loops -1 repeats forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            return Apply(t, x =>
            {
                x.loops = loops == 0 ? 1 : loops;
                x.loopType = loopType;
            });
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            return Apply(t, x => x.autoKill = autoKillOnCompletion);
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return Apply(t, x => x.isIndependentUpdate = isIndependentUpdate);
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            return Apply(t, x =>
            {
                x.updateType = updateType;
                x.isIndependentUpdate = isIndependentUpdate;
            });
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            return Apply(t, x => x.onComplete = action);
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            return Apply(t, x => x.onStart = action);
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            return Apply(t, x => x.onUpdate = action);
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            return Apply(t, x => x.onKill = action);
        }

        // The callback gets the index of the waypoint reached; 0 is the start of the path.
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            return Apply(t, x => x.onWaypointChange = action);
        }

        // Puts t at the end of the sequence.
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Place(0, t, true);
            return s;
        }

        // Puts t at the start time of the tween added last.
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.JoinTween(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s.AddCallback(atPosition, callback);
            return s;
        }
    }
}
