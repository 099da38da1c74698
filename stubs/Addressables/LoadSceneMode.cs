// Stand-in for UnityEngine.SceneManagement.LoadSceneMode (Unity engine): how a scene load treats the
// scenes already loaded.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }
}
