// Stand-in for UnityEngine.Resources (Unity engine): nothing is loaded, so unloading completes at once.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation(true);
        }
    }
}
