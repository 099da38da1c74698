/*
 * Plays the UI manager's pointer-enter sound whenever the pointer enters this element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UiPointerEnterSound : MonoBehaviour, IPointerEnterHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        UIManager.Instance.pointerEnterSound.Play();
    }
}
