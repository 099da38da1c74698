// Stand-in for UnityEngine.ResourceManagement.ResourceProviders.SceneInstance (addressable assets
// package): a loaded scene.
using StandIn;

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        internal HostScene scene;

        internal SceneInstance(HostScene scene)
        {
            this.scene = scene;
        }

        // The scene is live as soon as it is loaded, so the activation is already done.
        public AsyncOperation ActivateAsync()
        {
            return new AsyncOperation(true);
        }
    }
}
