// Stand-in for Cinemachine's virtual cameras (Cinemachine package): hold the follow target, priority and lens the code sets; nothing moves the camera.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        [SerializeField] private int m_Priority = 10;
        [SerializeField] private Transform m_Follow;
        [SerializeField] private Transform m_LookAt;

        public int Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }

        public virtual Transform Follow
        {
            get { return m_Follow; }
            set { m_Follow = value; }
        }

        public virtual Transform LookAt
        {
            get { return m_LookAt; }
            set { m_LookAt = value; }
        }

        // Set false to make the camera cut to its target instead of blending.
        public bool PreviousStateIsValid { get; set; } = true;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 5f };

        // The pipeline stage of that type on this object or one of its children.
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return Find<T>(transform);
        }

        private static T Find<T>(Transform at) where T : CinemachineComponentBase
        {
            T found = at.GetComponent<T>();
            for (int i = 0; found == null && i < at.childCount; i++)
                found = Find<T>(at.GetChild(i));
            return found;
        }
    }
}
