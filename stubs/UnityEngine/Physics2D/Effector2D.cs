// Stand-in for UnityEngine.Effector2D and PlatformEffector2D (Unity engine): a plain one-way platform
// rule used by the physics step (see PhysicsWorld2D).
namespace UnityEngine
{
    public class Effector2D : Behaviour
    {
        // When on, only bodies whose layer is in colliderMask collide with the effector's colliders.
        public bool useColliderMask = true;
        public int colliderMask = -1;
    }

    // One-way platform: a body passes up through it from below and stands on it from above.
    public class PlatformEffector2D : Effector2D
    {
    }
}
