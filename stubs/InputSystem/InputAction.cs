// Stand-in for UnityEngine.InputSystem.InputAction (Input System package): a plain working replacement.
// An enabled action is stepped at the start of each frame from the controls its bindings name:
// a press starts and performs it (triggered for that frame), a release cancels it. With the Hold
// interaction a press starts it, holding for the duration performs it, and an early release cancels it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using StandIn;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private const float DefaultHoldTime = 0.4f;

        private enum Phase
        {
            Waiting,
            Started,
            Performed
        }

        /// <summary>
        /// Carries only the action. Unity's context also gives the control, phase, time and value.
        /// </summary>
        public struct CallbackContext
        {
            internal CallbackContext(InputAction action)
            {
                this.action = action;
            }

            public InputAction action { get; }
        }

        private readonly List<InputBinding> bindingList = new List<InputBinding>();
        private bool isEnabled;
        private bool wasTriggered;
        private Phase phase;
        private int heldFrames;

        /// <summary>
        /// Unity's constructor takes an action type right after the name, plus processors and an
        /// expected control type. Here binding is the second argument, so positional calls written
        /// for Unity land on the wrong parameter.
        /// </summary>
        public InputAction(string name = null, string binding = null, string interactions = null)
        {
            this.name = name ?? "";
            this.interactions = interactions ?? "";
            ParseHold(this.interactions);
            if (binding != null)
                AddBinding(binding);
        }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public string name { get; }
        public string interactions { get; }
        public InputActionMap actionMap { get; internal set; }
        public bool enabled => isEnabled;
        public bool triggered => isEnabled && wasTriggered;
        public ReadOnlyCollection<InputBinding> bindings => bindingList.AsReadOnly();

        /// <summary>
        /// Returns nothing, and groups is the third parameter. Unity's AddBinding returns a binding
        /// syntax and takes processors before groups.
        /// </summary>
        public void AddBinding(string path, string interactions = null, string groups = null)
        {
            ParseHold(interactions);
            bindingList.Add(new InputBinding
            {
                id = Guid.NewGuid(),
                path = path,
                interactions = interactions ?? "",
                groups = groups ?? "",
                action = name
            });
        }

        public void Enable()
        {
            InputRuntime.AddAction(this);
            isEnabled = true;
        }

        public void Disable()
        {
            if (!isEnabled)
                return;
            isEnabled = false;
            InputRuntime.RemoveAction(this);
            wasTriggered = false;
            if (phase != Phase.Waiting)
                Cancel();
        }

        // 1 while an enabled action's bound control is held, 0 otherwise.
        public TValue ReadValue<TValue>() where TValue : struct
        {
            // Unity returns the bound control's value for any matching type; here only float
            // works, as 1 or 0, and other types throw.
            float value = isEnabled && IsHeld() ? 1f : 0f;
            if (typeof(TValue) == typeof(float))
                return (TValue)(object)value;
            throw new InvalidOperationException("Cannot read a value of type " + typeof(TValue).Name + " from action '" + name + "'.");
        }

        // For a Hold: held time / duration while held, 1 once performed, 0 otherwise.
        public float GetTimeoutCompletionPercentage()
        {
            if (phase == Phase.Performed)
                return 1f;
            float duration = HoldDuration();
            if (phase != Phase.Started || duration <= 0f)
                return 0f;
            return Math.Min(1f, heldFrames * Host.FrameTime / duration);
        }

        public override string ToString()
        {
            return actionMap == null ? name : actionMap.name + "/" + name;
        }

        internal void SetOverridePath(int bindingIndex, string overridePath)
        {
            var binding = bindingList[bindingIndex];
            binding.overridePath = overridePath;
            bindingList[bindingIndex] = binding;
        }

        internal void ClearState()
        {
            wasTriggered = false;
            phase = Phase.Waiting;
            heldFrames = 0;
        }

        // Once a frame, after the devices latched this frame's input.
        internal void Step()
        {
            wasTriggered = false;
            bool pressed = false;
            foreach (var binding in bindingList)
            {
                if (InputRuntime.Resolve(binding.effectivePath) is ButtonControl button && button.wasPressedThisFrame)
                    pressed = true;
            }
            float duration = HoldDuration();

            if (phase == Phase.Waiting)
            {
                if (!pressed)
                    return;
                phase = Phase.Started;
                heldFrames = 0;
                Raise(started);
                if (!isEnabled)
                    return;
                if (duration < 0f)
                {
                    Perform();
                    if (!isEnabled)
                        return;
                }
            }

            bool held = IsHeld();
            if (phase == Phase.Started)
            {
                if (!held)
                {
                    Cancel();
                    return;
                }
                heldFrames++;
                // Unity times a hold by elapsed time, but this code counts held frames at a fixed
                // Host.FrameTime of 1/60 s each, and the press frame counts. For example, a 0.4 s
                // hold performs on the 24th held frame, since 24 × 1/60 = 0.4 clears 0.4 − 0.0001.
                if (heldFrames * Host.FrameTime >= duration - 0.0001f)
                    Perform();
            }
            else if (phase == Phase.Performed && !held)
            {
                Cancel();
            }
        }

        private void Perform()
        {
            phase = Phase.Performed;
            wasTriggered = true;
            Raise(performed);
        }

        private void Cancel()
        {
            phase = Phase.Waiting;
            heldFrames = 0;
            Raise(canceled);
        }

        private void Raise(Action<CallbackContext> handlers)
        {
            InputRuntime.Invoke(handlers, new CallbackContext(this));
        }

        private bool IsHeld()
        {
            foreach (var binding in bindingList)
            {
                if (InputRuntime.Resolve(binding.effectivePath) is ButtonControl button && button.isPressed)
                    return true;
            }
            return false;
        }

        // The hold duration in seconds if a binding or the action has the Hold interaction, else -1.
        internal float HoldDuration()
        {
            float duration = ParseHold(interactions);
            foreach (var binding in bindingList)
                duration = Math.Max(duration, ParseHold(binding.interactions));
            return duration;
        }

        // "hold" or "hold(duration=0.8)"; any other interaction is not supported.
        internal static float ParseHold(string text)
        {
            float duration = -1f;
            if (string.IsNullOrWhiteSpace(text))
                return duration;
            foreach (var part in text.Split(';'))
            {
                string item = part.Trim();
                if (item.Length == 0)
                    continue;
                int open = item.IndexOf('(');
                string kind = (open < 0 ? item : item.Substring(0, open)).Trim();
                if (!string.Equals(kind, "hold", StringComparison.OrdinalIgnoreCase))
                    throw new NotSupportedException("Interaction '" + kind + "' is not supported; only hold is.");
                duration = DefaultHoldTime;
                if (open < 0)
                    continue;
                string parameters = item.Substring(open + 1).TrimEnd(')');
                foreach (var parameter in parameters.Split(','))
                {
                    var pair = parameter.Split('=');
                    if (pair.Length == 2 && pair[0].Trim().Equals("duration", StringComparison.OrdinalIgnoreCase))
                        duration = float.Parse(pair[1].Trim(), CultureInfo.InvariantCulture);
                }
            }
            return duration;
        }
    }
}
