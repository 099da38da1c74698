/*
 * Holds the UI pages and UI sound players, reached through the singleton Instance. Awake registers
 * the escape handler on InputManager's Escape action and publishes the Interaction key text into a
 * localization variable. Both the key and the UI button lead into EscapeSystem. It closes the
 * first open page among option, inventory and shop, or opens the option page when none is open.
 * OnDestroy unhooks the handler and drops every reference before unloading unused assets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

public class UIManager : SingletonBehaviour<UIManager>
{
    /// <summary>
    /// Stores shared localization variables; ChangeKey writes the InteractionKey entry here.
    /// </summary>
    [Header("VariablesGroupAsset")]
    /// <summary> 일관적인 단어 출력 </summary>
    [SerializeField]
    VariablesGroupAsset variablesGroupAsset;

    #region Hide UI

    /// <summary>
    /// Each page counts as open when its first child is active; EscapeSystem relies on that.
    /// </summary>
    [Header("CashingCanvas")]
    /// <summary> 체력 미 탄약양 UI 페이지캐싱 </summary>
    public Transform hpAndAmmo;
    public Transform inventory;
    public Transform option;
    public TalkToNpc talkToNpc;
    public Transform shopUI;
    public Transform mouseUI;
    public Transform dropItemInfoUI;
    public Transform interactionUI;
    public Transform unlockItemUI;
    public DocumentUI ingameDocuments;
    public MoneyUI moneyUI;
    public Transform particleUI;
    public Transform dieImage;
    public BrokenScreenUIAnim brokenScreen;
    public NotificationUI notificationUI;
    public BattleUIAnim battleUIAnim;

    #endregion

    /// <summary>
    /// While runningOtherUI is true, escape does nothing; optionIsActive is set only by
    /// EscapeSystem.
    /// </summary>
    [Header("Escape")]
    /// <summary>다른 활성화 되어 있는 UI를 종료시키기 위함</summary>
    [SerializeField]
    bool runningOtherUI;
    /// <summary> 옵션 UI가 활성화 되어잇는가? </summary>
    [SerializeField]      
    bool optionIsActive;

    public bool RunningOtherUI { get => runningOtherUI; set => runningOtherUI = value; }
    public bool OptionIsActive => optionIsActive;

    #region Sound

    [Header("UI_Sound")]
    public AudioController commonUICloseSound;
    public AudioController commonUIOpenSound;
    public AudioController pointerClickSound;
    public AudioController pointerEnterSound;

    public AudioController shopUICloseSound;
    public AudioController shopUIOpenSound;
    public AudioController shopSoldOutPanel;
    public AudioController shopNailPanel;
    public AudioController unlockSound;

    public AudioController textSound;

    public AudioController documentsOpenSound;
    public AudioController reloadStartSound;
    public AudioController reloadEndSound;

    public AudioController ammoCloseSound;
    public AudioController ammoOpenSound;

    public AudioController dyingGearStart;
    public AudioController dyingGearStop;

    #endregion  /// Sound 모음

    private void Awake()
    {
        // InputManager must already have created its actions, since EscapeAction and
        // GetInteractorKey read them. A duplicate destroyed here still subscribes, and its own
        // OnDestroy removes that subscription.
        MakeSingleton();

        // UI 창 열고 닫기
        InputManager.Instance.EscapeAction.performed += EscaspeBtn;

        // 조작키 통합
        ChangeKey("InteractionKey", InputManager.Instance.GetInteractorKey);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Instance is null once InputManager is gone or its quit flag is set, so unhooking is
        // skipped then.
        if(InputManager.Instance != null)
            InputManager.Instance.EscapeAction.performed -= EscaspeBtn;

        hpAndAmmo = null;
        inventory = null;
        option = null;
        talkToNpc = null;
        shopUI = null;
        mouseUI = null;
        dropItemInfoUI = null;
        interactionUI = null;
        unlockItemUI = null;
        ingameDocuments = null;
        moneyUI = null;
        particleUI = null;
        dieImage = null;
        brokenScreen = null;
        notificationUI = null;

        commonUICloseSound = null;
        commonUIOpenSound = null;
        pointerClickSound = null;
        pointerEnterSound = null;

        shopUICloseSound = null;
        shopUIOpenSound = null;
        shopSoldOutPanel = null;
        shopNailPanel = null;
        unlockSound = null; 

        textSound = null;

        documentsOpenSound = null;
        reloadStartSound = null;
        reloadEndSound = null;

        ammoCloseSound = null;
        ammoOpenSound = null;

        dyingGearStart = null;
        dyingGearStop = null;

        Resources.UnloadUnusedAssets();
    }

    /// <summary> 일관적인 단어 출력시키는 작업 </summary>
    void ChangeKey(string _name, string _key)
    {
        // Replaces the variable only when the text differs. With InteractionKey stored as E and E
        // passed, nothing changes; with F passed, the old entry is removed and a new
        // StringVariable holding F is added.
        StringVariable t_Value = new StringVariable();
        t_Value.Value = _key;

        if(variablesGroupAsset.ContainsKey(_name))
        {
            // 변경되지 않았으면 리턴
            if (variablesGroupAsset[_name].ToString() == _key)
                return;

            // 바꿨으면 삭제해서 넣어줌
            variablesGroupAsset.Remove(_name);
        }

        variablesGroupAsset[_name] = t_Value;
    }

    /// <summary> ESC Btn </summary>
    public void EscaspeBtn(InputAction.CallbackContext context)
    {
        EscapeSystem();
    }

    /// <summary> UI 버튼용 ESC 버튼 </summary>
    public void Btn_EscaspeBtn()
    {
        EscapeSystem();
    }

    /// <summary> 다른 UI 활성화 시 다른 입력안되게하기 </summary>
    private void EscapeSystem()
    {
        // Ignored while another UI runs or a scene fade is in progress.
        if (RunningOtherUI || GameManager.Instance.IsSceneFadeIn)
            return;

        // 옵션창이 활성화 되어 있으면
        if (option.GetChild(0).gameObject.activeSelf)
        {
            commonUICloseSound.Play();  // 닫힐때 사운드
            optionIsActive = false;
            option.GetComponent<OptionUIController>().OnOffUI(false);
        }
        // 인벤토리가 활성화 되어 있으면
        else if (inventory.GetChild(0).gameObject.activeSelf)
        {
            commonUICloseSound.Play();  // 닫힐때 사운드
            inventory.GetComponent<InventoryUiPage>().OnOffInventoryUI(false);
        }
        // 상점창이 활성화 되어 있으면
        else if(shopUI.GetChild(0).gameObject.activeSelf)
        {
            // Closing the shop plays no sound here.
            shopUI.GetComponent<ShopUI>().OnOffUI(false);
        }
        else
        {
            // With nothing open, escape opens the option page instead of closing anything.
            commonUIOpenSound.Play();   // 열릴때 사운드
            optionIsActive = true;
            option.GetComponent<OptionUIController>().OnOffUI(true);
        }
    }
}
