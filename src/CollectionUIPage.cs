/*
 * Drives a tabbed collection screen: a row of title tabs, each with its own row of sub-tabs,
 * showing one title underbar and, per tab, one sub-tab underbar and one image panel. Keyboard
 * input in Update and the public button handlers both lead into Btn_Title for title changes and
 * into SubTitleMovement for sub-tab changes. Each of these hides every related object before
 * showing the chosen one. The fields titleTabState and subTitleTabState hold the current selection
 * that both paths share, and each sub-tab handler ends by calling collectionUnlock.AllBrightSlot.
 */
using UnityEngine;

public class CollectionUIPage : MonoBehaviour
{
    [Header("Title")]
    [SerializeField]
    private GameObject title;
    /// <summary>
    /// Indexed by title tab; the child count of an entry sets the sub-tab wrap limit for that tab,
    /// so there must be an entry for every title tab the keys can reach, including the character
    /// tab.
    /// </summary>
    [SerializeField]
    private GameObject[] subTitles;
    /// <summary>
    /// SubTitleMovement hides all five before showing one, so at most one row is visible; the
    /// character tab has no row here.
    /// </summary>
    [SerializeField]
    private GameObject equipmentSubTitle, weaponSubTitle, itemSubTitle, monsterSubTitle, documentsSubTitle;
    
    [Header("ImagePanel")]
    [SerializeField]
    private GameObject[] imagePanel_Equipment, imagePanel_Weapon, imagePanel_Item, imagePanel_Character, imagePanel_Monster, imagePanel_Documents;
    
    [Header("Script")]
    [SerializeField]
    private CollectionUnlock collectionUnlock;
    
    [Header("TabState")]
    [SerializeField]
    private int titleTabState, subTitleTabState;
    
    [Header("Underbar")]
    [SerializeField]
    private GameObject[] titleUnderbar;
    [SerializeField]
    private GameObject[] equipmentUnderbar, weaponUnderbar, itemUnderbar, monsterUnderbar, documentsUnderbar;
    
    [Header("Movement Key")]
    [SerializeField]
    private KeyCode[] titleMoveKey =
    {
        KeyCode.Q,
        KeyCode.E,
    };
    [SerializeField]
    private KeyCode[] subTitleMoveKey =
    {
        KeyCode.A,
        KeyCode.D,
    };
    
    private void Awake()
    {
        // Selects the first title tab on load, so an underbar and a panel are visible before any
        // input.
        Btn_Title(0);
    }
    
    private void Update()
    {
        // The four checks are independent, so pressing both keys of a pair in one frame moves left
        // and then right, ending on the starting tab.
        if (Input.GetKeyDown(titleMoveKey[0]))
        {
            LeftKey_TitleMovement();
        }
        
        if (Input.GetKeyDown(titleMoveKey[1]))
        {
            RightKey_TitleMovement();
        }
        
        if (Input.GetKeyDown(subTitleMoveKey[0]))
        {
            LeftKey_SubTitleMovement();
        }
        
        if (Input.GetKeyDown(subTitleMoveKey[1]))
        {
            RightKey_SubTitleMovement();
        }
    }
    
    public void Btn_OnOffUI(bool _setActive)
    {
        // Only the first child is toggled, so this component's own object stays active and Update
        // keeps reading keys while the screen is hidden.
        this.transform.GetChild(0).gameObject.SetActive(_setActive);
    }
    
    public void LeftKey_TitleMovement()
    {
        if (titleTabState == 0)
        {
            // Wraps from the first tab to index childCount - 3; with 9 children under title,
            // pressing the left key on tab 0 goes to tab 6.
            titleTabState = title.transform.childCount - 3;
        }
        else
        {
            titleTabState -= 1;
        }
        
        Btn_Title(titleTabState);
    }

    public void RightKey_TitleMovement()
    {
        // The >= test also sends an out-of-range state back to 0; with 9 children, pressing the
        // right key on tab 6 returns to tab 0.
        if (titleTabState >= (title.transform.childCount - 3))
        {
            titleTabState = 0;
        }
        else
        {
            titleTabState += 1;
        }
        
        Btn_Title(titleTabState);
    }
    
    public void LeftKey_SubTitleMovement()
    {
        if (subTitleTabState == 0)
        {
            // The limit comes from the current title's subTitles entry, so each title tab wraps
            // over its own number of sub-tabs; with 4 children, pressing the left key on sub-tab 0
            // goes to sub-tab 3.
            subTitleTabState = subTitles[titleTabState].transform.childCount - 1;
        }
        else
        {
            subTitleTabState -= 1;
        }
        
        // Calls SubTitleMovement rather than Btn_Title, so the title underbar and title state stay
        // unchanged.
        SubTitleMovement(titleTabState, subTitleTabState);
    }

    public void RightKey_SubTitleMovement()
    {
        if (subTitleTabState >= (subTitles[titleTabState].transform.childCount - 1))
        {
            subTitleTabState = 0;
        }
        else
        {
            subTitleTabState += 1;
        }
        
        SubTitleMovement(titleTabState, subTitleTabState);
    }

    public void Btn_Title(int _index)
    {
        titleTabState = _index;
        // The sub-tab resets to 0 on every title change, so returning to a tab does not restore
        // the sub-tab it had before.
        subTitleTabState = 0;
        
        // Clears every category first, because the panel of the previous title lives in a
        // different array from the new one.
        TurnOffAllTitleUnderbar();
        TurnOffAllEquipmentUnderbar();
        TurnOffAllEquipmentImagePanel();
        TurnOffAllWeaponUnderbar();
        TurnOffAllWeaponImagePanel();
        TurnOffAllItemUnderbar();
        TurnOffAllItemImagePanel();
        TurnOffAllCharacterImagePanel();
        TurnOffAllMonsterUnderbar();
        TurnOffAllMonsterImagePanel();
        TurnOffAllDocumentsUnderbar();
        TurnOffAllDocumentsImagePanel();
        
        OnOffTitleUnderbar(_index, true);
        SubTitleMovement(_index, 0);
    }
    
    private void SubTitleMovement(int _titleIndex, int _subTitleIndex)
    {
        // All five sub-tab rows are hidden on every call, so switching titles leaves only the new
        // row; an index outside 0 to 5 leaves no row shown.
        equipmentSubTitle.SetActive(false);
        weaponSubTitle.SetActive(false);
        itemSubTitle.SetActive(false);
        monsterSubTitle.SetActive(false);
        documentsSubTitle.SetActive(false);
        
        switch (_titleIndex)
        {
            case 0:
                // 장비
                equipmentSubTitle.SetActive(true);
                Btn_EquipmentSubTitle(_subTitleIndex);
                break;
            
            case 1:
                // 무기
                weaponSubTitle.SetActive(true);
                Btn_WeaponSubTitle(_subTitleIndex);
                break;
            
            case 2:
                // 아이템
                itemSubTitle.SetActive(true);
                Btn_ItemSubTitle(_subTitleIndex);
                break;
            
            case 3:
                // 등장인물
                TurnOffAllCharacterImagePanel();
                imagePanel_Character[_subTitleIndex].SetActive(true);
                break;
            
            case 4:
                // 몬스터
                monsterSubTitle.SetActive(true);
                Btn_MonsterSubTitle(_subTitleIndex);
                break;
            
            case 5:
                // 문서
                documentsSubTitle.SetActive(true);
                Btn_DocumentsSubTitle(_subTitleIndex);
                break;
        }
    }

    public void Btn_EquipmentSubTitle(int _index)
    {
        // Storing the index keeps mouse clicks and sub-tab key movement in step, so the next key
        // press starts from the clicked sub-tab.
        subTitleTabState = _index;
        
        TurnOffAllEquipmentUnderbar();
        TurnOffAllEquipmentImagePanel();
        
        OnOffEquipmentUnderbar(_index, true);
        imagePanel_Equipment[_index].SetActive(true);
        // Runs after the new panel is active, on every sub-tab change in this category.
        collectionUnlock.AllBrightSlot();
    }

    public void Btn_WeaponSubTitle(int _index)
    {
        subTitleTabState = _index;
        
        TurnOffAllWeaponUnderbar();
        TurnOffAllWeaponImagePanel();
        
        OnOffWeaponUnderbar(_index, true);
        imagePanel_Weapon[_index].SetActive(true);
        collectionUnlock.AllBrightSlot();
    }

    public void Btn_ItemSubTitle(int _index)
    {
        subTitleTabState = _index;
        
        TurnOffAllItemUnderbar();
        TurnOffAllItemImagePanel();
        
        OnOffItemUnderbar(_index, true);
        imagePanel_Item[_index].SetActive(true);
        collectionUnlock.AllBrightSlot();
    }

    public void Btn_MonsterSubTitle(int _index)
    {
        subTitleTabState = _index;
        
        TurnOffAllMonsterUnderbar();
        TurnOffAllMonsterImagePanel();
        
        OnOffMonsterUnderbar(_index, true);
        imagePanel_Monster[_index].SetActive(true);
        collectionUnlock.AllBrightSlot();
    }

    public void Btn_DocumentsSubTitle(int _index)
    {
        // Same order as the other sub-tab handlers: record the index, clear the whole category,
        // then show the one underbar and panel, so exactly one panel stays visible.
        subTitleTabState = _index;
        
        TurnOffAllDocumentsUnderbar();
        TurnOffAllDocumentsImagePanel();
        
        OnOffDocumentsUnderbar(_index, true);
        imagePanel_Documents[_index].SetActive(true);
        collectionUnlock.AllBrightSlot();
    }
    
    private void TurnOffAllTitleUnderbar()
    {
        for (int i = 0; i < titleUnderbar.Length; i++)
        {
            // Goes through OnOffTitleUnderbar, so hiding and showing use the same indexed access.
            OnOffTitleUnderbar(i, false);
        }
    }
    
    private void TurnOffAllEquipmentUnderbar()
    {
        for (int i = 0; i < equipmentUnderbar.Length; i++)
        {
            OnOffEquipmentUnderbar(i, false);
        }
    }
    
    private void TurnOffAllEquipmentImagePanel()
    {
        for (int i = 0; i < imagePanel_Equipment.Length; i++)
        {
            imagePanel_Equipment[i].SetActive(false);
        }
    }
    
    private void TurnOffAllWeaponUnderbar()
    {
        for (int i = 0; i < weaponUnderbar.Length; i++)
        {
            OnOffWeaponUnderbar(i, false);
        }
    }
    
    private void TurnOffAllWeaponImagePanel()
    {
        for (int i = 0; i < imagePanel_Weapon.Length; i++)
        {
            imagePanel_Weapon[i].SetActive(false);
        }
    }
    
    private void TurnOffAllItemUnderbar()
    {
        for (int i = 0; i < itemUnderbar.Length; i++)
        {
            OnOffItemUnderbar(i, false);
        }
    }
    
    private void TurnOffAllItemImagePanel()
    {
        for (int i = 0; i < imagePanel_Item.Length; i++)
        {
            imagePanel_Item[i].SetActive(false);
        }
    }
    
    private void TurnOffAllCharacterImagePanel()
    {
        for (int i = 0; i < imagePanel_Character.Length; i++)
        {
            imagePanel_Character[i].SetActive(false);
        }
    }
    
    private void TurnOffAllMonsterUnderbar()
    {
        for (int i = 0; i < monsterUnderbar.Length; i++)
        {
            OnOffMonsterUnderbar(i, false);
        }
    }
    
    private void TurnOffAllMonsterImagePanel()
    {
        for (int i = 0; i < imagePanel_Monster.Length; i++)
        {
            imagePanel_Monster[i].SetActive(false);
        }
    }
    
    private void TurnOffAllDocumentsUnderbar()
    {
        for (int i = 0; i < documentsUnderbar.Length; i++)
        {
            OnOffDocumentsUnderbar(i, false);
        }
    }
    
    private void TurnOffAllDocumentsImagePanel()
    {
        for (int i = 0; i < imagePanel_Documents.Length; i++)
        {
            imagePanel_Documents[i].SetActive(false);
        }
    }
    
    private void OnOffTitleUnderbar(int _index, bool _setActive)
    {
        titleUnderbar[_index].SetActive(_setActive);
    }
    
    private void OnOffEquipmentUnderbar(int _index, bool _setActive)
    {
        equipmentUnderbar[_index].SetActive(_setActive);
    }
    
    private void OnOffWeaponUnderbar(int _index, bool _setActive)
    {
        weaponUnderbar[_index].SetActive(_setActive);
    }
    
    private void OnOffItemUnderbar(int _index, bool _setActive)
    {
        itemUnderbar[_index].SetActive(_setActive);
    }
    private void OnOffMonsterUnderbar(int _index, bool _setActive)
    {
        monsterUnderbar[_index].SetActive(_setActive);
    }
    
    private void OnOffDocumentsUnderbar(int _index, bool _setActive)
    {
        documentsUnderbar[_index].SetActive(_setActive);
    }
}
