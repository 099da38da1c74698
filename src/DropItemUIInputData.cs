/*
 * Fills a drop-item info panel from an item ID and item type, mostly by pointing
 * LocalizeStringEvent table and entry references at localization tables keyed by the ID's string
 * form. InputItem first calls UIStateReset, which hides the optional rows, turns every gage cell
 * off, clears the feature slots and whitens the texts. It then hands off to one per-type method,
 * which turns on only the rows it needs. SetWeaponGrade is a separate public call that sets the
 * grade label and tints the title. Off_DisassembleText hides the disassemble prompt that each
 * InputItem shows again.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;

public class DropItemUIInputData : MonoBehaviour
{
    [Header("Cashing")]
    [SerializeField]private WeaponRelativeData weaponRelativeData;
    /// <summary>
    /// Every InputItem call shows this again through UIStateReset, and Off_DisassembleText is the
    /// only place that hides it.
    /// </summary>
    [SerializeField]private GameObject disassembleText;
    //text
    [Header("Texts")]
    [SerializeField]private GameObject title;
    [SerializeField]private GameObject subTitle;
    [SerializeField]private GameObject info;
    //weapon
    [Header("Weapon")]
    [SerializeField] private GameObject damage;
    [SerializeField] private Transform damageGage;
    [SerializeField] private GameObject mobility;
    [SerializeField] private Transform mobilityGage;
    [SerializeField] private GameObject stability;
    [SerializeField] private Transform stabilityGage;
    /// <summary>
    /// Index 0 is the unlit cell sprite that the reset applies, and index 1 is the lit sprite that
    /// WeaponItem applies, so at least two sprites are needed.
    /// </summary>
    [SerializeField] private Sprite[] onOffGageImage;
    [SerializeField] private GameObject weaponGrade;
    /// <summary>
    /// Each child is one feature slot. The reset touches children 0 to 2, so this needs at least
    /// three children.
    /// </summary>
    [SerializeField] private Transform weaponFeature;


    [Header("SizeSetting")]
    [SerializeField]private VerticalLayoutGroup verticalLayoutGroup;
    [SerializeField]private RectTransform titleSize;
    [SerializeField]private RectTransform subTitleSize;
    [SerializeField]private RectTransform infoSize;


    /// <summary>
    /// Vector4 converts implicitly to Color with r, g, b, a in the 0 to 1 range, so each channel is
    /// a 0 to 255 value divided by 255 (for example, 230/255 is about 0.90).
    /// </summary>
    readonly Vector4 oldColor = new Vector4(1, 230f / 255f, 153f / 255f, 1);
    readonly Vector4 ordinaryColor = new Vector4(169f / 255f, 209f / 255f, 142f / 255f, 1);
    readonly Vector4 strongColor = new Vector4(157f / 255f, 195f / 255f, 230f / 255f, 1);
    readonly Vector4 masterpieceColor = new Vector4(186f / 255f, 56f / 255f, 150f / 255f, 1);

    /// <summary>
    /// The next InputItem shows the text again, so to keep it hidden call this after InputItem.
    /// </summary>
    public void Off_DisassembleText()
    {
        disassembleText.SetActive(false);
    }

    /// <summary>
    /// The reset runs before the type switch so that rows, lit gage cells, feature slots and
    /// colours from the previously shown item don't carry over. An unlisted type throws after the
    /// reset has already run.
    /// </summary>
    public void InputItem(int _itemID, ItemType _itemType)
    {
        UIStateReset();
        switch (_itemType)
        {
            case ItemType.weapon:
                WeaponItem(_itemID);
                break;
            case ItemType.jump:
                JumpItem(_itemID);
                break;
            case ItemType.shield:
                ShieldItem(_itemID);
                break;
            case ItemType.dash:
                DashItem(_itemID);
                break;
            case ItemType.item:
                ItemItem(_itemID);
                break;
            default:
                throw new Exception("지정되지 않은 아이템 타입 : " + _itemType.ToString());
        }
    }



    /// <summary>
    /// Grades 0 to 3 each pick one grade entry and one tint for both the title and the grade label.
    /// Call this after InputItem, because UIStateReset whitens both texts and hides the grade label
    /// until WeaponItem shows it. Any other index throws, but only after the table reference has
    /// already been set.
    /// </summary>
    public void SetWeaponGrade(int _gradeIndex)
    {
        weaponGrade.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "DropItem_Categorize";
        switch (_gradeIndex)
        {
            case 0:
                weaponGrade.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "grade_old";
                title.GetComponent<TextMeshProUGUI>().color = oldColor;
                weaponGrade.GetComponent<TextMeshProUGUI>().color = oldColor;
                break;
            case 1:
                weaponGrade.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "grade_ordinary";
                title.GetComponent<TextMeshProUGUI>().color = ordinaryColor;
                weaponGrade.GetComponent<TextMeshProUGUI>().color = ordinaryColor;
                break;
            case 2:
                weaponGrade.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "grade_strong";
                title.GetComponent<TextMeshProUGUI>().color = strongColor;
                weaponGrade.GetComponent<TextMeshProUGUI>().color = strongColor;
                break;
            case 3:
                weaponGrade.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "grade_masterpiece";
                title.GetComponent<TextMeshProUGUI>().color = masterpieceColor;
                weaponGrade.GetComponent<TextMeshProUGUI>().color = masterpieceColor;
                break;
            default:
                throw new Exception("잘못 지정된 매개변수 : " + _gradeIndex.ToString());
        }
    }


    /// <summary>
    /// Unlike the jump, shield and dash paths, this neither calls SizeBack nor sets
    /// childControlWidth, so layout width control stays as the last shown item left it.
    /// </summary>
    void WeaponItem(int _itemID)
    {
        damage.SetActive(true);
        mobility.SetActive(true);
        stability.SetActive(true);
        weaponGrade.SetActive(true);

        //title

        title.GetComponent<LocalizeStringEvent>().StringReference.TableReference =  "Equipment_WeaponName";
        title.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemID.ToString();

        //gage
        for (int i = 0; i < weaponRelativeData.weaponData[_itemID].damage; i++)
        {
            damageGage.GetChild(i).GetComponent<Image>().sprite = onOffGageImage[1];
        }
        for (int i = 0; i < weaponRelativeData.weaponData[_itemID].fireRate; i++)
        {
            mobilityGage.GetChild(i).GetComponent<Image>().sprite = onOffGageImage[1];
        }
        for (int i = 0; i < weaponRelativeData.weaponData[_itemID].mobility; i++)
        {
            stabilityGage.GetChild(i).GetComponent<Image>().sprite = onOffGageImage[1];
        }
        //feature
        for(int i = 0; i < weaponRelativeData.weaponData[_itemID].feature.Length; i++)
        {
            // A feature value of -1 ends the list. Returning leaves the remaining slots hidden as
            // the reset left them, so {4, -1, 7} shows only the first slot.
            if(weaponRelativeData.weaponData[_itemID].feature[i] == -1)
            {
                return;
            }


            // Slots beyond the feature array's length stay hidden. The array must not be longer
            // than weaponFeature's child count.
            weaponFeature.GetChild(i).gameObject.SetActive(true);
            weaponFeature.GetChild(i).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_WeaponCharacteristic_Name";
            weaponFeature.GetChild(i).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = weaponRelativeData.weaponData[_itemID].feature[i].ToString();
        }
    }

    /// <summary>
    /// The title and info entries are keyed by the item ID in per-type tables, while the subtitle
    /// uses a fixed entry from the shared category table. ShieldItem and DashItem follow the same
    /// steps with their own tables.
    /// </summary>
    void JumpItem(int _itemID)
    {
        subTitle.SetActive(true);
        info.SetActive(true);

        title.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_JumpName";
        title.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemID.ToString();

        subTitle.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "DropItem_Categorize";
        subTitle.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "jump";

        info.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_JumpInfo";
        info.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemID.ToString();

        // This runs last so the three visible text rects end at the fixed width whatever an
        // earlier item left behind.
        SizeBack();
    }

    void ShieldItem(int _itemID)
    {
        subTitle.SetActive(true);
        info.SetActive(true);

        title.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_ShieldName";
        title.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemID.ToString();

        subTitle.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "DropItem_Categorize";
        subTitle.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "shield";

        info.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_ShieldInfo";
        info.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemID.ToString();

        SizeBack();
    }

    void DashItem(int _itemID)
    {
        subTitle.SetActive(true);
        info.SetActive(true);

        title.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_DashName";
        title.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemID.ToString();

        subTitle.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "DropItem_Categorize";
        subTitle.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "dash";

        info.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_DashInfo";
        info.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemID.ToString();

        SizeBack();
    }

    /// <summary>
    /// Only the title is set, so the subtitle and info rows stay hidden from the reset. Turning
    /// childControlWidth on lets the layout group size the children's widths, which overrides the
    /// fixed 300 that SizeBack sets.
    /// </summary>
    void ItemItem(int _itemID)
    {
        title.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Equipment_Item";
        title.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemID.ToString();

        verticalLayoutGroup.childControlWidth = true; 
    }

    void UIStateReset()
    {
        disassembleText.SetActive(true);
        subTitle.SetActive(false);
        info.SetActive(false);
        damage.SetActive(false);
        mobility.SetActive(false);
        stability.SetActive(false);
        weaponGrade.SetActive(false);
        // This assumes each of the three gage transforms has exactly six or more children, and
        // turns all of the first six off.
        for (int i = 0; i < 6; i++)
        {
            damageGage.GetChild(i).GetComponent<Image>().sprite = onOffGageImage[0];
            stabilityGage.GetChild(i).GetComponent<Image>().sprite = onOffGageImage[0];
            mobilityGage.GetChild(i).GetComponent<Image>().sprite = onOffGageImage[0];
        }

        for (int i = 0; i < 3; i++)
        {
            // The slots point at a placeholder entry before being hidden, so a slot that
            // WeaponItem doesn't refill never keeps the previous weapon's feature text.
            weaponFeature.GetChild(i).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Etc";
            weaponFeature.GetChild(i).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "None";
            weaponFeature.GetChild(i).gameObject.SetActive(false);
        }

        title.GetComponent<TextMeshProUGUI>().color = Vector4.one;
        weaponGrade.GetComponent<TextMeshProUGUI>().color = Vector4.one;
    }

    void SizeBack()
    {
        // Width control is switched off first; otherwise the layout group would overwrite the
        // widths set next. Each rect then gets width 300 and keeps its current height.
        verticalLayoutGroup.childControlWidth = false;

        titleSize.sizeDelta = new Vector2(300, titleSize.sizeDelta.y);
        subTitleSize.sizeDelta = new Vector2(300, subTitleSize.sizeDelta.y);
        infoSize.sizeDelta = new Vector2(300, infoSize.sizeDelta.y);
    }
}
