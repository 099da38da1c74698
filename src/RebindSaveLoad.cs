using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

/// <summary>
/// Manages rebinding save/load functionalities and key changes for the input system.
/// </summary>
public class RebindSaveLoad : MonoBehaviour
{
    /// <summary>
    /// Represents a group of variables that can be managed and manipulated in a localization context.
    /// </summary>
    [SerializeField] private VariablesGroupAsset variablesGroupAsset;

    /// <summary>
    /// Opening the settings screen shows the bound interaction key: the variable asset holds only
    /// its default until a rebind is saved, and the saved rebinds are loaded at start.
    /// </summary>
    void OnEnable()
    {
        ChangeKey("InteractionKey", SingletonBehaviour<InputManager>.Instance.GetInteractorKey);
    }

    /// <summary>
    /// Closing the settings screen persists any rebinds. This is skipped if the manager is already
    /// gone.
    /// </summary>
    void OnDisable()
    {
        if (SingletonBehaviour<InputManager>.Instance == null) return;

        SaveRebinds();
    }

    /// <summary>
    /// Saves the current input rebinds by invoking the save method of the InputManager.
    /// Updates the status to indicate that input rebinds are no longer modified.
    /// </summary>
    public void SaveRebinds()
    {
        SingletonBehaviour<InputManager>.Instance.SetClone();
        SingletonBehaviour<InputManager>.Instance.SaveRebinds();
        SingletonBehaviour<InputManager>.Instance.IsActionChanged = false;
        // Refreshes the localization variable so texts that use InteractionKey show the current
        // key.
        ChangeKey("InteractionKey", SingletonBehaviour<InputManager>.Instance.GetInteractorKey);
    }

    /// <summary>
    /// Resets all input action bindings to their default values and triggers an event to update the input settings.
    /// </summary>
    public void ResetBinds()
    {
        SingletonBehaviour<InputManager>.Instance.ResetAllAction();
        // Raises the change event so every open rebind label shows the default bindings.
        SingletonBehaviour<InputManager>.Instance.OnActionChanged();
    }

    /// <summary>
    /// Updates or adds a key-value pair in the variables group asset and associates it with the specified name.
    /// </summary>
    /// <param name="_name">The name of the variable to be updated or added.</param>
    /// <param name="_key">The key or value that should be assigned to the variable.</param>
    void ChangeKey(string _name, string _key)
    {
        StringVariable stringVariable = new StringVariable {Value = _key};
        
        // When the stored value's string form already equals the key, the variable is left
        // untouched. Otherwise the entry is removed and a new StringVariable is added.
        if (variablesGroupAsset.ContainsKey(_name))
        {
            if (variablesGroupAsset[_name].ToString() == _key)
                return;
            
            variablesGroupAsset.Remove(_name);
        }
        
        variablesGroupAsset[_name] = stringVariable;
    }
}
