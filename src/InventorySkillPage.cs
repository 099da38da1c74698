/*
 * Drives one skill slot in the inventory. Equipping moves the slot to a right-edge anchor, turns
 * on the indicator objects, takes the icon from iconImages by item index, and points three
 * localized text fields at entries keyed by that same index. Unequipping recentres the slot, hides
 * the indicators and shows iconUnEquipImage, but leaves the text fields unchanged. The icon array,
 * the indicator objects and both localization tables must all agree on which index means which
 * skill.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventorySkillPage : MonoBehaviour
{
    #region Inspector

    [Header("Cashing")]
    [SerializeField] private EquipmentImage iconImages;
    [SerializeField] private Sprite iconUnEquipImage;
    [SerializeField] private RectTransform slotTransform;
    [SerializeField] private Image imageGO;
    [SerializeField] private TextMeshProUGUI titleTMP;
    [SerializeField] private TextMeshProUGUI infoTitleTMP;
    [SerializeField] private TextMeshProUGUI infoTMP;
    /// <summary>
    /// Always switched as a group: every entry is turned on when equipping and every entry is
    /// turned off when unequipping.
    /// </summary>
    [SerializeField] private GameObject[] onOffImages;

    #endregion
    #region Equip

    /// <summary>
    /// 1. itemIndex에 맞는 버프 정보 할당.
    /// 2. skillIconImage에 맞는 사진 정보 할당.
    /// </summary>
    /// <param name="_itemIndex"></param>
    public void SkillEquip(int _itemIndex)
    {
        // SlotTransform 크기 조정
        ImageSlotTransformSetting(true);
        // On Off Image 할당
        for (int i = 0; i < onOffImages.Length; i++)
            onOffImages[i].SetActive(true);
        // 아이콘 이미지 교체
        imageGO.sprite = iconImages.image[_itemIndex];
        // 텍스트 정보 전달
        InputText(_itemIndex);
    }

    /// <summary>
    /// Does not reset the three text fields, so they keep the entries of the last equipped skill.
    /// </summary>
    private void SkillUnEquip()
    {
        // SlotTransform 크기 조정
        ImageSlotTransformSetting(false);
        // On Off Image 바꾸기
        for (int i = 0; i < onOffImages.Length; i++)
            onOffImages[i].SetActive(false);
        // 비활성화 아이콘으로 변경
        imageGO.sprite = iconUnEquipImage;
    }

    #endregion
    #region Detail

    /// <summary>
    /// Only the anchors and pivot differ between the two branches. The x of anchoredPosition is set
    /// to 0 and y is kept. With anchor and pivot at (1, 0.5), the slot's right edge sits on its
    /// parent's right edge. With (0.5, 0.5) it is centred horizontally.
    /// </summary>
    private void ImageSlotTransformSetting(bool _setActive)
    {
        if (_setActive)
        {
            slotTransform.anchorMin = new Vector2(1f, 0.5f);
            slotTransform.anchorMax = new Vector2(1f, 0.5f);
            slotTransform.pivot = new Vector2(1f, 0.5f);
            slotTransform.anchoredPosition = new Vector2(0f, slotTransform.anchoredPosition.y);
        }
        else
        {
            slotTransform.anchorMin = new Vector2(0.5f, 0.5f);
            slotTransform.anchorMax = new Vector2(0.5f, 0.5f);
            slotTransform.pivot = new Vector2(0.5f, 0.5f);
            slotTransform.anchoredPosition = new Vector2(0f, slotTransform.anchoredPosition.y);
        }
    }

    private void InputText(int _itemIndex)
    {
        // Example: index 3 gives entry key "3" in every table. The title and info title both read
        // Inven_SkillName, so they show the same name, while infoTMP reads Inven_SkillInfo.
        string a = _itemIndex.ToString();

        // TMP 세팅
        titleTMP.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableReference = "Inven_SkillName";
        titleTMP.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableEntryReference = a;
        infoTitleTMP.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableReference = "Inven_SkillName";
        infoTitleTMP.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableEntryReference = a;
        infoTMP.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableReference = "Inven_SkillInfo";
        infoTMP.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableEntryReference = a;
    }

    #endregion
}
