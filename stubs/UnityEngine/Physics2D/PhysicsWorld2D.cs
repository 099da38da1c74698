// Part of the stand-in for the Unity engine's 2D physics: the plain world behind Physics2D and Rigidbody2D.
// Each physics step moves the bodies by velocity and gravity (or to their MovePosition point), stops them at
// solid colliders and sends the trigger and collision messages for pairs that start, stay or stop touching.
// No other solver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using StandIn;

namespace UnityEngine
{
    // A live collider as the world sees it during one query or step.
    internal sealed class Entry2D
    {
        public Collider2D col;
        public Rigidbody2D body;
        public Effector2D effector;
        public GameObject go;
        public int layer;
        public Shape2D shape;
    }

    internal static class PhysicsWorld2D
    {
        /// <summary>
        /// Gravity is a constant acting only along y in this stub, so it cannot be changed; in
        /// Unity, Physics2D.gravity is a settable vector whose default y is this value.
        /// </summary>
        internal const float Gravity = -9.81f;
        // Colliders this close count as touching (resting contact).
        internal const float Skin = 0.01f;
        // Overlaps smaller than this are rounding, not penetration.
        private const float Eps = 1e-4f;

        private static bool hooked;
        // Bit b of ignoredLayers[a] set: layers a and b do not collide.
        private static readonly int[] ignoredLayers = new int[32];
        private static Dictionary<PairKey, Pair> pairs = new Dictionary<PairKey, Pair>(new PairKeyComparer());
        // The colliders live when World.liveVersion was candidatesVersion: while it stays, a superset of
        // the live ones in the order of Host.All.
        private static readonly List<Collider2D> candidates = new List<Collider2D>();
        private static int candidatesVersion = -1;

        // Subscribes the step once; called by the collider and body constructors.
        internal static void Hook()
        {
            if (hooked)
            {
                return;
            }
            hooked = true;
            Host.PhysicsStep += Step;
            Host.Resetting += Clear;
        }

        private static void Clear()
        {
            pairs = new Dictionary<PairKey, Pair>(new PairKeyComparer());
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
        }

        internal static void SetLayersIgnored(int a, int b, bool ignore)
        {
            if (a < 0 || a > 31 || b < 0 || b > 31)
            {
                return;
            }
            if (ignore)
            {
                ignoredLayers[a] |= 1 << b;
                ignoredLayers[b] |= 1 << a;
            }
            else
            {
                ignoredLayers[a] &= ~(1 << b);
                ignoredLayers[b] &= ~(1 << a);
            }
        }

        // The enabled colliders on active objects, with their world shapes.
        internal static List<Entry2D> Collect()
        {
            return Collect(-1);
        }

        // The same, only those on a layer in layerMask (the others cost nothing).
        internal static List<Entry2D> Collect(int layerMask)
        {
            List<Collider2D> cands = Candidates();
            List<Entry2D> list = new List<Entry2D>();
            for (int i = 0; i < cands.Count; i++)
            {
                Collider2D c = cands[i];
                if (!Usable(c, layerMask))
                {
                    continue;
                }
                Rigidbody2D body = c.attachedRigidbody;
                if (body != null && !body.simulated)
                {
                    continue;
                }
                Entry2D e = new Entry2D();
                e.col = c;
                e.body = body;
                e.go = c.gameObject;
                e.layer = e.go.layer;
                e.shape = c.GetShape();
                if (c.usedByEffector)
                {
                    Effector2D eff = c.GetComponent<Effector2D>();
                    if (eff != null && eff.enabled)
                    {
                        e.effector = eff;
                    }
                }
                list.Add(e);
            }
            return list;
        }

        // A superset of the live colliders, in the order of Host.All: test each with Usable. Queries use
        // it to work out shapes and bodies only for the colliders they reach.
        internal static List<Collider2D> Candidates()
        {
            if (candidatesVersion != World.liveVersion)
            {
                candidates.Clear();
                List<Component> all = World.OfType(typeof(Collider2D));
                for (int i = 0; i < all.Count; i++)
                {
                    if (!all[i].isDestroyed && all[i].gameObject.activeInHierarchy)
                    {
                        candidates.Add((Collider2D)all[i]);
                    }
                }
                candidatesVersion = World.liveVersion;
            }
            return candidates;
        }

        // Live, enabled and on a layer in layerMask (its body still to be checked with Simulated).
        internal static bool Usable(Collider2D c, int layerMask)
        {
            return !c.isDestroyed && c.enabled && (layerMask & (1 << (c.gameObject.layer & 31))) != 0 && c.gameObject.activeInHierarchy;
        }

        // Not on a body taken out of the simulation.
        internal static bool Simulated(Collider2D c)
        {
            Rigidbody2D body = c.attachedRigidbody;
            return body == null || body.simulated;
        }

        private static void Step(float dt)
        {
            List<Entry2D> entries = Collect();
            foreach (Rigidbody2D body in Host.All<Rigidbody2D>().ToList())
            {
                if (body != null && body.simulated)
                {
                    MoveBody(body, entries, dt);
                }
            }
            foreach (Entry2D e in entries)
            {
                e.shape = e.col.GetShape();
            }
            UpdateContacts(entries);
        }

        private static void MoveBody(Rigidbody2D body, List<Entry2D> entries, float dt)
        {
            Vector2 v = body.velocity;
            // Unity rotates bodies under torque and collision, but this stub never rotates a body,
            // so FreezeRotation has no effect here. Every simulated body also gets gravity,
            // whereas a kinematic body in Unity does not.
            v.y += Gravity * body.gravityScale * dt;
            v += body.pendingAcceleration * dt;
            if (body.drag > 0f)
            {
                v *= 1f / (1f + body.drag * dt);
            }
            body.pendingAcceleration = Vector2.zero;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                v.x = 0f;
            }
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                v.y = 0f;
            }
            // A MovePosition goes to its point instead of by the velocity, stopped at solid colliders too.
            Vector2 move = v * dt;
            if (body.hasPendingMove)
            {
                body.hasPendingMove = false;
                move = body.pendingMove - body.position;
            }
            List<Entry2D> own = new List<Entry2D>();
            foreach (Entry2D e in entries)
            {
                if (ReferenceEquals(e.body, body) && !e.col.isTrigger)
                {
                    own.Add(e);
                }
            }
            for (int axis = 0; axis < 2; axis++)
            {
                float d = axis == 0 ? move.x : move.y;
                if (d == 0f)
                {
                    continue;
                }
                bool blocked;
                d = Sweep(body, own, entries, axis, d, out blocked);
                Vector3 p = body.transform.position;
                if (axis == 0)
                {
                    p.x += d;
                    if (blocked)
                    {
                        v.x = 0f;
                    }
                }
                else
                {
                    p.y += d;
                    if (blocked)
                    {
                        v.y = 0f;
                    }
                }
                body.transform.position = p;
                foreach (Entry2D e in own)
                {
                    if (axis == 0)
                    {
                        e.shape.cx += d;
                    }
                    else
                    {
                        e.shape.cy += d;
                    }
                }
            }
            body.velocity = v;
        }

        // How far the body's solid colliders can move by d along the axis (0 = x, 1 = y) before they
        // reach a solid collider of another object; circles are taken as their boxes here.
        private static float Sweep(Rigidbody2D body, List<Entry2D> own, List<Entry2D> entries, int axis, float d, out bool blocked)
        {
            blocked = false;
            float allowed = Math.Abs(d);
            foreach (Entry2D a in own)
            {
                foreach (Entry2D b in entries)
                {
                    if (ReferenceEquals(b.body, body) || b.col.isTrigger || !Collides(a, b) || !EffectorAllows(b, a) || !EffectorAllows(a, b))
                    {
                        continue;
                    }
                    if (IsOneWay(b) && (axis == 0 || d > 0f))
                    {
                        continue;
                    }
                    Shape2D sa = a.shape;
                    Shape2D sb = b.shape;
                    float side;
                    float gap;
                    float half;
                    if (axis == 0)
                    {
                        side = Math.Min(sa.MaxY, sb.MaxY) - Math.Max(sa.MinY, sb.MinY);
                        gap = d > 0f ? sb.MinX - sa.MaxX : sa.MinX - sb.MaxX;
                        half = sb.hx;
                    }
                    else
                    {
                        side = Math.Min(sa.MaxX, sb.MaxX) - Math.Max(sa.MinX, sb.MinX);
                        gap = d > 0f ? sb.MinY - sa.MaxY : sa.MinY - sb.MaxY;
                        half = sb.hy;
                    }
                    // Only colliders ahead of the body; one it sits in up to its middle pushes it back
                    // to the near face, one it is deeper in lets it out.
                    if (side <= Eps || gap < -half)
                    {
                        continue;
                    }
                    // A hit only shortens the move, and MoveBody then zeroes that velocity
                    // component. Unlike Unity, the body that was hit is never pushed, and mass,
                    // friction and bounciness play no part.
                    if (gap < allowed)
                    {
                        allowed = gap;
                        blocked = true;
                    }
                }
            }
            return d > 0f ? allowed : -allowed;
        }

        // Layer matrix and Physics2D.IgnoreCollision.
        private static bool Collides(Entry2D a, Entry2D b)
        {
            if ((ignoredLayers[a.layer & 31] & (1 << (b.layer & 31))) != 0)
            {
                return false;
            }
            return !a.col.Ignores(b.col) && !b.col.Ignores(a.col);
        }

        // An effector with its collider mask on collides only with the layers in the mask.
        private static bool EffectorAllows(Entry2D withEffector, Entry2D other)
        {
            Effector2D eff = withEffector.effector;
            // Effectors only filter by their collider mask in this stub. Unity's area, point,
            // surface and buoyancy effectors also apply forces, and none are applied here.
            return eff == null || !eff.useColliderMask || (eff.colliderMask & (1 << (other.layer & 31))) != 0;
        }

        private static bool IsOneWay(Entry2D e)
        {
            // In this stub, any enabled PlatformEffector2D makes its collider one-way, solid only
            // from above, whatever its settings. In Unity, one-way behaviour is a setting of the
            // effector, and its surface arc and rotation can be changed.
            return e.effector is PlatformEffector2D;
        }

        // A one-way platform touches only what stands on it: above its top and not rising.
        private static bool StandsOn(Entry2D e, Entry2D platform)
        {
            return e.shape.MinY >= platform.shape.MaxY - Skin && (e.body == null || e.body.velocity.y <= Eps);
        }

        private static bool Touching(Shape2D a, Shape2D b)
        {
            if (a.circle && b.circle)
            {
                float dx = a.cx - b.cx;
                float dy = a.cy - b.cy;
                return Math.Sqrt(dx * dx + dy * dy) - (a.r + b.r) <= Skin;
            }
            if (a.circle || b.circle)
            {
                Shape2D c = a.circle ? a : b;
                Shape2D box = a.circle ? b : a;
                float dx = c.cx - Math.Clamp(c.cx, box.MinX, box.MaxX);
                float dy = c.cy - Math.Clamp(c.cy, box.MinY, box.MaxY);
                return Math.Sqrt(dx * dx + dy * dy) - c.r <= Skin;
            }
            return Math.Abs(a.cx - b.cx) - (a.hx + b.hx) <= Skin && Math.Abs(a.cy - b.cy) - (a.hy + b.hy) <= Skin;
        }

        private static void UpdateContacts(List<Entry2D> entries)
        {
            Dictionary<PairKey, Pair> now = new Dictionary<PairKey, Pair>(new PairKeyComparer());
            List<Pair> enters = new List<Pair>();
            List<Pair> stays = new List<Pair>();
            for (int i = 0; i < entries.Count; i++)
            {
                for (int j = i + 1; j < entries.Count; j++)
                {
                    Entry2D a = entries[i];
                    Entry2D b = entries[j];
                    if ((a.body == null && b.body == null) || ReferenceEquals(a.body, b.body))
                    {
                        continue;
                    }
                    bool trigger = a.col.isTrigger || b.col.isTrigger;
                    if (!Collides(a, b))
                    {
                        continue;
                    }
                    if (!trigger)
                    {
                        if (!EffectorAllows(a, b) || !EffectorAllows(b, a))
                        {
                            continue;
                        }
                        if ((IsOneWay(a) && !StandsOn(b, a)) || (IsOneWay(b) && !StandsOn(a, b)))
                        {
                            continue;
                        }
                    }
                    if (!Touching(a.shape, b.shape))
                    {
                        continue;
                    }
                    PairKey key = new PairKey(a.col, b.col, trigger);
                    Pair p;
                    if (pairs.TryGetValue(key, out p))
                    {
                        stays.Add(p);
                    }
                    else
                    {
                        p = new Pair(a, b, trigger);
                        enters.Add(p);
                    }
                    bool same = ReferenceEquals(p.a, a.col);
                    p.SetContact(same ? a.shape : b.shape, same ? b.shape : a.shape);
                    now[key] = p;
                }
            }
            List<Pair> exits = new List<Pair>();
            foreach (KeyValuePair<PairKey, Pair> kv in pairs)
            {
                if (!now.ContainsKey(kv.Key))
                {
                    exits.Add(kv.Value);
                }
            }
            pairs = now;
            foreach (Pair p in exits)
            {
                p.Send(p.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
            }
            foreach (Pair p in enters)
            {
                p.Send(p.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
            }
            foreach (Pair p in stays)
            {
                p.Send(p.trigger ? "OnTriggerStay2D" : "OnCollisionStay2D");
            }
        }

        internal static int GetContacts(Rigidbody2D body, ContactPoint2D[] contacts)
        {
            int n = 0;
            foreach (Pair p in pairs.Values)
            {
                if (n >= contacts.Length)
                {
                    break;
                }
                if (p.trigger)
                {
                    continue;
                }
                if (ReferenceEquals(p.bodyA, body))
                {
                    contacts[n++] = new ContactPoint2D { point = p.point, normal = p.normal, collider = p.b, otherCollider = p.a };
                }
                else if (ReferenceEquals(p.bodyB, body))
                {
                    contacts[n++] = new ContactPoint2D { point = p.point, normal = -p.normal, collider = p.a, otherCollider = p.b };
                }
            }
            return n;
        }

        // Two colliders touching, with what the messages need kept from when they were alive.
        private sealed class Pair
        {
            public readonly Collider2D a;
            public readonly Collider2D b;
            public readonly bool trigger;
            public readonly Rigidbody2D bodyA;
            public readonly Rigidbody2D bodyB;
            private readonly GameObject goA;
            private readonly GameObject goB;
            private readonly Transform trA;
            private readonly Transform trB;
            private readonly GameObject bodyGoA;
            private readonly GameObject bodyGoB;
            // Contact point and normal (pointing from b to a) at the last step.
            public Vector2 point;
            public Vector2 normal;

            public Pair(Entry2D ea, Entry2D eb, bool trigger)
            {
                a = ea.col;
                b = eb.col;
                this.trigger = trigger;
                bodyA = ea.body;
                bodyB = eb.body;
                goA = ea.go;
                goB = eb.go;
                trA = ea.go.transform;
                trB = eb.go.transform;
                bodyGoA = bodyA != null && !ReferenceEquals(bodyA.gameObject, goA) ? bodyA.gameObject : null;
                bodyGoB = bodyB != null && !ReferenceEquals(bodyB.gameObject, goB) ? bodyB.gameObject : null;
            }

            public void SetContact(Shape2D sa, Shape2D sb)
            {
                float x = (Math.Max(sa.MinX, sb.MinX) + Math.Min(sa.MaxX, sb.MaxX)) * 0.5f;
                float y = (Math.Max(sa.MinY, sb.MinY) + Math.Min(sa.MaxY, sb.MaxY)) * 0.5f;
                point = new Vector2(x, y);
                float gapX = Math.Abs(sa.cx - sb.cx) - (sa.hx + sb.hx);
                float gapY = Math.Abs(sa.cy - sb.cy) - (sa.hy + sb.hy);
                if (gapX > gapY)
                {
                    normal = new Vector2(sa.cx >= sb.cx ? 1f : -1f, 0f);
                }
                else
                {
                    normal = new Vector2(0f, sa.cy >= sb.cy ? 1f : -1f);
                }
            }

            public void Send(string message)
            {
                object toA = trigger ? (object)b : new Collision2D { collider = b, otherCollider = a, rigidbody = bodyB, gameObject = goB, transform = trB };
                object toB = trigger ? (object)a : new Collision2D { collider = a, otherCollider = b, rigidbody = bodyA, gameObject = goA, transform = trA };
                SendTo(goA, message, toA);
                SendTo(bodyGoA, message, toA);
                SendTo(goB, message, toB);
                SendTo(bodyGoB, message, toB);
            }

            private static void SendTo(GameObject go, string message, object arg)
            {
                if (go != null)
                {
                    Host.Send(go, message, arg);
                }
            }
        }

        private readonly struct PairKey
        {
            public readonly Collider2D a;
            public readonly Collider2D b;
            public readonly bool trigger;

            public PairKey(Collider2D a, Collider2D b, bool trigger)
            {
                this.a = a;
                this.b = b;
                this.trigger = trigger;
            }
        }

        // Same two colliders in either order, compared by reference.
        private sealed class PairKeyComparer : IEqualityComparer<PairKey>
        {
            public bool Equals(PairKey x, PairKey y)
            {
                return x.trigger == y.trigger
                    && ((ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b)) || (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a)));
            }

            public int GetHashCode(PairKey k)
            {
                return (RuntimeHelpers.GetHashCode(k.a) ^ RuntimeHelpers.GetHashCode(k.b)) + (k.trigger ? 1 : 0);
            }
        }
    }
}
