using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Represents a UI element that handles rebinding of input actions.
/// </summary>
/// <remarks>
/// This class provides functionality to start and perform rebinding of an input action,
/// updates the UI text to display the current binding associated with the action,
/// and supports composites and duplicate bindings within the same or shared action maps.
/// </remarks>
public class RebindActionUI : MonoBehaviour
{
    /// <summary>
    /// Defines the strategies for handling duplicate input bindings across action maps.
    /// </summary>
    private enum DuplicateMode
    {
        MyActionMap,
        MyActionMapAndUI,
        AllActionMap
    }

    #region Variables

    [Header("Binding")]
    [SerializeField] private InputActionReference actionReference;
    [SerializeField] private int bindingIndex;
    [SerializeField] private bool allCompositeParts = false;
    [SerializeField] private InputBinding.DisplayStringOptions displayOptions = 0;

    [Header("Duplicate")]
    [SerializeField] private DuplicateMode duplicateMode;

    [Header("UI")]
    [SerializeField] private TextMeshProUGUI rebindingText;
    [SerializeField] private GameObject coverObject;

    private InputAction action;
    private bool isActionEnabled = false;

    #endregion

    #region LifeCycle

    private void Awake()
    {
        // Looked up by name in the manager's input, so the label and the rebind act on that
        // instance rather than on the referenced asset's action.
        action = SingletonBehaviour<InputManager>.Instance.GetInput.FindAction(actionReference.action.name);
    }

    void OnEnable()
    {
        // The handler is removed in OnDisable, so changes made while hidden are only picked up by
        // this refresh.
        SetRebindingText();

        SingletonBehaviour<InputManager>.Instance.OnActionChanged += SetRebindingText;
    }
    void OnDisable()
    {
        // At scene teardown or quit the manager may already be destroyed, and then there is
        // nothing to unsubscribe from.
        if (SingletonBehaviour<InputManager>.Instance == null) return;

        SingletonBehaviour<InputManager>.Instance.OnActionChanged -= SetRebindingText;
    }

    #endregion

    #region Method

    /// <summary>
    /// Updates the UI text displaying the current binding associated with the input action.
    /// </summary>
    private void SetRebindingText()
    {
        var text = action.GetBindingDisplayString(bindingIndex, displayOptions);

        // A binding cleared with an empty override path gives an empty display string, so the
        // label is blank.
        if (string.IsNullOrEmpty(text))
        {
            rebindingText.text = "";
        }
        else
        {
            rebindingText.text = text;
        }
    }

    /// <summary>
    /// Initiates rebinding for the specified input action based on its current configuration.
    /// </summary>
    /// <remarks>
    /// This method determines the appropriate binding to rebind, handling cases where the binding
    /// is part of a composite input or standalone. If the binding is a composite, rebinding starts
    /// at the first part that follows it. If the binding is not part of a composite,
    /// rebinding is performed directly for the specified binding index.
    /// </remarks>
    public void StartRebindAction()
    {
        // A composite entry has no control of its own to press, so rebinding starts at its first
        // part. A composite with no parts does nothing.
        if (action.bindings[bindingIndex].isComposite)
        {
            var nextIndex = bindingIndex + 1;

            if (nextIndex < action.bindings.Count && action.bindings[nextIndex].isPartOfComposite)
            {
                RebindAction(nextIndex, allCompositeParts);
            }
        }

        else
        {
            // If bindingIndex names a composite part and allCompositeParts is set, the chain still
            // walks on through the parts that follow it.
            RebindAction(bindingIndex, allCompositeParts);
        }
    }

    /// <summary>
    /// Initiates an interactive rebinding operation for the specified input action and binding index.
    /// </summary>
    /// <param name="_bindingIndex">The index of the binding within the input action that will be rebinded.</param>
    /// <param name="_allCompositeParts">Specifies whether to process rebinding for all parts of the composite action, if applicable.</param>
    /// <remarks>
    /// This method disables the current action map while the rebinding process is in place, displays a user prompt for input,
    /// and binds predefined behaviors for operation completion or cancellation. Upon successful rebinding, it handles any
    /// duplicate bindings, applies changes, and ensures the appropriate configuration for composite parts, if necessary.
    /// </remarks>
    public void RebindAction(int _bindingIndex, bool _allCompositeParts)
    {
        coverObject.SetActive(true);

        // The Input System will not rebind an enabled action, so the map is disabled here. Its
        // previous state is kept so the map is only re-enabled if it was on.
        isActionEnabled = action.actionMap.enabled;
        action.actionMap.Disable();

        rebindingText.text = "Wait for Press Key...";

        var operation = action.PerformInteractiveRebinding(_bindingIndex);
        // Escape always cancels, so it can never be bound. New overrides go into the "Gamepad"
        // group. After a match the operation waits 0.1 s for a better candidate.
        operation
            .WithCancelingThrough("<Keyboard>/escape")
            .WithBindingGroup("Gamepad")
            .OnMatchWaitForAnother(0.1f)
            .OnCancel( callback =>
            {
                coverObject.SetActive(false);

                if (isActionEnabled) action.actionMap.Enable();

                // Raising the change event restores the label that the prompt text replaced.
                SingletonBehaviour<InputManager>.Instance.OnActionChanged();

                callback.Dispose();
                operation.Dispose();
            })
            .OnComplete( callback =>
            {
                coverObject.SetActive(false);

                // Marks unsaved changes; RebindSaveLoad clears this flag after saving.
                SingletonBehaviour<InputManager>.Instance.IsActionChanged = true;
                
                if (isActionEnabled) action.actionMap.Enable();

                // If an earlier part already uses the new path, the override is dropped and the
                // same part is asked for again.
                if (CheckDuplicateComposite(action, _bindingIndex, _allCompositeParts))
                {
                    action.RemoveBindingOverride(_bindingIndex);
                    RebindAction(_bindingIndex, _allCompositeParts);
                }
                else
                {
                    // Strips the newly chosen path from other actions, as selected by
                    // duplicateMode.
                    DuplicateBindings(action, _bindingIndex, duplicateMode);

                    SingletonBehaviour<InputManager>.Instance.OnActionChanged();

                    // Each completed part starts a new operation for the next part. The chain ends
                    // at the first binding that is not a composite part, or at the end of the
                    // list.
                    if (_allCompositeParts)
                    {
                        var nextBindingIndex = _bindingIndex + 1;

                        if (nextBindingIndex < action.bindings.Count && action.bindings[nextBindingIndex].isPartOfComposite)
                        {
                            RebindAction(nextBindingIndex, _allCompositeParts);
                        }
                    }
                }

                callback.Dispose();
                operation.Dispose();
            })
            .Start();
    }

    /// <summary>
    /// Checks if a binding corresponds to a composite action and whether there exists a duplicate binding within the same composite structure.
    /// </summary>
    /// <param name="action">The input action being evaluated for composite bindings.</param>
    /// <param name="bindingIndex">The index of the binding being checked in the action's binding list.</param>
    /// <param name="allCompositeParts">A boolean indicating whether all parts of the composite should be taken into account during the check.</param>
    /// <returns>True if a duplicate binding exists within the composite, otherwise false.</returns>
    private bool CheckDuplicateComposite(InputAction action, int bindingIndex, bool allCompositeParts)
    {
        // Duplicate checks within a composite apply only when all parts are rebound in one pass.
        if (allCompositeParts == false)
            return false;

        var current = action.bindings[bindingIndex];
        // Compares against bindings 1 through bindingIndex-1, skipping index 0. For example,
        // bindingIndex 3 is checked against 1 and 2.
        for (int i = 1; i < bindingIndex; i++)
        {
            var next = action.bindings[i];
            if (next.effectivePath == current.effectivePath)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Resolves duplicate bindings of a specified input action within one or more action maps based on the provided duplication mode.
    /// </summary>
    /// <param name="action">The input action whose binding is checked for duplicates.</param>
    /// <param name="bindingIndex">The index of the binding to check for duplicates.</param>
    /// <param name="duplicateMode">
    /// The duplication mode that specifies the action map(s) that are searched for duplicates.
    /// </param>
    private void DuplicateBindings(InputAction action, int bindingIndex, DuplicateMode duplicateMode)
    {
        // There is no default case, so any other mode clears nothing.
        switch (duplicateMode)
        {
            case DuplicateMode.MyActionMap:
                DuplicateBindingsByMap(action, bindingIndex, action.actionMap);
                break;
            case DuplicateMode.MyActionMapAndUI:
                DuplicateBindingsByMap(action, bindingIndex, action.actionMap);
                DuplicateBindingsByMap(action, bindingIndex, SingletonBehaviour<InputManager>.Instance.GetInput.ActiveUI);
                break;
            case DuplicateMode.AllActionMap:
                DuplicateBindingsByMap(action, bindingIndex, SingletonBehaviour<InputManager>.Instance.GetInput.Player);
                DuplicateBindingsByMap(action, bindingIndex, SingletonBehaviour<InputManager>.Instance.GetInput.RIO);
                DuplicateBindingsByMap(action, bindingIndex, SingletonBehaviour<InputManager>.Instance.GetInput.ActiveUI);
                break;
        }
    }

    /// <summary>
    /// Clears the bindings of other actions in a target input action map that use the same path as the specified binding.
    /// </summary>
    /// <param name="action">The originating input action containing the binding to check.</param>
    /// <param name="bindingIndex">The index of the specific binding within the action to check.</param>
    /// <param name="map">The target input action map that is searched for duplicates.</param>
    private void DuplicateBindingsByMap(InputAction action, int bindingIndex, InputActionMap map)
    {
        var source = action.bindings[bindingIndex];
        foreach (var binding in map.bindings)
        {
            // Compares by action name, so other bindings of the same action are left to
            // CheckDuplicateComposite.
            if (binding.action != source.action && binding.effectivePath == source.effectivePath)
            {
                var findBinding = map.FindAction(binding.action);

                // An empty override path unbinds that binding of the other action, and its label then shows blank.
                findBinding.ApplyBindingOverride(findBinding.GetBindingIndex(new InputBinding { id = binding.id }), string.Empty);
            }
        }
    }

    #endregion
}
