// Stand-in for UnityEngine.Physics2D (Unity engine): plain queries against the live colliders (boxes and
// circles), filtered by layer mask and sorted by distance. Queries hit triggers too, and a ray that starts
// inside a collider hits it at distance 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            PhysicsWorld2D.SetLayersIgnored(layer1, layer2, ignore);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            collider1.SetIgnored(collider2, ignore);
            collider2.SetIgnored(collider1, ignore);
        }

        /// <summary>
        /// Every query here needs its distance and layer mask passed in and has no depth range.
        /// Unity's versions default the distance to infinity and the mask to DefaultRaycastLayers,
        /// and also take optional minDepth and maxDepth values that filter colliders by their Z
        /// position.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, 0f, distance, layerMask);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, direction, 0f, distance, layerMask).ToArray();
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            return Fill(Cast(origin, direction, 0f, distance, layerMask), results);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            List<RaycastHit2D> hits = Line(start, end, layerMask);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask)
        {
            return Line(start, end, layerMask).ToArray();
        }

        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask)
        {
            return Fill(Line(start, end, layerMask), results);
        }

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            return Fill(Cast(origin, direction, radius, distance, layerMask), results);
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            List<Collider2D> found = Overlap(point, 0f, 0f, false, layerMask);
            return found.Count > 0 ? found[0] : null;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = Overlap(point, radius, radius, true, layerMask);
            return found.Count > 0 ? found[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Overlap(point, radius, radius, true, layerMask).ToArray();
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            return Fill(Overlap(point, radius, radius, true, layerMask), results);
        }

        // The angle is not applied: the box stays axis-aligned.
        public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask)
        {
            // In Unity, the box is rotated by angle degrees before the overlap test.
            return Fill(Overlap(point, Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f, false, layerMask), results);
        }

        private static int Fill<T>(List<T> found, T[] results)
        {
            int n = Math.Min(found.Count, results.Length);
            for (int i = 0; i < n; i++)
            {
                results[i] = found[i];
            }
            return n;
        }

        private static List<RaycastHit2D> Line(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 d = end - start;
            float length = d.magnitude;
            if (length < 1e-6f)
            {
                List<RaycastHit2D> hits = new List<RaycastHit2D>();
                foreach (Collider2D c in Overlap(start, 0f, 0f, false, layerMask))
                {
                    hits.Add(new RaycastHit2D { collider = c, point = start, distance = 0f });
                }
                return hits;
            }
            return Cast(start, d, 0f, length, layerMask);
        }

        // A ray (radius 0) or a swept circle from origin along direction, up to distance.
        private static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float radius, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            float len = direction.magnitude;
            if (len < 1e-6f)
            {
                return hits;
            }
            float dx = direction.x / len;
            float dy = direction.y / len;
            float max = Math.Max(distance, 0f);
            List<Collider2D> candidates = PhysicsWorld2D.Candidates();
            for (int i = 0; i < candidates.Count; i++)
            {
                Collider2D c = candidates[i];
                if (!PhysicsWorld2D.Usable(c, layerMask))
                {
                    continue;
                }
                Shape2D shape = c.GetShape();
                float t;
                float nx;
                float ny;
                bool hit = shape.circle
                    ? RayCircle(shape, origin.x, origin.y, dx, dy, radius, out t, out nx, out ny)
                    : RayBox(shape, origin.x, origin.y, dx, dy, radius, out t, out nx, out ny);
                if (!hit || t > max || !PhysicsWorld2D.Simulated(c))
                {
                    continue;
                }
                Vector2 point = new Vector2(origin.x + dx * t - nx * radius, origin.y + dy * t - ny * radius);
                if (t == 0f && radius == 0f)
                {
                    point = origin;
                }
                hits.Add(new RaycastHit2D { collider = c, point = point, normal = new Vector2(nx, ny), distance = t });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        // Ray against the box grown by radius; starting inside hits at 0 with the normal against the ray.
        private static bool RayBox(Shape2D s, float ox, float oy, float dx, float dy, float radius, out float t, out float nx, out float ny)
        {
            float minX = s.MinX - radius;
            float maxX = s.MaxX + radius;
            float minY = s.MinY - radius;
            float maxY = s.MaxY + radius;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            float enx = 0f;
            float eny = 0f;
            t = 0f;
            nx = -dx;
            ny = -dy;
            if (!Slab(ox, dx, minX, maxX, ref enter, ref exit, out float n))
            {
                return false;
            }
            if (n != 0f)
            {
                enx = n;
                eny = 0f;
            }
            if (!Slab(oy, dy, minY, maxY, ref enter, ref exit, out n))
            {
                return false;
            }
            if (n != 0f)
            {
                enx = 0f;
                eny = n;
            }
            if (exit < Math.Max(enter, 0f))
            {
                return false;
            }
            if (enter > 0f)
            {
                t = enter;
                nx = enx;
                ny = eny;
            }
            return true;
        }

        // One axis of the slab test: narrows [enter, exit]; false when the ray misses the slab. A later
        // entry gives its normal along this axis (-1 or 1), otherwise 0.
        private static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit, out float normal)
        {
            normal = 0f;
            if (Math.Abs(d) < 1e-8f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            float n = -1f;
            if (t1 > t2)
            {
                (t1, t2) = (t2, t1);
                n = 1f;
            }
            if (t1 > enter)
            {
                enter = t1;
                normal = n;
            }
            exit = Math.Min(exit, t2);
            return true;
        }

        private static bool RayCircle(Shape2D s, float ox, float oy, float dx, float dy, float radius, out float t, out float nx, out float ny)
        {
            float r = s.r + radius;
            float px = ox - s.cx;
            float py = oy - s.cy;
            float c = px * px + py * py - r * r;
            t = 0f;
            nx = -dx;
            ny = -dy;
            if (c <= 0f)
            {
                return true;
            }
            float b = px * dx + py * dy;
            float disc = b * b - c;
            if (disc < 0f)
            {
                return false;
            }
            t = -b - (float)Math.Sqrt(disc);
            if (t < 0f)
            {
                return false;
            }
            nx = (px + dx * t) / r;
            ny = (py + dy * t) / r;
            return true;
        }

        // Colliders touching a box (half sizes hx, hy) or a circle (radius hx) around point, nearest first.
        private static List<Collider2D> Overlap(Vector2 point, float hx, float hy, bool circle, int layerMask)
        {
            List<KeyValuePair<float, Collider2D>> found = new List<KeyValuePair<float, Collider2D>>();
            List<Collider2D> candidates = PhysicsWorld2D.Candidates();
            for (int i = 0; i < candidates.Count; i++)
            {
                Collider2D c = candidates[i];
                if (!PhysicsWorld2D.Usable(c, layerMask))
                {
                    continue;
                }
                Shape2D s = c.GetShape();
                // Distance from the query centre to the collider, and from the query shape to it.
                float near = Distance(s, point.x, point.y);
                float gap;
                if (circle)
                {
                    gap = near - hx;
                }
                else if (s.circle)
                {
                    float cx = Math.Clamp(s.cx, point.x - hx, point.x + hx);
                    float cy = Math.Clamp(s.cy, point.y - hy, point.y + hy);
                    gap = (float)Math.Sqrt((cx - s.cx) * (cx - s.cx) + (cy - s.cy) * (cy - s.cy)) - s.r;
                }
                else
                {
                    gap = Math.Max(Math.Abs(s.cx - point.x) - (s.hx + hx), Math.Abs(s.cy - point.y) - (s.hy + hy));
                }
                if (gap <= 0f && PhysicsWorld2D.Simulated(c))
                {
                    found.Add(new KeyValuePair<float, Collider2D>(near, c));
                }
            }
            return found.OrderBy(f => f.Key).Select(f => f.Value).ToList();
        }

        private static float Distance(Shape2D s, float x, float y)
        {
            if (s.circle)
            {
                float d = (float)Math.Sqrt((x - s.cx) * (x - s.cx) + (y - s.cy) * (y - s.cy)) - s.r;
                return Math.Max(d, 0f);
            }
            float dx = x - Math.Clamp(x, s.MinX, s.MaxX);
            float dy = y - Math.Clamp(y, s.MinY, s.MaxY);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
