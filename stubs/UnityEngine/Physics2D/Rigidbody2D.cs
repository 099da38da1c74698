// Stand-in for UnityEngine.Rigidbody2D (Unity engine): a plain body moved by velocity and gravity each
// physics step (see PhysicsWorld2D).
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;
        public RigidbodyInterpolation2D interpolation;

        // Force accumulated (already divided by mass) for the next step.
        internal Vector2 pendingAcceleration;
        internal bool hasPendingMove;
        internal Vector2 pendingMove;

        public Rigidbody2D()
        {
            PhysicsWorld2D.Hook();
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            float m = mass > 0f ? mass : 1f;
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force * (1f / m);
            }
            else
            {
                pendingAcceleration += force * (1f / m);
            }
        }

        // Moves the body towards p at the next physics step, up to the solid colliders in the way.
        public void MovePosition(Vector2 p)
        {
            pendingMove = p;
            hasPendingMove = true;
        }

        // The body leaves the simulation with its object and comes back with no move: one pending when it
        // goes, or asked while it is away, is dropped.
        internal override void LiveChanged(bool live)
        {
            hasPendingMove = false;
        }

        // Fills contacts with the solid contacts of this body's colliders; returns how many were written.
        public int GetContacts(ContactPoint2D[] contacts)
        {
            return PhysicsWorld2D.GetContacts(this, contacts);
        }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }

    public enum RigidbodyInterpolation2D
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }
}
