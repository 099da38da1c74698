// PlayerAction: the game's input actions, in the form of a generated Input System wrapper. Four maps:
// Player (play), RIO (riding or resting on an interactive object), ActiveUI (always-on UI keys) and
// InternalUI (inside the inventory). Rebinds are stored as binding overrides (see InputManager).
//
// Default bindings:
//   Player    Left            A                <Keyboard>/a
//             Right           D                <Keyboard>/d
//             Up              W                <Keyboard>/w
//             Down            S                <Keyboard>/s
//             Upward          Space            <Keyboard>/space
//             Dash            Left Shift       <Keyboard>/leftShift
//             Shield          Right mouse      <Mouse>/rightButton
//             Attack          Left mouse       <Mouse>/leftButton
//             Reload          R                <Keyboard>/r
//             Sit             S                <Keyboard>/s
//             Interaction     E                <Keyboard>/e
//             Decompose       E, held 1 s      <Keyboard>/e, hold(duration=1)
//             IgnorePlatform  Space            <Keyboard>/space
//   RIO       Up              W                <Keyboard>/w
//             Down            S                <Keyboard>/s
//             Activate        E                <Keyboard>/e
//             Quit            Q                <Keyboard>/q
//   ActiveUI  Equipment       Tab              <Keyboard>/tab
//             Escape          Escape           <Keyboard>/escape
//   InternalUI LeftPage       Q                <Keyboard>/q
//             RightPage       E                <Keyboard>/e
// Keys shared on purpose within a map: Decompose follows Interaction and IgnorePlatform follows Upward
// (InputManager.SetClone copies them after a rebind; IgnorePlatform is enabled on its own), and Down and
// Sit are both S (down through a platform is Sit held with Upward's key). Every other key is used once
// per map, so a rebind's duplicate check within a map clears nothing else by surprise. Escape cancels a
// rebind and so can never be bound.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem;

public class PlayerAction : IInputActionCollection2
{
    // Player
    private readonly InputActionMap m_Player;
    private readonly InputAction m_Player_Left;
    private readonly InputAction m_Player_Right;
    private readonly InputAction m_Player_Up;
    private readonly InputAction m_Player_Down;
    private readonly InputAction m_Player_Upward;
    private readonly InputAction m_Player_Dash;
    private readonly InputAction m_Player_Shield;
    private readonly InputAction m_Player_Attack;
    private readonly InputAction m_Player_Reload;
    private readonly InputAction m_Player_Sit;
    private readonly InputAction m_Player_Interaction;
    private readonly InputAction m_Player_Decompose;
    private readonly InputAction m_Player_IgnorePlatform;

    // RIO
    private readonly InputActionMap m_RIO;
    private readonly InputAction m_RIO_Up;
    private readonly InputAction m_RIO_Down;
    private readonly InputAction m_RIO_Activate;
    private readonly InputAction m_RIO_Quit;

    // ActiveUI
    private readonly InputActionMap m_ActiveUI;
    private readonly InputAction m_ActiveUI_Equipment;
    private readonly InputAction m_ActiveUI_Escape;

    // InternalUI
    private readonly InputActionMap m_InternalUI;
    private readonly InputAction m_InternalUI_LeftPage;
    private readonly InputAction m_InternalUI_RightPage;

    private readonly InputActionMap[] m_Maps;

    public PlayerAction()
    {
        m_Player = new InputActionMap("Player");
        m_Player_Left = m_Player.AddAction("Left", binding: "<Keyboard>/a");
        m_Player_Right = m_Player.AddAction("Right", binding: "<Keyboard>/d");
        m_Player_Up = m_Player.AddAction("Up", binding: "<Keyboard>/w");
        m_Player_Down = m_Player.AddAction("Down", binding: "<Keyboard>/s");
        m_Player_Upward = m_Player.AddAction("Upward", binding: "<Keyboard>/space");
        m_Player_Dash = m_Player.AddAction("Dash", binding: "<Keyboard>/leftShift");
        m_Player_Shield = m_Player.AddAction("Shield", binding: "<Mouse>/rightButton");
        m_Player_Attack = m_Player.AddAction("Attack", binding: "<Mouse>/leftButton");
        m_Player_Reload = m_Player.AddAction("Reload", binding: "<Keyboard>/r");
        m_Player_Sit = m_Player.AddAction("Sit", binding: "<Keyboard>/s");
        m_Player_Interaction = m_Player.AddAction("Interaction", binding: "<Keyboard>/e");
        m_Player_Decompose = m_Player.AddAction("Decompose", binding: "<Keyboard>/e", interactions: "hold(duration=1)");
        m_Player_IgnorePlatform = m_Player.AddAction("IgnorePlatform", binding: "<Keyboard>/space");

        m_RIO = new InputActionMap("RIO");
        m_RIO_Up = m_RIO.AddAction("Up", binding: "<Keyboard>/w");
        m_RIO_Down = m_RIO.AddAction("Down", binding: "<Keyboard>/s");
        m_RIO_Activate = m_RIO.AddAction("Activate", binding: "<Keyboard>/e");
        m_RIO_Quit = m_RIO.AddAction("Quit", binding: "<Keyboard>/q");

        m_ActiveUI = new InputActionMap("ActiveUI");
        m_ActiveUI_Equipment = m_ActiveUI.AddAction("Equipment", binding: "<Keyboard>/tab");
        m_ActiveUI_Escape = m_ActiveUI.AddAction("Escape", binding: "<Keyboard>/escape");

        m_InternalUI = new InputActionMap("InternalUI");
        m_InternalUI_LeftPage = m_InternalUI.AddAction("LeftPage", binding: "<Keyboard>/q");
        m_InternalUI_RightPage = m_InternalUI.AddAction("RightPage", binding: "<Keyboard>/e");

        m_Maps = new[] { m_Player, m_RIO, m_ActiveUI, m_InternalUI };
    }

    public IEnumerable<InputActionMap> actionMaps => m_Maps;

    public IEnumerable<InputBinding> bindings
    {
        get
        {
            foreach (var map in m_Maps)
            {
                foreach (var binding in map.bindings)
                    yield return binding;
            }
        }
    }

    /// <summary> By action name (the first map that has it, in the order Player, RIO, ActiveUI, InternalUI) or "Map/Action". </summary>
    public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
    {
        foreach (var map in m_Maps)
        {
            var action = map.FindAction(actionNameOrId);
            if (action != null)
                return action;
        }

        if (throwIfNotFound)
            throw new ArgumentException($"No action '{actionNameOrId}' in {nameof(PlayerAction)}.", nameof(actionNameOrId));
        return null;
    }

    public void Enable()
    {
        foreach (var map in m_Maps)
            map.Enable();
    }

    public void Disable()
    {
        foreach (var map in m_Maps)
            map.Disable();
    }

    public IEnumerator<InputAction> GetEnumerator()
    {
        foreach (var map in m_Maps)
        {
            foreach (var action in map.actions)
                yield return action;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    // Player
    public struct PlayerActions
    {
        private readonly PlayerAction m_Wrapper;

        public PlayerActions(PlayerAction wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Left => m_Wrapper.m_Player_Left;
        public InputAction Right => m_Wrapper.m_Player_Right;
        public InputAction Up => m_Wrapper.m_Player_Up;
        public InputAction Down => m_Wrapper.m_Player_Down;
        public InputAction Upward => m_Wrapper.m_Player_Upward;
        public InputAction Dash => m_Wrapper.m_Player_Dash;
        public InputAction Shield => m_Wrapper.m_Player_Shield;
        public InputAction Attack => m_Wrapper.m_Player_Attack;
        public InputAction Reload => m_Wrapper.m_Player_Reload;
        public InputAction Sit => m_Wrapper.m_Player_Sit;
        public InputAction Interaction => m_Wrapper.m_Player_Interaction;
        public InputAction Decompose => m_Wrapper.m_Player_Decompose;
        public InputAction IgnorePlatform => m_Wrapper.m_Player_IgnorePlatform;

        public InputActionMap Get() { return m_Wrapper.m_Player; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(PlayerActions set) { return set.Get(); }
    }

    public PlayerActions Player => new PlayerActions(this);

    // RIO
    public struct RIOActions
    {
        private readonly PlayerAction m_Wrapper;

        public RIOActions(PlayerAction wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Up => m_Wrapper.m_RIO_Up;
        public InputAction Down => m_Wrapper.m_RIO_Down;
        public InputAction Activate => m_Wrapper.m_RIO_Activate;
        public InputAction Quit => m_Wrapper.m_RIO_Quit;

        public InputActionMap Get() { return m_Wrapper.m_RIO; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(RIOActions set) { return set.Get(); }
    }

    public RIOActions RIO => new RIOActions(this);

    // ActiveUI
    public struct ActiveUIActions
    {
        private readonly PlayerAction m_Wrapper;

        public ActiveUIActions(PlayerAction wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Equipment => m_Wrapper.m_ActiveUI_Equipment;
        public InputAction Escape => m_Wrapper.m_ActiveUI_Escape;

        public InputActionMap Get() { return m_Wrapper.m_ActiveUI; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(ActiveUIActions set) { return set.Get(); }
    }

    public ActiveUIActions ActiveUI => new ActiveUIActions(this);

    // InternalUI
    public struct InternalUIActions
    {
        private readonly PlayerAction m_Wrapper;

        public InternalUIActions(PlayerAction wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction LeftPage => m_Wrapper.m_InternalUI_LeftPage;
        public InputAction RightPage => m_Wrapper.m_InternalUI_RightPage;

        public InputActionMap Get() { return m_Wrapper.m_InternalUI; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        public static implicit operator InputActionMap(InternalUIActions set) { return set.Get(); }
    }

    public InternalUIActions InternalUI => new InternalUIActions(this);
}
