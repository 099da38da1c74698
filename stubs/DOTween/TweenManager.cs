// Stand-in for the tween runner of the tweening package: keeps the live tweens and advances them in
// the host's tween phase (StandIn.Host.TweenStep), by Time.deltaTime or, for tweens set to
// independent update, Time.unscaledDeltaTime. A tween made before a frame's tween phase is advanced
// in that same phase. Normal, Late and Fixed tweens all run in that phase.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Host.TweenStep += Step;
            Host.Resetting += Clear;
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        static void Step()
        {
            Tween[] now = tweens.ToArray();
            foreach (Tween t in now)
            {
                if (t.killed || t.parent != null)
                {
                    continue;
                }
                if (t.TargetDestroyed())
                {
                    t.DoKill(false);
                    continue;
                }
                if (!t.playing)
                {
                    continue;
                }
                t.elapsed += t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                t.Goto(t.elapsed, true);
                if (t.failed)
                {
                    t.DoKill(false);
                }
            }
        }

        // Kills the live tweens made on targetOrId; returns how many.
        internal static int Kill(object targetOrId, bool complete)
        {
            if (targetOrId == null)
            {
                return 0;
            }
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && t.parent == null && ReferenceEquals(t.target, targetOrId))
                {
                    t.DoKill(complete);
                    n++;
                }
            }
            return n;
        }

        static void Clear()
        {
            foreach (Tween t in tweens)
            {
                t.MarkKilled();
            }
            tweens.Clear();
        }

        internal static void LogError(Exception e)
        {
            Debug.LogError(e.GetType().Name + " in a tween: " + e.Message);
        }
    }
}
