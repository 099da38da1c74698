// Stand-in for DG.Tweening.DOTweenVisualManager (tweening package): a component that does nothing here.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenVisualManager : MonoBehaviour
    {
    }
}
