// Stand-in for UnityEngine.InputSystem.Controls (Input System package): InputControl, ButtonControl and
// Vector2Control, a plain working replacement. A control's value is what the start or a test fed its
// device, latched at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public abstract class InputControl
    {
        protected InputControl(InputDevice device, string name, string displayName)
        {
            this.device = device;
            this.name = name;
            this.displayName = displayName;
        }

        public InputDevice device { get; }
        public string name { get; }
        public string displayName { get; }

        public string path => device == null ? "/" + name : "/" + device.name + "/" + name;

        // The path a binding uses for this control, e.g. "<Keyboard>/leftShift".
        internal string bindingPath => "<" + device.name + ">/" + name;

        public override string ToString()
        {
            return path;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public abstract class InputControl<TValue> : InputControl
    {
        protected InputControl(InputDevice device, string name, string displayName)
            : base(device, name, displayName)
        {
        }

        public abstract TValue ReadValue();
    }

    public class ButtonControl : InputControl<float>
    {
        private bool down;
        private bool pendingPress;
        private bool pendingRelease;

        internal ButtonControl(InputDevice device, string name, string displayName, string keyName = null)
            : base(device, name, displayName)
        {
            this.keyName = keyName ?? name;
        }

        // The name the start and tests feed it by (the key's name, e.g. "LeftShift", "Digit1").
        internal string keyName { get; }

        public bool isPressed { get; private set; }
        public bool wasPressedThisFrame { get; private set; }
        public bool wasReleasedThisFrame { get; private set; }

        public override float ReadValue()
        {
            return isPressed ? 1f : 0f;
        }

        // Fed now, seen from the next frame. A press and release before that frame still counts as a press.
        internal void Set(bool value)
        {
            if (value == down)
                return;
            down = value;
            if (value)
                pendingPress = true;
            else
                pendingRelease = true;
        }

        internal void Latch()
        {
            wasPressedThisFrame = pendingPress;
            wasReleasedThisFrame = pendingRelease;
            isPressed = down;
            pendingPress = false;
            pendingRelease = false;
        }

        internal void Clear()
        {
            down = false;
            pendingPress = false;
            pendingRelease = false;
            isPressed = false;
            wasPressedThisFrame = false;
            wasReleasedThisFrame = false;
        }
    }

    public class Vector2Control : InputControl<Vector2>
    {
        private Vector2 fed;
        private Vector2 value;

        internal Vector2Control(InputDevice device, string name, string displayName)
            : base(device, name, displayName)
        {
        }

        public override Vector2 ReadValue()
        {
            return value;
        }

        internal void Set(Vector2 newValue)
        {
            fed = newValue;
        }

        internal void Latch()
        {
            value = fed;
        }

        internal void Clear()
        {
            fed = Vector2.zero;
            value = Vector2.zero;
        }
    }
}
