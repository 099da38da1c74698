// Stand-in for UnityEngine.Rendering.Volume, VolumeProfile and VolumeComponent (render pipeline package): hold the effect settings the code sets; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class VolumeComponent : ScriptableObject
    {
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        // The first component of that type in the profile.
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent each in components)
            {
                T match = each as T;
                if (match != null)
                {
                    component = match;
                    return true;
                }
            }
            component = null;
            return false;
        }
    }

    public class Volume : MonoBehaviour
    {
        public VolumeProfile profile;
        public float weight = 1f;
    }
}
