// Stand-in for UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D and CapsuleCollider2D (Unity engine):
// plain axis-aligned boxes and circles placed by their transform (rotation is not applied).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The world shape of a collider: a box (centre and half sizes) or a circle (centre and radius).
    internal struct Shape2D
    {
        public float cx;
        public float cy;
        public float hx;
        public float hy;
        public float r;
        public bool circle;

        public float MinX => cx - hx;
        public float MaxX => cx + hx;
        public float MinY => cy - hy;
        public float MaxY => cy + hy;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public bool usedByEffector;
        public Vector2 offset;

        // Colliders this one ignores (Physics2D.IgnoreCollision); not copied by Instantiate.
        private List<Collider2D> ignored;

        public Collider2D()
        {
            PhysicsWorld2D.Hook();
        }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                    t = t.parent;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Shape2D s = GetShape();
                return new Bounds(new Vector3(s.cx, s.cy, transform.position.z), new Vector3(s.hx * 2f, s.hy * 2f, 0f));
            }
        }

        // The point of this collider nearest to p (p itself when it lies inside).
        public Vector2 ClosestPoint(Vector2 p)
        {
            Shape2D s = GetShape();
            if (s.circle)
            {
                float dx = p.x - s.cx;
                float dy = p.y - s.cy;
                float d = (float)Math.Sqrt(dx * dx + dy * dy);
                if (d <= s.r)
                {
                    return p;
                }
                return new Vector2(s.cx + dx / d * s.r, s.cy + dy / d * s.r);
            }
            return new Vector2(Math.Clamp(p.x, s.MinX, s.MaxX), Math.Clamp(p.y, s.MinY, s.MaxY));
        }

        // Half sizes before scaling; a plain Collider2D is a point.
        internal virtual Vector2 LocalHalfSize => Vector2.zero;

        internal virtual bool IsCircle => false;

        internal virtual float LocalRadius => 0f;

        /// <summary>
        /// Rotation is ignored here, unlike Unity: the offset is scaled per axis but not rotated,
        /// and a box stays axis-aligned. For example, offset (1, 0) at scale (2, 3) puts the centre
        /// 2 units right of the position.
        /// </summary>
        internal Shape2D GetShape()
        {
            Transform t = transform;
            Vector3 p = t.position;
            Vector3 scale = t.lossyScale;
            Shape2D s = new Shape2D();
            s.cx = p.x + offset.x * scale.x;
            s.cy = p.y + offset.y * scale.y;
            if (IsCircle)
            {
                s.circle = true;
                s.r = LocalRadius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
                s.hx = s.r;
                s.hy = s.r;
            }
            else
            {
                Vector2 half = LocalHalfSize;
                s.hx = Math.Abs(half.x * scale.x);
                s.hy = Math.Abs(half.y * scale.y);
            }
            return s;
        }

        internal bool Ignores(Collider2D other)
        {
            return ignored != null && ignored.Contains(other);
        }

        internal void SetIgnored(Collider2D other, bool ignore)
        {
            if (ignored == null)
            {
                ignored = new List<Collider2D>();
            }
            ignored.Remove(other);
            if (ignore)
            {
                ignored.Add(other);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 LocalHalfSize => size * 0.5f;
    }

    // A capsule is treated as its bounding box.
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);

        internal override Vector2 LocalHalfSize => size * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool IsCircle => true;

        internal override float LocalRadius => radius;
    }
}
