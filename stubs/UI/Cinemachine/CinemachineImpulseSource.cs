// Stand-in for Cinemachine.CinemachineImpulseSource (Cinemachine package): records the impulses asked for; nothing shakes.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineImpulseSource : MonoBehaviour
    {
        // The force of the last impulse and how many have been generated (read by tests).
        public float LastImpulseForce { get; private set; }

        public int ImpulseCount { get; private set; }

        public void GenerateImpulseWithForce(float force)
        {
            LastImpulseForce = force;
            ImpulseCount++;
        }
    }
}
