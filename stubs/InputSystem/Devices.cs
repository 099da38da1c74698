// Stand-in for the Input System package's devices (InputDevice, Keyboard, Pointer, Mouse): a plain working
// replacement. Keyboard.current and Mouse.current always exist; the start and tests feed them with
// SetKey / SetPosition / SetButton, and what is fed takes effect at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public abstract class InputDevice
    {
        protected InputDevice(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Holds only the letters, digits, F1 to F12 and the keys named below. Unity's Keyboard also
    /// has numpad, meta, context-menu, print-screen and other keys, and FindKey here gives null for
    /// those.
    /// </summary>
    public class Keyboard : InputDevice
    {
        private static readonly Keyboard instance = new Keyboard();

        private readonly List<ButtonControl> keys = new List<ButtonControl>();
        private readonly Dictionary<string, ButtonControl> lookup = new Dictionary<string, ButtonControl>();

        private Keyboard()
            : base("Keyboard")
        {
            for (char c = 'A'; c <= 'Z'; c++)
                AddKey(c.ToString(), c.ToString().ToLowerInvariant(), c.ToString());
            for (int i = 0; i <= 9; i++)
                AddKey("Digit" + i, i.ToString(), i.ToString());
            for (int i = 1; i <= 12; i++)
                AddKey("F" + i, "f" + i, "F" + i);
            AddKey("Space", "space", "Space");
            AddKey("Enter", "enter", "Enter");
            AddKey("Escape", "escape", "Escape");
            AddKey("Tab", "tab", "Tab");
            AddKey("Backspace", "backspace", "Backspace");
            AddKey("Delete", "delete", "Delete");
            AddKey("Insert", "insert", "Insert");
            AddKey("Home", "home", "Home");
            AddKey("End", "end", "End");
            AddKey("PageUp", "pageUp", "Page Up");
            AddKey("PageDown", "pageDown", "Page Down");
            AddKey("CapsLock", "capsLock", "Caps Lock");
            AddKey("LeftShift", "leftShift", "Left Shift");
            AddKey("RightShift", "rightShift", "Right Shift");
            AddKey("LeftCtrl", "leftCtrl", "Left Ctrl");
            AddKey("RightCtrl", "rightCtrl", "Right Ctrl");
            AddKey("LeftAlt", "leftAlt", "Left Alt");
            AddKey("RightAlt", "rightAlt", "Right Alt");
            AddKey("UpArrow", "upArrow", "Up Arrow");
            AddKey("DownArrow", "downArrow", "Down Arrow");
            AddKey("LeftArrow", "leftArrow", "Left Arrow");
            AddKey("RightArrow", "rightArrow", "Right Arrow");
            AddKey("Comma", "comma", ",");
            AddKey("Period", "period", ".");
            AddKey("Slash", "slash", "/");
            AddKey("Backslash", "backslash", "\\");
            AddKey("Semicolon", "semicolon", ";");
            AddKey("Quote", "quote", "'");
            AddKey("Backquote", "backquote", "`");
            AddKey("Minus", "minus", "-");
            AddKey("Equals", "equals", "=");
            AddKey("LeftBracket", "leftBracket", "[");
            AddKey("RightBracket", "rightBracket", "]");
        }

        public static Keyboard current
        {
            get
            {
                InputRuntime.Ensure();
                return instance;
            }
        }

        public ReadOnlyCollection<ButtonControl> allKeys => keys.AsReadOnly();

        // The key by key name ("LeftShift"), control name ("leftShift") or display name ("Left Shift"),
        // in any case; null if there is no such key.
        public ButtonControl FindKey(string keyName)
        {
            lookup.TryGetValue(InputRuntime.Normalize(keyName), out var key);
            return key;
        }

        public void SetKey(string keyName, bool down)
        {
            var key = FindKey(keyName);
            if (key == null)
                throw new ArgumentException("No key named '" + keyName + "' on the keyboard.", nameof(keyName));
            key.Set(down);
        }

        internal void Latch()
        {
            foreach (var key in keys)
                key.Latch();
        }

        internal void Clear()
        {
            foreach (var key in keys)
                key.Clear();
        }

        private void AddKey(string keyName, string controlName, string displayName)
        {
            var key = new ButtonControl(this, controlName, displayName, keyName);
            keys.Add(key);
            foreach (var alias in new[] { keyName, controlName, displayName })
            {
                string normalized = InputRuntime.Normalize(alias);
                if (!lookup.ContainsKey(normalized))
                    lookup.Add(normalized, key);
            }
        }
    }

    /// <summary>
    /// Unity's Pointer also has delta, press, pressure and radius controls; this one has only
    /// position.
    /// </summary>
    public class Pointer : InputDevice
    {
        protected Pointer(string name)
            : base(name)
        {
            position = new Vector2Control(this, "position", "Position");
        }

        // The pointer position in screen pixels.
        public Vector2Control position { get; }
    }

    /// <summary>
    /// Has only position and the left and right buttons. Unity's Mouse also has middle, back and
    /// forward buttons, scroll, delta and more.
    /// </summary>
    public class Mouse : Pointer
    {
        private static readonly Mouse instance = new Mouse();

        private Mouse()
            : base("Mouse")
        {
            leftButton = new ButtonControl(this, "leftButton", "Left Button", "left");
            rightButton = new ButtonControl(this, "rightButton", "Right Button", "right");
        }

        public static Mouse current
        {
            get
            {
                InputRuntime.Ensure();
                return instance;
            }
        }

        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }

        internal IEnumerable<ButtonControl> buttons => new[] { leftButton, rightButton };

        public void SetPosition(Vector2 value)
        {
            position.Set(value);
        }

        // "left" or "right" (also "leftButton", "rightButton").
        public void SetButton(string button, bool down)
        {
            var control = FindControl(button) as ButtonControl;
            if (control == null)
                throw new ArgumentException("No mouse button named '" + button + "'.", nameof(button));
            control.Set(down);
        }

        internal InputControl FindControl(string controlName)
        {
            switch (InputRuntime.Normalize(controlName))
            {
                case "left":
                case "leftbutton":
                    return leftButton;
                case "right":
                case "rightbutton":
                    return rightButton;
                case "position":
                    return position;
                default:
                    return null;
            }
        }

        internal void Latch()
        {
            position.Latch();
            leftButton.Latch();
            rightButton.Latch();
        }

        internal void Clear()
        {
            position.Clear();
            leftButton.Clear();
            rightButton.Clear();
        }
    }
}
