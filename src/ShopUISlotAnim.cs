/*
 * Hover and sold-out effects for a shop slot. Pointer enter plays a sound, grows the slot slightly
 * and fades its Image in; pointer exit shrinks it and fades it out. SoldOutAnim sets isSoldOut,
 * which blocks both hover handlers, and plays a stamp-then-nails animation.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopUISlotAnim : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool isSoldOut;
    [SerializeField] private Transform soldOutImage;
    [SerializeField] private Transform[] nailImage = new Transform[2];

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if (!isSoldOut)
        {
            UIManager.Instance.pointerEnterSound.Play();
            PointerEnterUiAnim();
        }
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        if (!isSoldOut)
        {
            PointerExitUiAnim();
        }   
    }

    private void PointerEnterUiAnim()
    {
        transform.DOScale(new Vector2(1.024f, 1.024f), 0.1f).SetEase(Ease.Linear);
        var img = transform.GetComponent<Image>();
        img.DOColor(new Vector4(img.color.r, img.color.g, img.color.b, 1f), 0.3f);
    }

    private void PointerExitUiAnim()
    {
        // Stops the hover scale tween on this transform so the quick shrink does not compete with
        // it; the colour tweens target the Image and are left running.
        DOTween.Kill(transform);
        transform.DOScale(Vector2.one, 0.04f).SetEase(Ease.OutExpo);
        var img = transform.GetComponent<Image>();
        img.DOColor(new Vector4(img.color.r, img.color.g, img.color.b, 0f), 0.3f);
    }

    public void SoldOutAnim(bool _onOff, bool _sound = true)
    {
        if (_onOff)
        {
            isSoldOut = true;
            // Runs after isSoldOut is set, clearing any hover scale and alpha so the sold-out slot
            // rests at normal size.
            PointerExitUiAnim();
            soldOutImage.gameObject.SetActive(true);

            soldOutImage.localScale = new Vector3(1.2f, 1.2f, 1f);

            nailImage[0].localEulerAngles = new Vector3(0f, 0f, -90f);
            nailImage[1].localEulerAngles = new Vector3(0f, 0f, -90f);

            if(_sound)
            {
                UIManager.Instance.shopSoldOutPanel.Play();
            }
        
            // The nails start turning from -90 to 0 degrees only after the 0.3 s stamp bounce from
            // 1.2x completes; with _sound false both sounds are skipped.
            soldOutImage.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                if (_sound)
                 {
                    UIManager.Instance.shopNailPanel.Play(); 
                 }              
                nailImage[0].DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutExpo);
                nailImage[1].DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutExpo);
            });
        }
        else
        {
            // Turning off only hides the stamp and clears the flag; the nails keep their rotation
            // until the next sold-out call resets them.
            soldOutImage.gameObject.SetActive(false);
            isSoldOut = false;
        }
    }
}
