/*
 * Tests InputManager's key handling and the rebinding rows in the title options' control tab,
 * using Flow and simulated keyboard and mouse states. The rebinding tests enter the tab through
 * ToControlTab, and Rebind clicks a row, presses a key and then waits for the rebind to finish.
 * The assertions check the row's key label, the "rebinds" PlayerPrefs entry written by Save, and
 * the InputManager actions' effective paths and triggered flags. A second Boot checks that saved
 * bindings come back on a fresh start. The last test reads the movement axes directly, with no UI
 * involved.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>Keys through InputManager, and rebinding in the options' control tab.</summary>
public class InputTests : World
{
    /// <summary>
    /// This is the path prefix for every control-tab element and is joined with names such as
    /// "Interaction/Key".
    /// </summary>
    private const string Control = "Title/Option/OptionUI/Control/";

    /// <summary>
    /// The steps must run in this order: the title comes after Boot, and the options must be open
    /// before their Control tab can be clicked.
    /// </summary>
    private void ToControlTab()
    {
        Boot();
        Flow.ToTitle();
        Flow.Do("click Title/Main/Option");
        Flow.Do("click Title/Option/OptionUI/Tabs/Control");
    }

    /// <summary>Clicks an action's rebind row and presses the new key until the rebind completes.</summary>
    private static void Rebind(string _action, string _key)
    {
        Flow.Do("click " + Control + _action);
        Flow.Press(_key);
        // The ten frames let the rebind finish and the label update before any assertion reads it.
        Frames(10);
    }

    [Fact]
    public void ARebindShowsTheNewKeyIsSavedFiresTheActionAndAFreshStartLoadsIt()
    {
        ToControlTab();
        Assert.Equal("E", Flow.Text(Control + "Interaction/Key"));
        Flow.Do("click " + Control + "Interaction");
        // Until a key is pressed, the row's label shows the waiting prompt instead of a key.
        Assert.Equal("Wait for Press Key...", Flow.Text(Control + "Interaction/Key"));
        Flow.Press("F");
        Frames(10);
        Assert.Equal("F", Flow.Text(Control + "Interaction/Key"));

        // Save writes the override into the "rebinds" PlayerPrefs entry and rewrites the hint
        // label with the new key.
        Flow.Do("click " + Control + "Save");
        Assert.Contains("<Keyboard>/f", PlayerPrefs.GetString("rebinds"));
        Assert.Equal("F 키: 상호작용", Flow.Text(Control + "Hint"));

        // Each key is held for one frame. F now triggers the interaction, and E no longer does
        // because its binding was overridden.
        Keyboard.current.SetKey("F", true);
        Frames(1);
        Assert.True(InputManager.Instance.InteractionAction.triggered);
        Keyboard.current.SetKey("F", false);
        Keyboard.current.SetKey("E", true);
        Frames(1);
        Assert.False(InputManager.Instance.InteractionAction.triggered);
        Keyboard.current.SetKey("E", false);

        // A second Boot acts as a fresh start. The saved rebind is loaded, so the interactor key
        // reads F and DecomposeAction also resolves to <Keyboard>/f.
        Boot();
        Frames(1);
        Assert.Equal("F", InputManager.Instance.GetInteractorKey);
        Assert.Equal("<Keyboard>/f", InputManager.Instance.DecomposeAction.bindings[0].effectivePath);

        Flow.ToTitle();
        Flow.Do("click Title/Main/Option");
        Flow.Do("click Title/Option/OptionUI/Tabs/Control");
        Assert.Equal("F 키: 상호작용", Flow.Text(Control + "Hint"));
        // Reset brings back E in both the row label and InputManager.
        Flow.Do("click " + Control + "Reset");
        Assert.Equal("E", Flow.Text(Control + "Interaction/Key"));
        Assert.Equal("E", InputManager.Instance.GetInteractorKey);
    }

    [Fact]
    public void AKeyAlreadyBoundInTheSameMapIsTakenFromTheOtherActionAndEscapeCancels()
    {
        ToControlTab();
        // E already belongs to Interaction in the same map, so giving it to Dash empties
        // Interaction's label and effective path.
        Rebind("Dash", "E");
        Assert.Equal("E", Flow.Text(Control + "Dash/Key"));
        Assert.Equal("", Flow.Text(Control + "Interaction/Key"));
        Assert.Equal("", InputManager.Instance.InteractionAction.bindings[0].effectivePath);

        // Escape during a rebind cancels it. Reload keeps R, the cover is hidden, and no override
        // path is recorded.
        Flow.Do("click " + Control + "Reload");
        Flow.Press("Escape");
        Frames(10);
        Assert.Equal("R", Flow.Text(Control + "Reload/Key"));
        Assert.False(Flow.Active("Title/Option/OptionUI/Cover"));
        Assert.Null(InputManager.Instance.ReloadAction.bindings[0].overridePath);
    }

    [Fact]
    public void SavingCopiesUpwardsBindingToIgnorePlatformAndInteractionsToDecompose()
    {
        ToControlTab();
        Rebind("Interaction", "LeftShift");
        Flow.Do("click " + Control + "Upward");
        // The mouse button is released one frame after the press, and the wait that follows lets
        // the rebind take it.
        Mouse.current.SetButton("right", true);
        Frames(1);
        Mouse.current.SetButton("right", false);
        Frames(10);
        Flow.Do("click " + Control + "Save");

        // Saving copies Interaction's key to DecomposeAction and Upward's binding to
        // IgnorePlatform.
        Assert.Equal("<Keyboard>/leftShift", InputManager.Instance.DecomposeAction.bindings[0].effectivePath);
        Assert.Equal("<Mouse>/rightButton", InputManager.Instance.IgnorePlatform.bindings[0].effectivePath);

        InputManager.Instance.IgnorePlatform.Enable();
        Mouse.current.SetButton("right", true);
        Frames(1);
        Assert.True(InputManager.Instance.IgnorePlatform.triggered);
        Mouse.current.SetButton("right", false);

        bool decomposed = false;
        // Holding LeftShift does not perform Decompose within 30 frames but does within 61, so the
        // action needs a hold between those counts.
        InputManager.Instance.DecomposeAction.performed += _ => decomposed = true;
        Keyboard.current.SetKey("LeftShift", true);
        Frames(30);
        Assert.False(decomposed);
        Frames(31);
        Assert.True(decomposed);
    }

    [Fact]
    public void BothKeysHeldCancelOutAndALimitedSideCountsAsReleased()
    {
        Boot();
        Frames(1);
        Keyboard.current.SetKey("A", true);
        Keyboard.current.SetKey("D", true);
        Keyboard.current.SetKey("W", true);
        Keyboard.current.SetKey("S", true);
        Frames(1);
        // When both opposite keys are held, each axis is 0. Limiting left makes A count as
        // released, so horizontal becomes 1, and limiting right as well gives 0. Releasing S
        // leaves only W held, so vertical becomes 1.
        Assert.Equal(0, InputManager.Instance.GetHorizontal);
        Assert.Equal(0, InputManager.Instance.GetVertical);

        InputManager.Instance.IsLimitLeftAction = true;
        Assert.Equal(1, InputManager.Instance.GetHorizontal);
        InputManager.Instance.IsLimitRightAction = true;
        Assert.Equal(0, InputManager.Instance.GetHorizontal);

        Keyboard.current.SetKey("S", false);
        Frames(1);
        Assert.Equal(1, InputManager.Instance.GetVertical);
    }
}
