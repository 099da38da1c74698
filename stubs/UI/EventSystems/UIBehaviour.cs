// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI): the base of the UI components, a MonoBehaviour.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
