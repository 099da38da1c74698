// Stand-in for Cinemachine.LensSettings (Cinemachine package): the lens values the code sets.
using System;

namespace Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        public float OrthographicSize;
        public float Dutch;
    }
}
