// Stand-in for DG.Tweening.DOTweenModulePhysics2D (tweening package): moving a 2D rigidbody
// (through MovePosition) to a point or along a path.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModulePhysics2D
    {
        public static Tweener DOMove(this Rigidbody2D target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default;
            return new Tweener(target, duration, () => from = target.position,
                t => target.MovePosition(Lerp.Snap(Lerp.Of(from, endValue, t), snapping)));
        }

        // The path runs from the body's position at the start through every point, at an even speed
        // along its length. OnWaypointChange gets 0 at the start and i when path[i - 1] is reached.
        public static Tweener DOPath(this Rigidbody2D target, Vector2[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // gizmoColor and pathMode go unused in this stub, while DOTween uses gizmoColor to
            // draw the path in the editor's scene view.
            Vector2[] points = (Vector2[])(path ?? new Vector2[0]).Clone();
            PathCurve curve = null;
            int reached = -1;
            Tweener tweener = null;
            tweener = new Tweener(target, duration, () =>
            {
                curve = new PathCurve(target.position, points, pathType == PathType.CatmullRom, Math.Max(1, resolution));
                reached = -1;
            }, t =>
            {
                int waypoint;
                Vector2 p = curve.At(t, out waypoint);
                target.MovePosition(p);
                if (waypoint < reached)
                {
                    reached = waypoint;
                }
                while (reached < waypoint)
                {
                    reached++;
                    tweener.CallWaypoint(reached);
                }
            });
            return tweener;
        }

        // A polyline sampled from the path, with the length along it of every waypoint.
        sealed class PathCurve
        {
            readonly List<Vector2> samples = new List<Vector2>();
            readonly List<double> lengths = new List<double>();
            readonly List<double> waypointLengths = new List<double>();

            public PathCurve(Vector2 start, Vector2[] path, bool curved, int resolution)
            {
                List<Vector2> wps = new List<Vector2> { start };
                wps.AddRange(path);
                Add(start);
                waypointLengths.Add(0);
                for (int i = 0; i + 1 < wps.Count; i++)
                {
                    Vector2 p0 = wps[Math.Max(0, i - 1)];
                    Vector2 p1 = wps[i];
                    Vector2 p2 = wps[i + 1];
                    Vector2 p3 = wps[Math.Min(wps.Count - 1, i + 2)];
                    int steps = curved ? resolution : 1;
                    for (int s = 1; s <= steps; s++)
                    {
                        Add(curved ? CatmullRom(p0, p1, p2, p3, (float)s / steps) : p2);
                    }
                    waypointLengths.Add(lengths[lengths.Count - 1]);
                }
            }

            void Add(Vector2 p)
            {
                double length = 0;
                if (samples.Count > 0)
                {
                    Vector2 q = samples[samples.Count - 1];
                    length = lengths[lengths.Count - 1] + Math.Sqrt((double)(p.x - q.x) * (p.x - q.x) + (double)(p.y - q.y) * (p.y - q.y));
                }
                samples.Add(p);
                lengths.Add(length);
            }

            static Vector2 CatmullRom(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t)
            {
                float t2 = t * t;
                float t3 = t2 * t;
                float x = 0.5f * (2 * p1.x + (p2.x - p0.x) * t + (2 * p0.x - 5 * p1.x + 4 * p2.x - p3.x) * t2 + (3 * p1.x - p0.x - 3 * p2.x + p3.x) * t3);
                float y = 0.5f * (2 * p1.y + (p2.y - p0.y) * t + (2 * p0.y - 5 * p1.y + 4 * p2.y - p3.y) * t2 + (3 * p1.y - p0.y - 3 * p2.y + p3.y) * t3);
                return new Vector2(x, y);
            }

            // The point at progress t (0..1 of the length) and the last waypoint reached.
            public Vector2 At(float t, out int waypoint)
            {
                double total = lengths[lengths.Count - 1];
                double d = Math.Max(0, Math.Min(1, t)) * total;
                waypoint = 0;
                for (int i = 1; i < waypointLengths.Count; i++)
                {
                    if (waypointLengths[i] <= d + 1e-4)
                    {
                        waypoint = i;
                    }
                }
                if (t >= 1f || total <= 0)
                {
                    return t >= 1f ? samples[samples.Count - 1] : samples[0];
                }
                int k = 1;
                while (k < samples.Count - 1 && lengths[k] < d)
                {
                    k++;
                }
                double segment = lengths[k] - lengths[k - 1];
                float f = segment > 0 ? (float)((d - lengths[k - 1]) / segment) : 1f;
                return Lerp.Of(samples[k - 1], samples[k], f);
            }
        }
    }
}
