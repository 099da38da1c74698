// Stand-in for UnityEngine.KeyCode and UnityEngine.Input (Unity engine, legacy input): a plain working
// replacement that reads the same keyboard as the Input System stand-in.
using System;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Return,
        Escape,
        Alpha8, Alpha9,
        A, D, E, Q, S, W,
        F9,
        LeftControl, RightControl,
        Mouse0, Mouse1
    }

    public static class Input
    {
        // True in the frame the key went down.
        public static bool GetKeyDown(KeyCode key)
        {
            var control = Control(key);
            return control != null && control.wasPressedThisFrame;
        }

        // "Horizontal": -1 for A / Left Arrow, +1 for D / Right Arrow; "Vertical": +1 for W / Up Arrow,
        // -1 for S / Down Arrow; both sides held gives 0.
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Axis("A", "LeftArrow", "D", "RightArrow");
                case "Vertical":
                    return Axis("S", "DownArrow", "W", "UpArrow");
                default:
                    throw new ArgumentException("Input axis '" + axisName + "' is not set up.", nameof(axisName));
            }
        }

        private static float Axis(string negative, string negativeAlt, string positive, string positiveAlt)
        {
            var keyboard = Keyboard.current;
            float value = 0f;
            if (keyboard.FindKey(negative).isPressed || keyboard.FindKey(negativeAlt).isPressed)
                value -= 1f;
            if (keyboard.FindKey(positive).isPressed || keyboard.FindKey(positiveAlt).isPressed)
                value += 1f;
            return value;
        }

        private static ButtonControl Control(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.None:
                    return null;
                case KeyCode.Return:
                    return Keyboard.current.FindKey("Enter");
                case KeyCode.LeftControl:
                    return Keyboard.current.FindKey("LeftCtrl");
                case KeyCode.RightControl:
                    return Keyboard.current.FindKey("RightCtrl");
                case KeyCode.Mouse0:
                    return Mouse.current.leftButton;
                case KeyCode.Mouse1:
                    return Mouse.current.rightButton;
            }
            string name = key.ToString();
            if (name.StartsWith("Alpha"))
                name = "Digit" + name.Substring(5);
            return Keyboard.current.FindKey(name);
        }
    }
}
