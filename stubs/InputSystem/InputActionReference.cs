// Stand-in for UnityEngine.InputSystem.InputActionReference (Input System package): an asset that points
// at one action; a plain working replacement.
using System;

namespace UnityEngine.InputSystem
{
    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.Set(action);
            return reference;
        }

        public void Set(InputAction action)
        {
            this.action = action;
            name = action == null ? "" : action.name;
        }
    }
}
