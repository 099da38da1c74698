// Stand-in for Cinemachine's camera stages and extensions (Cinemachine package): hold the framing and zoom values the code sets.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineComponentBase : MonoBehaviour
    {
    }

    public abstract class CinemachineExtension : MonoBehaviour
    {
    }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_ScreenX = 0.5f;
        public float m_ScreenY = 0.5f;
        public float m_SoftZoneWidth = 0.8f;
        public float m_SoftZoneHeight = 0.8f;
    }

    public class CinemachineFollowZoom : CinemachineExtension
    {
        public float m_Width = 2f;
    }
}
