/*
 * Drives the equipment page of the inventory UI, with four slots (weapon, jump, dash, shield)
 * indexed 0 to 3 by currentSlot, each holding an item ID where -1 means empty. Keyboard input from
 * Update, the arrow and slot buttons, SetWeaponGrade and the four *Equip methods all change that
 * state and then call UIRefresh, which rebuilds every view from it. A refresh draws the slot icons
 * and highlight, the weapon stat gauges and the large preview. It also points the localized title,
 * description and weapon-feature texts at table entries keyed by the ID as text. The IDs index the
 * sprite arrays of the matching EquipmentImage and the weapon entries of WeaponRelativeData, so
 * each must be in range for both.
 */
using UnityEngine;

using UnityEngine.UI;
using TMPro;

using UnityEngine.Localization.Components;

public class InventoryEquipmentPage : MonoBehaviour
{

    #region ~~ 00_Cashing ~~

    [Header("Cashing")]

    [SerializeField] private GameObject[] leftSlotBright;
    [SerializeField] private GameObject[] s_ItemImages;
    [SerializeField] private GameObject b_ItemImage;

    [Space(10)]
    [SerializeField] private GameObject gageUI;
    [SerializeField] private Transform damageGageUI;
    [SerializeField] private Transform mobilityGageUI;
    [SerializeField] private Transform stabilityGageUI;
    [SerializeField] private WeaponRelativeData weaponRelativeData;
    /// <summary>
    /// Index 0 is the sprite for an unfilled gauge step and index 1 for a filled one, so this needs
    /// at least two entries.
    /// </summary>
    [SerializeField] private Sprite[] gageOnOffImage;

    [Space(10)]
    [SerializeField] private EquipmentImage weaponImage;
    [SerializeField] private EquipmentImage jumpImage;
    [SerializeField] private EquipmentImage dashImage;
    [SerializeField] private EquipmentImage shieldImage;

    [Space(10)]
    [SerializeField] private LocalizeStringEvent mainSlotTitleText;
    [SerializeField] TextMeshProUGUI mainSlotTitleTMP;
    [SerializeField] private LocalizeStringEvent infoPanelTitleText;
    [SerializeField] private LocalizeStringEvent infoPanelInfoText;
    [SerializeField] private LocalizeStringEvent[] infoPanelWeaponFeature;
    /// <summary>
    /// weapongrade carries both a TextMeshProUGUI and a LocalizeStringEvent; it is shown only for
    /// slot 0.
    /// </summary>
    [SerializeField] private GameObject weapongrade;

    #endregion

    #region ~~ 01_Data ~~
    [System.Serializable] private enum TestEquipmentType { none, weapon, jump, dash, shield };
    /// <summary>
    /// The enum value none is 0 and an Int32's hash code is the value itself, so each ID starts at
    /// -1, the empty marker the refresh methods check.
    /// </summary>
    [SerializeField] private int weaponID = TestEquipmentType.none.GetHashCode() - 1;
    [SerializeField] private int jumpID = TestEquipmentType.none.GetHashCode() - 1;
    [SerializeField] private int dashID = TestEquipmentType.none.GetHashCode() - 1;
    [SerializeField] private int shieldID = TestEquipmentType.none.GetHashCode() - 1;
    /// <summary>
    /// Selects one of four grades, 0 to 3; any other value throws in InputTitleTextLocalization
    /// once slot 0 is shown with a weapon equipped.
    /// </summary>
    [SerializeField] private int weapongradeIndex;

    [Header("Data")]
    [SerializeField] private int currentSlot;
    /// <summary>
    /// Grade tints are 0-255 RGBA values scaled to the 0-1 range Unity colors use, e.g. 230f / 255
    /// ≈ 0.902; each Vector4 converts implicitly to Color when assigned.
    /// </summary>
    readonly Vector4 oldColor = new(255f / 255, 230f / 255, 153f / 255, 255f / 255);
    readonly Vector4 ordinaryColor = new(169f / 255, 209f / 255, 142f / 255, 255f / 255);
    readonly Vector4 strongColor = new(157f / 255, 195f / 255, 230f / 255, 255f / 255);
    readonly Vector4 masterpieceColor = new(186f / 255, 56f / 255, 150f / 255, 255f / 255);
    #endregion




    #region ~~ 02_Insid Key ~~
    [Header("InsideKey")]
    [SerializeField] private KeyCode[] upArrow = { KeyCode.W, KeyCode.A };
    [SerializeField] private KeyCode[] downArrow = { KeyCode.S, KeyCode.D };
    #endregion





    

    #region ~~ 03_Default ~~
    private void Start()
    {
        // Draws the page once from the serialized IDs so it matches them before any input.
        UIRefresh();
    }

    private void Update()
    {
        EquipmentPageMove();
    }
    #endregion




    void EquipmentPageMove()
    {
        // Keys are ignored while the first child of this object is inactive.
        if (this.transform.GetChild(0).gameObject.activeSelf == false)
        { return; }


        if (Input.GetKeyDown(upArrow[0]))
        { Btn_LeftSlot_UpArrow(); }
        if (Input.GetKeyDown(upArrow[1]))
        { Btn_LeftSlot_UpArrow(); }

        if (Input.GetKeyDown(downArrow[0]))
        { Btn_LeftSLot_DownArrow(); }
        if (Input.GetKeyDown(downArrow[1]))
        { Btn_LeftSLot_DownArrow(); }
    }



    #region ~~ 00_Btn_LeftSlot ~~

    /// <summary>
    /// Moves the selection one slot up with wrap-around, e.g. 2 to 1 and 0 to 3; it only reacts
    /// while the InventoryUiPage on the same object reports page 2, so keys pressed on other
    /// inventory pages change nothing.
    /// </summary>
    public void Btn_LeftSlot_UpArrow()
    {
        if (transform.GetComponent<InventoryUiPage>().inventoryPage != 2)
        { return; }


        UIManager.Instance.pointerClickSound.Play();

        if (currentSlot <= 0)
        {
            currentSlot = 3;
        }
        else
        {
            currentSlot--;
        }

        UIRefresh();
    }


    /// <summary>
    /// Mirror of the up handler: 1 becomes 2 and 3 wraps to 0, under the same page-2 condition.
    /// </summary>
    public void Btn_LeftSLot_DownArrow()
    {
        if (transform.GetComponent<InventoryUiPage>().inventoryPage != 2)
        { return; }


        UIManager.Instance.pointerClickSound.Play();

        if (currentSlot >= 3)
        {
            currentSlot = 0;
        }
        else
        {
            currentSlot++;
        }

        UIRefresh();
    }

    /// <summary>
    /// Selects a slot directly, with no inventory-page check; _page must be 0 to 3, since
    /// LeftSlotUIRefresh indexes leftSlotBright with it and MainSlotUIRefresh throws on other
    /// values.
    /// </summary>
    public void Btn_LeftSlot(int _page)
    {
        UIManager.Instance.pointerClickSound.Play();

        currentSlot = _page;

        UIRefresh();
    }

    #endregion





    #region ~~ 01_UIRefresh ~~
    /// <summary>
    /// Rebuilds every part of the page from the current IDs, grade and slot; each state change in
    /// this class ends by calling it.
    /// </summary>
    private void UIRefresh()
    {
        LeftSlotUIRefresh();

        GageUIRefresh();

        MainSlotUIRefresh();
        MainSlot_TitleTextRefresh();

        InfoPanel_TitleTextRefresh();
        InfoPanel_InfoRefresh();
        InfoPanel_WeaponFeatureRefresh();
    }
    #endregion

    #region ~~ 01_UIRefresh ~~
    void LeftSlotUIRefresh()
    {
        // Clears every highlight and icon first, so only the selected slot's highlight and the
        // equipped slots' icons end up active.
        for (int i = 0; i < 4; i++)
        {
            leftSlotBright[i].SetActive(false);
        }

        leftSlotBright[currentSlot].SetActive(true);

        for (int i = 0; i < 4; i++)
        {
            s_ItemImages[i].SetActive(false);
        }

        // A negative ID leaves that slot's icon hidden; otherwise the ID picks the sprite, e.g.
        // weaponID 2 shows weaponImage.image[2].
        if (weaponID       >=  0)
        {
            s_ItemImages[0].GetComponent<Image>().sprite = weaponImage.image[weaponID];
            s_ItemImages[0].SetActive(true);
        }

        if (jumpID         >=  0)
        {
            s_ItemImages[1].GetComponent<Image>().sprite = jumpImage.image[jumpID];
            s_ItemImages[1].SetActive(true);
        }

        if (dashID         >=  0)
        {
            s_ItemImages[2].GetComponent<Image>().sprite = dashImage.image[dashID];
            s_ItemImages[2].SetActive(true);
        }

        if (shieldID       >=  0)
        {
            s_ItemImages[3].GetComponent<Image>().sprite = shieldImage.image[shieldID];
            s_ItemImages[3].SetActive(true);
        }
    }
    #endregion

    #region ~~ 02_UIRefresh ~~
    private void GageUIRefresh()
    {
        // The gauge panel is visible only for slot 0, yet all three gauges are still recomputed
        // while it is hidden.
        if (currentSlot > 0) { gageUI.SetActive(false); }
        else { gageUI.SetActive(true); }

        DamageGageUIRefresh();
        MobilityGageUIRefresh();
        StabilityGageUIRefresh();
    }

    /// <summary>
    /// Resets every step to the unfilled sprite, then fills the first N steps where N is the
    /// weapon's damage, e.g. damage 3 on a five-step gauge fills steps 0 to 2 and leaves 3 and 4
    /// unfilled; N must not exceed the child count.
    /// </summary>
    private void DamageGageUIRefresh()
    {
        for (int i = 0; i < damageGageUI.childCount; i++)
        { damageGageUI.GetChild(i).GetComponent<Image>().sprite = gageOnOffImage[0]; }
        if (weaponID >= 0)
        { for (int i = 0; i < weaponRelativeData.weaponData[weaponID].damage; i++)
            { damageGageUI.GetChild(i).GetComponent<Image>().sprite = gageOnOffImage[1]; } }
    }
    /// <summary>
    /// Same fill as the damage gauge, with the step count read from the weapon's fireRate.
    /// </summary>
    private void MobilityGageUIRefresh()
    {
        for (int i = 0; i < mobilityGageUI.childCount; i++)
        { mobilityGageUI.GetChild(i).GetComponent<Image>().sprite = gageOnOffImage[0]; }
        if (weaponID >= 0)
            for (int i = 0; i < weaponRelativeData.weaponData[weaponID].fireRate; i++)
        { mobilityGageUI.GetChild(i).GetComponent<Image>().sprite = gageOnOffImage[1]; }
    }
    /// <summary>
    /// Same fill again, with the step count read from the weapon's mobility.
    /// </summary>
    private void StabilityGageUIRefresh()
    {
        for (int i = 0; i < stabilityGageUI.childCount; i++)
        { stabilityGageUI.GetChild(i).GetComponent<Image>().sprite = gageOnOffImage[0]; }
        if (weaponID >= 0)
            for (int i = 0; i < weaponRelativeData.weaponData[weaponID].mobility; i++)
        { stabilityGageUI.GetChild(i).GetComponent<Image>().sprite = gageOnOffImage[1]; }
    }
    #endregion






    /// <summary>
    /// Shows the large preview of whatever is equipped in the selected slot, or hides it when that
    /// slot is empty; a slot outside 0 to 3 throws.
    /// </summary>
    private void MainSlotUIRefresh()
    {
        switch (currentSlot)
        {
            case 0:
                if (weaponID >= 0)
                {
                    b_ItemImage.GetComponent<Image>().sprite = weaponImage.image[weaponID];
                    b_ItemImage.SetActive(true);
                }
                else { b_ItemImage.SetActive(false); }
                break;

            case 1:
                if (jumpID >= 0)
                {
                    b_ItemImage.GetComponent<Image>().sprite = jumpImage.image[jumpID];
                    b_ItemImage.SetActive(true);
                }
                else { b_ItemImage.SetActive(false); }
                break;

            case 2:
                if (dashID >= 0)
                {
                    b_ItemImage.GetComponent<Image>().sprite = dashImage.image[dashID];
                    b_ItemImage.SetActive(true);
                }
                else { b_ItemImage.SetActive(false); }
                break;

            case 3:
                if (shieldID >= 0)
                {
                    b_ItemImage.GetComponent<Image>().sprite = shieldImage.image[shieldID];
                    b_ItemImage.SetActive(true);
                }
                else { b_ItemImage.SetActive(false); }
                break;
            default:
                throw new System.Exception("잘못된 지정된 변수 currenSlot : " + currentSlot);
        }
    }



    #region ~~ WeaponGrade ~~
    /// <summary>
    /// Stores the grade and redraws; the grade is checked only during refresh, so an out-of-range
    /// value throws there, and only while slot 0 is selected with a weapon equipped.
    /// </summary>
    public void SetWeaponGrade(int _grade) 
    {
        weapongradeIndex = _grade;
        UIRefresh(); 
    }
    #endregion


    #region ~~ Equip ~~

    /// <summary>
    /// Equips a weapon by ID, or unequips with -1. UIRefresh already sets or hides the slot icon;
    /// the lines after it then clear the sprite for -1 or set it again. Any value other than -1
    /// must be a valid index into weaponImage.image, because it is used as one after the refresh.
    /// </summary>
    public void WeaponEquip(int _itemID)
    {
        weaponID = _itemID;
        UIRefresh();

        if (_itemID == -1)
        {
            s_ItemImages[0].GetComponent<Image>().sprite = null;
            return;
        }

        s_ItemImages[0].GetComponent<Image>().sprite = weaponImage.image[_itemID];
    }
    /// <summary>
    /// Same pattern as WeaponEquip, for slot 1 and jumpImage.
    /// </summary>
    public void JumpEquip(int _itemID)
    {
        jumpID = _itemID;
        UIRefresh();

        if (_itemID == -1)
        {
            s_ItemImages[1].GetComponent<Image>().sprite = null;
            return;
        }
        s_ItemImages[1].GetComponent<Image>().sprite = jumpImage.image[_itemID];
    }
    /// <summary>
    /// Same pattern as WeaponEquip, for slot 2 and dashImage.
    /// </summary>
    public void DashEquip(int _itemID)
    {
        dashID = _itemID;
        UIRefresh();

        if (_itemID == -1)
        {
            s_ItemImages[2].GetComponent<Image>().sprite = null;
            return;
        }
        s_ItemImages[2].GetComponent<Image>().sprite = dashImage.image[_itemID];
    }

    /// <summary>
    /// Same pattern as WeaponEquip, for slot 3 and shieldImage.
    /// </summary>
    public void ShieldEquip(int _itemID)
    {
        shieldID = _itemID;
        UIRefresh();

        if (_itemID == -1)
        {
            s_ItemImages[3].GetComponent<Image>().sprite = null;
            return;
        }
        s_ItemImages[3].GetComponent<Image>().sprite = shieldImage.image[_itemID];
    }

    #endregion


    /// <summary>
    /// Points a title text at the localized name for the selected slot. It first hides the grade
    /// label and resets both the grade label and mainSlotTitleTMP to white (Vector4.one), so a
    /// grade tint never carries over to other slots or to an empty weapon slot. Both title
    /// refreshes call it, so this reset and the grade setup run twice per refresh with the same
    /// result.
    /// </summary>
    private void InputTitleTextLocalization(LocalizeStringEvent _localizeStringEvent)
    {
        weapongrade.SetActive(false);
        weapongrade.GetComponent<TextMeshProUGUI>().color = Vector4.one;
        mainSlotTitleTMP.color = Vector4.one;

        switch (currentSlot)
        {
            case 0:

                // Only the weapon slot shows a grade label; an empty weapon slot shows the
                // Etc/None entry in both the title and the grade label.
                weapongrade.SetActive(true);

                if (weaponID == -1)
                {
                    _localizeStringEvent.StringReference.TableReference = "Etc";
                    _localizeStringEvent.StringReference.TableEntryReference = "None";
                    weapongrade.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Etc";
                    weapongrade.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "None";
                    break;
                }

                // Entries are keyed by the ID as text, e.g. weaponID 4 reads entry "4" of
                // Equipment_WeaponName.
                _localizeStringEvent.StringReference.TableReference = "Equipment_WeaponName";
                _localizeStringEvent.StringReference.TableEntryReference = weaponID.ToString();
                weapongrade.GetComponent<LocalizeStringEvent>().StringReference.TableReference = "DropItem_Categorize";
                // Each grade sets the grade label's entry and tints both that label and
                // mainSlotTitleTMP; no other text is tinted here.
                switch (weapongradeIndex)
                {
                    case 0:
                        weapongrade.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "grade_old";
                        weapongrade.GetComponent<TextMeshProUGUI>().color = oldColor;
                        mainSlotTitleTMP.color = oldColor;
                        break;
                    case 1:
                        weapongrade.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "grade_ordinary";
                        weapongrade.GetComponent<TextMeshProUGUI>().color = ordinaryColor;
                        mainSlotTitleTMP.color = ordinaryColor;
                        break;
                    case 2:
                        weapongrade.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "grade_strong";
                        weapongrade.GetComponent<TextMeshProUGUI>().color = strongColor;
                        mainSlotTitleTMP.color = strongColor;
                        break;
                    case 3:
                        weapongrade.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "grade_masterpiece";
                        weapongrade.GetComponent<TextMeshProUGUI>().color = masterpieceColor;
                        mainSlotTitleTMP.color = masterpieceColor;
                        break;
                    default:
                        throw new System.Exception("잘못 지정된 weapongradeIndex : " + weapongradeIndex);
                }
                break;

            case 1:

                // Non-weapon slots show only a name; the grade label stays hidden from the reset
                // above.
                if (jumpID == -1)
                {
                    _localizeStringEvent.StringReference.TableReference = "Etc";
                    _localizeStringEvent.StringReference.TableEntryReference = "None";
                    break;
                }

                _localizeStringEvent.StringReference.TableReference = "Equipment_JumpName";
                _localizeStringEvent.StringReference.TableEntryReference = jumpID.ToString();
                break;




            case 2:

                if (dashID == -1)
                {
                    _localizeStringEvent.StringReference.TableReference = "Etc";
                    _localizeStringEvent.StringReference.TableEntryReference = "None";
                    break;
                }

                _localizeStringEvent.StringReference.TableReference = "Equipment_DashName";
                _localizeStringEvent.StringReference.TableEntryReference = dashID.ToString();
                break;




            case 3:

                if (shieldID == -1)
                {
                    _localizeStringEvent.StringReference.TableReference = "Etc";
                    _localizeStringEvent.StringReference.TableEntryReference = "None";
                    break;
                }

                _localizeStringEvent.StringReference.TableReference = "Equipment_ShieldName";
                _localizeStringEvent.StringReference.TableEntryReference = shieldID.ToString();
                break;




            default:
                throw new System.Exception("잘못된 값 currenSlot" + currentSlot);
        }
    }

    /// <summary>
    /// Both title refreshes share one method, so the main slot and the info panel show the same
    /// name entry.
    /// </summary>
    private void MainSlot_TitleTextRefresh()
    {
        InputTitleTextLocalization(mainSlotTitleText);
    }



    private void InfoPanel_TitleTextRefresh()
    {
        InputTitleTextLocalization(infoPanelTitleText);
    }


    #region ~~ InfoPanel ~~

    /// <summary>
    /// Follows the title logic with the *Info tables: an empty slot shows Etc/None, otherwise the
    /// entry is the ID as text, e.g. dashID 1 reads entry "1" of Equipment_DashInfo.
    /// </summary>
    private void InfoPanel_InfoRefresh()
    {
        switch (currentSlot)
        {
            case 0:

                if (weaponID == -1)
                {
                    infoPanelInfoText.StringReference.TableReference = "Etc";
                    infoPanelInfoText.StringReference.TableEntryReference = "None";
                    break;
                }
                
                infoPanelInfoText.StringReference.TableReference = $"Equipment_WeaponInfo";
                infoPanelInfoText.StringReference.TableEntryReference = $"{weaponID}";

                break;

            case 1:

                if (jumpID == -1)
                {
                    infoPanelInfoText.StringReference.TableReference = "Etc";
                    infoPanelInfoText.StringReference.TableEntryReference = "None";
                    break;
                }

                infoPanelInfoText.StringReference.TableReference = $"Equipment_JumpInfo";
                infoPanelInfoText.StringReference.TableEntryReference = $"{jumpID}";

                break;

            case 2:

                if (dashID == -1)
                {
                    infoPanelInfoText.StringReference.TableReference = "Etc";
                    infoPanelInfoText.StringReference.TableEntryReference = "None";
                    break;
                }

                infoPanelInfoText.StringReference.TableReference = $"Equipment_DashInfo";
                infoPanelInfoText.StringReference.TableEntryReference = $"{dashID}";

                break;

            case 3:

                if (shieldID == -1)
                {
                    infoPanelInfoText.StringReference.TableReference = "Etc";
                    infoPanelInfoText.StringReference.TableEntryReference = "None";
                    break;
                }

                infoPanelInfoText.StringReference.TableReference = $"Equipment_ShieldInfo";
                infoPanelInfoText.StringReference.TableEntryReference = $"{shieldID}";

                break;

            default:
                throw new System.Exception("잘못된 값 currenSlot" + currentSlot);

        }
    }

    /// <summary>
    /// Lists the equipped weapon's feature IDs as localized labels, only while slot 0 is selected.
    /// </summary>
    private void InfoPanel_WeaponFeatureRefresh()
    {
        // With no weapon every feature label is hidden and the method returns.
        if (weaponID == -1)
        {
            for (int i = 0; i < infoPanelWeaponFeature.Length; i++)
            { infoPanelWeaponFeature[i].gameObject.SetActive(false); }
            return;
        }
        
        if (currentSlot == 0)
        {
            for (int i = 0; i < infoPanelWeaponFeature.Length; i++)
            { infoPanelWeaponFeature[i].gameObject.SetActive(false); }

            // Labels fill in feature order and stop at the first -1 or at the end of either array,
            // e.g. features {2, 5, -1, 7} with four labels show entries "2" and "5"; 7 is never
            // reached and the last two labels stay hidden.
            for (int i = 0; i < infoPanelWeaponFeature.Length; i++)
            {
                if(i >= weaponRelativeData.weaponData[weaponID].feature.Length) { break; }
                if(weaponRelativeData.weaponData[weaponID].feature[i] == -1) { break; }


                infoPanelWeaponFeature[i].gameObject.SetActive(true);
                infoPanelWeaponFeature[i].StringReference.TableReference = "Equipment_WeaponCharacteristic_Plus";
                infoPanelWeaponFeature[i].StringReference.TableEntryReference = weaponRelativeData.weaponData[weaponID].feature[i].ToString();
            }

            return ;
        }
        // On the other slots every feature label is hidden.
        for(int i = 0; i < infoPanelWeaponFeature.Length; i++)
        { infoPanelWeaponFeature[i].gameObject.SetActive(false); }
    }

    #endregion

}
