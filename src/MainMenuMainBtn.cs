/*
 * Plays the assigned AudioController each time the pointer enters this button, through the event
 * system's pointer-enter callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainMenuMainBtn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    #region Inspector

    [SerializeField] private AudioController audioController;
    [SerializeField] private GameObject underLine;

    #endregion
    #region IPointer

    public void OnPointerEnter(PointerEventData eventData)
    {
        // audioController must be assigned in the inspector, or hovering fails here.
        audioController.Play();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    #endregion
    #region Public

    public void UnderlineOff()
    {
    }

    #endregion
}
