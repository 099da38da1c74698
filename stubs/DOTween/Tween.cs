// Stand-in for DG.Tweening.Tween, Tweener and Sequence (tweening package): tweens that run on the
// host's frame loop (see TweenManager). A tween's time includes its delay; a tween appended to a
// sequence is driven by that sequence's time instead of the frame loop.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal const double Epsilon = 1e-5;

        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal UpdateType updateType = UpdateType.Normal;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        internal TweenCallback<int> onWaypointChange;

        internal Sequence parent;
        internal bool killed;
        internal bool playing = true;
        internal bool started;
        internal bool completed;
        internal bool failed;
        internal double elapsed;
        bool muted;
        bool killing;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        // True until the tween is killed (a completed tween with auto-kill off stays active).
        public bool active => !killed;

        // Delay plus every loop; infinite loops count once inside a sequence.
        internal double FullDuration => delay + (double)duration * (loops < 0 ? 1 : loops);

        internal abstract void Startup();

        internal abstract void ApplyLoop(int loop, double inLoop);

        // Puts the tween at `time` (delay included), firing the callbacks passed unless muted.
        internal void Goto(double time, bool callbacks)
        {
            if (killed || failed)
            {
                return;
            }
            bool wasMuted = muted;
            muted = !callbacks;
            try
            {
                GotoInner(time);
            }
            finally
            {
                muted = wasMuted;
            }
        }

        void GotoInner(double time)
        {
            if (!started)
            {
                if (time < delay - Epsilon)
                {
                    return;
                }
                started = true;
                Startup();
                Call(onStart);
                if (killed)
                {
                    return;
                }
            }
            double p = Math.Max(0, time - delay);
            bool infinite = loops < 0 && parent == null;
            int count = loops < 0 ? 1 : Math.Max(1, loops);
            int loop;
            double inLoop;
            bool done;
            if (duration <= 0)
            {
                loop = infinite ? 0 : count - 1;
                inLoop = 0;
                done = true;
            }
            else if (!infinite && p >= (double)duration * count - Epsilon)
            {
                loop = count - 1;
                inLoop = duration;
                done = true;
            }
            else
            {
                loop = (int)Math.Floor(p / duration);
                inLoop = Math.Min(duration, p - (double)loop * duration);
                done = false;
            }
            ApplyLoop(loop, inLoop);
            if (killed || failed)
            {
                return;
            }
            Call(onUpdate);
            if (killed)
            {
                return;
            }
            if (!done)
            {
                completed = false;
                return;
            }
            if (completed || muted)
            {
                return;
            }
            completed = true;
            Call(onComplete);
            if (parent == null && !killing && !killed)
            {
                if (autoKill)
                {
                    DoKill(false);
                }
                else
                {
                    playing = false;
                }
            }
        }

        // Runs a callback; an exception in it is logged and the tween goes on.
        internal void Call(TweenCallback callback)
        {
            if (muted || callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e) when (!Host.RethrowErrors)
            {
                TweenManager.LogError(e);
            }
        }

        internal void CallWaypoint(int index)
        {
            if (muted || onWaypointChange == null)
            {
                return;
            }
            try
            {
                onWaypointChange(index);
            }
            catch (Exception e) when (!Host.RethrowErrors)
            {
                TweenManager.LogError(e);
            }
        }

        internal void DoKill(bool complete)
        {
            if (killed || parent != null)
            {
                return;
            }
            if (complete && !completed)
            {
                killing = true;
                if (loops < 0)
                {
                    // An infinite tween completes at the end of its current loop.
                    double p = Math.Max(0, elapsed - delay);
                    loops = duration > 0 ? (int)Math.Floor(p / duration) + 1 : 1;
                }
                elapsed = FullDuration;
                Goto(elapsed, true);
                killing = false;
            }
            MarkKilled();
            TweenManager.Remove(this);
            Call(onKill);
        }

        internal virtual void MarkKilled()
        {
            killed = true;
            playing = false;
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (killed || parent != null)
            {
                return;
            }
            if (changeDelayTo >= 0)
            {
                delay = changeDelayTo;
            }
            if (started)
            {
                Rewind();
            }
            completed = false;
            elapsed = includeDelay ? 0 : delay;
            playing = true;
        }

        // Puts the values back at the start without callbacks.
        internal virtual void Rewind()
        {
            Goto(delay, false);
            completed = false;
        }

        // True when the tween was made on an engine object that has been destroyed since.
        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }
    }

    public class Tweener : Tween
    {
        Action startup;
        Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            ease = Ease.OutQuad;
        }

        internal override void Startup()
        {
            if (startup == null)
            {
                return;
            }
            try
            {
                startup();
            }
            catch (Exception e) when (!Host.RethrowErrors)
            {
                // In this stub a startup exception only marks the tween failed: later Goto calls
                // do nothing and active stays true. DOTween in safe mode kills a tween whose
                // startup throws.
                failed = true;
                TweenManager.LogError(e);
            }
        }

        internal override void ApplyLoop(int loop, double inLoop)
        {
            double t = duration > 0 ? inLoop / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1 - t;
            }
            if (parent != null && TargetDestroyed())
            {
                return;
            }
            try
            {
                apply(EaseCurve.Evaluate(ease, t));
            }
            catch (Exception e) when (!Host.RethrowErrors)
            {
                // A throwing setter likewise leaves the tween failed but not killed here, whereas
                // DOTween in safe mode kills the tween.
                failed = true;
                TweenManager.LogError(e);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Child
        {
            public Tween tween;
            public double start;
        }

        sealed class Callback
        {
            public TweenCallback callback;
            public double time;
        }

        readonly List<Child> children = new List<Child>();
        readonly List<Callback> callbacks = new List<Callback>();
        double lastInsert;
        double position = -1;
        int lastLoop = -1;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Place(double at, Tween t, bool append)
        {
            if (t == null || t.killed || t.parent != null || t == this)
            {
                return;
            }
            if (append)
            {
                at = duration;
            }
            t.parent = this;
            t.elapsed = 0;
            TweenManager.Remove(t);
            children.Add(new Child { tween = t, start = at });
            lastInsert = at;
            duration = (float)Math.Max(duration, at + t.FullDuration);
        }

        internal void JoinTween(Tween t)
        {
            Place(lastInsert, t, false);
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal void AddCallback(float at, TweenCallback callback)
        {
            callbacks.Add(new Callback { callback = callback, time = at });
            duration = Math.Max(duration, at);
        }

        internal override void Startup()
        {
        }

        internal override void ApplyLoop(int loop, double inLoop)
        {
            double s = inLoop;
            if (ease != Ease.Linear && duration > 0)
            {
                s = EaseCurve.Evaluate(ease, inLoop / duration) * (double)duration;
            }
            bool yoyo = loopType == LoopType.Yoyo;
            if (yoyo && loop % 2 == 1)
            {
                s = duration - s;
            }
            while (lastLoop < loop)
            {
                if (lastLoop >= 0)
                {
                    MoveTo(yoyo && lastLoop % 2 == 1 ? 0 : duration);
                }
                lastLoop++;
                if (!yoyo && lastLoop > 0)
                {
                    RewindChildren();
                }
            }
            MoveTo(s);
        }

        // Moves the sequence's own time to s: children take their local times, callbacks passed
        // going forward fire.
        void MoveTo(double s)
        {
            bool forward = s >= position;
            int n = children.Count;
            for (int k = 0; k < n; k++)
            {
                Child c = children[forward ? k : n - 1 - k];
                double local = s - c.start;
                if (local < 0 && !c.tween.started)
                {
                    continue;
                }
                local = Math.Max(0, Math.Min(local, c.tween.FullDuration));
                if (c.tween.started && c.tween.elapsed == local)
                {
                    continue;
                }
                c.tween.elapsed = local;
                c.tween.Goto(local, true);
                if (killed)
                {
                    return;
                }
            }
            if (forward)
            {
                for (int k = 0; k < callbacks.Count; k++)
                {
                    Callback c = callbacks[k];
                    if (c.time > position && c.time <= s + Epsilon)
                    {
                        Call(c.callback);
                        if (killed)
                        {
                            return;
                        }
                    }
                }
            }
            position = s;
        }

        void RewindChildren()
        {
            for (int k = children.Count - 1; k >= 0; k--)
            {
                Tween t = children[k].tween;
                if (t.started)
                {
                    t.elapsed = 0;
                    t.Goto(0, false);
                    t.completed = false;
                }
            }
            position = -1;
        }

        internal override void Rewind()
        {
            RewindChildren();
            lastLoop = -1;
        }

        internal override void MarkKilled()
        {
            base.MarkKilled();
            foreach (Child c in children)
            {
                c.tween.MarkKilled();
            }
        }
    }
}
