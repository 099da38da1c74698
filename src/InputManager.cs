/*
 * Owns the single PlayerAction instance and decides which of its action maps are live. Awake
 * builds it, enables the Player and ActiveUI maps, loads saved rebinds and then copies bindings
 * into the clone actions, in that order so the copies see the loaded keys. DisablePlayerKey sets a
 * lock that makes EnableInputKey do nothing until ResetPlayerKey clears it. isInputPlayer chooses
 * whether EnableInputKey toggles the Player map or the RIO map.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

public class InputManager : SingletonBehaviour<InputManager>
{
    private bool isActionChanged;
    private Action rebindComplete;
    
    private PlayerAction input;

    private bool isLockPlayerKey;

    private bool isLimitLeftAction;
    private bool isLimitRightAction;

    public PlayerAction GetInput => input;

    /// <summary>
    /// Readable text of the Interaction action's binding, without interaction names; UIManager
    /// publishes it as a localization variable.
    /// </summary>
    public string GetInteractorKey => input.Player.Interaction.GetBindingDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions);

    /// <summary>
    /// Plain stored flag and callback; nothing in this class sets or invokes them.
    /// </summary>
    public bool IsActionChanged { get => isActionChanged; set => isActionChanged = value; }
    public Action OnActionChanged { get => rebindComplete; set => rebindComplete = value; }

    public Vector3 MousePosition => Mouse.current.position.ReadValue();

    // 좌우 입력키
    public int GetHorizontal
    {
        // Left and Right each count as pressed above 0.5 and are ignored while their limit flag is
        // set. Both pressed gives -1 + 1 = 0, and Left alone with IsLimitLeftAction set also gives
        // 0.
        get
        {
            int t_Value = 0;

            t_Value += input.Player.Left.ReadValue<float>() > 0.5f && !IsLimitLeftAction ? -1 : 0;
            t_Value += input.Player.Right.ReadValue<float>() > 0.5f && !IsLimitRightAction ? 1 : 0;

            return t_Value;
        }
    }
    
    // 아래 위 입력키
    public int GetVertical
    {
        get
        {
            // Up adds 1 and Down adds -1, so the result is -1, 0 or 1; unlike GetHorizontal, no
            // limit flags apply.
            return 0 + (input.Player.Up.ReadValue<float>() > 0.5f ? 1 : 0)
                     + (input.Player.Down.ReadValue<float>() > 0.5f ? -1 : 0);
        }
    }

    public bool IsLimitLeftAction { get => isLimitLeftAction; set => isLimitLeftAction = value; }
    public bool IsLimitRightAction { get => isLimitRightAction; set => isLimitRightAction = value; }

    public InputAction LeftAction => input.Player.Left;
    public InputAction RightAction => input.Player.Right;
    public InputAction UpAction => input.Player.Up;
    public InputAction DownAction => input.Player.Down;

    public InputAction UpwardAction => input.Player.Upward;
    public InputAction DashAction => input.Player.Dash;
    public InputAction ShieldAction => input.Player.Shield;
    public InputAction AttackAction => input.Player.Attack;
    public InputAction ReloadAction => input.Player.Reload;
    public InputAction SitAction => input.Player.Sit;
    public InputAction InteractionAction => input.Player.Interaction;
    public InputAction DecomposeAction => input.Player.Decompose;

    public InputAction IgnorePlatform => input.Player.IgnorePlatform;

    public InputAction RIOUpAction => input.RIO.Up;
    public InputAction RIODownAction => input.RIO.Down;
    public InputAction RIOActivateAction => input.RIO.Activate;
    public InputAction RIOQuitAction => input.RIO.Quit;

    public InputAction EquipmentAction => input.ActiveUI.Equipment;
    public InputAction EscapeAction => input.ActiveUI.Escape;

    public InputAction LeftPageAction => input.InternalUI.LeftPage;
    public InputAction RightPageAction => input.InternalUI.RightPage;

    public bool IsInputPlayer
    {
        get => isInputPlayer; 
        set => isInputPlayer = value;
    }

    private void Awake()
    {
        MakeSingleton();

        // Action maps start disabled on a new asset, so RIO and InternalUI stay off until
        // something enables them.
        input = new PlayerAction();

        input.Player.Enable();
        input.Player.IgnorePlatform.Disable();
        input.ActiveUI.Enable();

        LoadRebinds();
        SetClone();
    }

    /// <summary> 플레이어 잠금 키 Lock 풀기 </summary>
    public void ResetPlayerKey()
    {
        // Returns to the Player map with RIO off, but leaves isInputPlayer unchanged.
        isLockPlayerKey = false;
        input.Player.Enable();
        input.Player.IgnorePlatform.Disable();
        input.RIO.Disable();
        input.ActiveUI.Enable();
    }

    public void DisablePlayerKey()
    {
        // While this is set, EnableInputKey returns at once, so all three maps stay off until
        // ResetPlayerKey runs.
        isLockPlayerKey = true;
        input.Player.Disable();
        input.RIO.Disable();
        input.ActiveUI.Disable();
    }

    /// <summary> 사용자가 새로 바꾼 키로 연동 </summary>
    public void SetClone()
    {
        // Copies the binding paths of Upward and Interaction, so IgnorePlatform and Decompose
        // follow them. Call this again after any rebind, or the copies keep the old key.
        input.Player.IgnorePlatform.ApplyBindingOverride(input.Player.Upward.bindings[0].effectivePath);
        input.Player.Decompose.ApplyBindingOverride(input.Player.Interaction.bindings[0].effectivePath);
    }

    /// <summary>
    /// 현재 변경한 키 값으로 저장
    /// </summary>
    public void SaveRebinds()
    {
        // Serializes every override on the asset, including those SetClone applied, under the
        // PlayerPrefs key rebinds.
        string t_JSON = input.SaveBindingOverridesAsJson();
        PlayerPrefs.SetString("rebinds", t_JSON);
    }

    /// <summary>
    /// 초기 인풋설정시 조회해서 변경 했으면 변경된 값 키값으로 변경
    /// </summary>
    public void LoadRebinds()
    {
        string t_JSON = PlayerPrefs.GetString("rebinds");
        // Nothing is loaded when no JSON was saved under that key.
        if(!string.IsNullOrEmpty(t_JSON))
            input.LoadBindingOverridesFromJson(t_JSON);
    }

    /// <summary>
    /// 초기 세팅으로 변경값 모두 삭제
    /// </summary>
    public void ResetAllAction()
    {
        // This also drops the copies made by SetClone, and it leaves the saved JSON in PlayerPrefs
        // as it is until SaveRebinds runs again.
        input.RemoveAllBindingOverrides();
    }

    /// <summary>
    /// UI상황에 따른 조작키 활성, 비활성 처리
    /// </summary>
    public void EnableInputKey(bool _value)
    {     
        if (isLockPlayerKey)
            return;

        // With true the chosen map is enabled and with false it is disabled; isInputPlayer picks
        // Player or RIO. For example, with isInputPlayer false, passing true enables only RIO.
        if(_value)
        {
            if (_value && isInputPlayer)
            {
                input.Player.Enable();
                // IgnorePlatform stays off with the map, as in Awake and ResetPlayerKey.
                input.Player.IgnorePlatform.Disable();
            }
            else
                input.RIO.Enable();
        }
        else
        {
            if (isInputPlayer)
                input.Player.Disable();
            else
                input.RIO.Disable();
        }
    }

    /// <summary>
    /// Starts true, so EnableInputKey toggles the Player map until IsInputPlayer is set to false.
    /// </summary>
    private bool isInputPlayer = true;
}
