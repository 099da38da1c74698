/*
 * Fills a frame detail view for one item index: FrameEquip anchors the slot image to the right
 * edge, shows every object in onOffImages, sets the icon from iconImages and points three
 * localized texts at the entry for that index. FrameUnEquip reverses this with a centered anchor,
 * hidden objects and the placeholder sprite.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using UnityEngine.Rendering.Universal;

using UnityEngine.Localization.Components;

public class InventoryFramePage : MonoBehaviour
{
    #region ~~ 00_Cashing ~~

    [Header("Cashing")]
    [SerializeField] private EquipmentImage iconImages;

    [SerializeField] private Sprite iconUnEquipImage;
    [SerializeField] private RectTransform slotTransform;

    [SerializeField] private Image imageGO;
    [SerializeField] private TextMeshProUGUI titleTMP;
    [SerializeField] private TextMeshProUGUI infoTitleTMP;
    [SerializeField] private TextMeshProUGUI infoTMP;

    [SerializeField] private GameObject[] onOffImages;

    #endregion









    #region ~~ Equip ~~

    /// <summary>
    /// _itemIndex must be a valid index into iconImages.image.
    /// </summary>
    public void FrameEquip(int _itemIndex)
    {
        ImageSlotTransformSetting(true);
        for (int i = 0; i < onOffImages.Length; i++)
        { onOffImages[i].SetActive(true);}
        
        imageGO.sprite = iconImages.image[_itemIndex];
        InputText(_itemIndex);
    }

    private void FrameUnEquip()
    {
        ImageSlotTransformSetting(false);
        for (int i = 0; i < onOffImages.Length; i++)
        { onOffImages[i].SetActive(false); }
        imageGO.sprite = iconUnEquipImage;
    }

    /// <summary>
    /// true pins the rect's right edge to the parent's right edge (anchor and pivot at x 1, x
    /// offset 0); false centers it horizontally. The vertical offset is kept in both cases.
    /// </summary>
    private void ImageSlotTransformSetting(bool _setActive)
    {
        if(_setActive == true)
        {
            slotTransform.anchorMin = new Vector2(1, 0.5f);
            slotTransform.anchorMax = new Vector2(1, 0.5f);
            slotTransform.pivot = new Vector2(1, 0.5f);

            slotTransform.anchoredPosition = new Vector2(0, slotTransform.anchoredPosition.y);

            return;
        }

        slotTransform.anchorMin = new Vector2(0.5f, 0.5f);
        slotTransform.anchorMax = new Vector2(0.5f, 0.5f);
        slotTransform.pivot = new Vector2(0.5f, 0.5f);

        slotTransform.anchoredPosition = new Vector2(0, slotTransform.anchoredPosition.y);
    }

    /// <summary>
    /// Title and info title read the same Frame_Title entry; the key is the index as text, e.g.
    /// index 7 reads entry "7".
    /// </summary>
    private void InputText(int _itemIndex)
    {
        string _itemIndexStr = _itemIndex.ToString();

        titleTMP.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Frame_Title";
        titleTMP.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemIndexStr;

        infoTitleTMP.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Frame_Title";
        infoTitleTMP.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemIndexStr;

        infoTMP.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Frame_Info";
        infoTMP.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemIndexStr;
    }

    #endregion
}
