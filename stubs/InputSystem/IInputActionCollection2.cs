// Stand-in for UnityEngine.InputSystem.IInputActionCollection2 (Input System package): a collection of
// actions (a map, or a wrapper of several maps) whose bindings can be searched and overridden.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public interface IInputActionCollection2 : IEnumerable<InputAction>
    {
        IEnumerable<InputBinding> bindings { get; }

        // By action name, or "Map/Action".
        InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false);
    }
}
