// Stand-in for UnityEngine.InputSystem.InputActionRebindingExtensions (Input System package): binding
// overrides, display strings, overrides saved and loaded as JSON, and the interactive rebinding
// operation; a plain working replacement.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using StandIn;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        // Paths such as "<Keyboard>/f" stay readable in the saved text.
        private static readonly JsonSerializerOptions JsonOptions =
            new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // The display strings of the action's bindings (in the group, if given), joined by " | ".
        public static string GetBindingDisplayString(this InputAction action, InputBinding.DisplayStringOptions options = 0, string group = null)
        {
            var parts = new List<string>();
            for (int i = 0; i < action.bindings.Count; i++)
            {
                if (group != null && !InGroup(action.bindings[i], group))
                    continue;
                string text = action.GetBindingDisplayString(i, options);
                if (!string.IsNullOrEmpty(text))
                    parts.Add(text);
            }
            return string.Join(" | ", parts);
        }

        // The key's display name, e.g. "Left Shift", "A"; "" for a binding overridden to nothing. Unless
        // DontIncludeInteractions is given, a Hold binding reads "Hold A".
        public static string GetBindingDisplayString(this InputAction action, int bindingIndex, InputBinding.DisplayStringOptions options = 0)
        {
            // Composite bindings get no text built from their parts here. The Input System shows
            // something like "W/A/S/D" for them, but in this stub a composite's path resolves to
            // no control, so the path text itself is shown.
            var binding = action.bindings[bindingIndex];
            string path = binding.effectivePath;
            if (string.IsNullOrEmpty(path))
                return "";
            var control = InputRuntime.Resolve(path);
            string text = control != null ? control.displayName : path.Substring(path.LastIndexOf('/') + 1);
            bool hold = InputAction.ParseHold(binding.interactions) >= 0f || InputAction.ParseHold(action.interactions) >= 0f;
            if (hold && (options & InputBinding.DisplayStringOptions.DontIncludeInteractions) == 0)
                text = "Hold " + text;
            return text;
        }

        // Overrides every binding of the action that is in the group and has the path (each if given).
        public static void ApplyBindingOverride(this InputAction action, string newPath, string group = null, string path = null)
        {
            for (int i = 0; i < action.bindings.Count; i++)
            {
                var binding = action.bindings[i];
                if (group != null && !InGroup(binding, group))
                    continue;
                if (path != null && !string.Equals(binding.path, path, StringComparison.OrdinalIgnoreCase))
                    continue;
                action.SetOverridePath(i, newPath);
            }
        }

        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
        {
            action.SetOverridePath(bindingIndex, path);
        }

        // The index of the action's binding with the mask's id; -1 if none has it.
        public static int GetBindingIndex(this InputAction action, InputBinding bindingMask)
        {
            // Only the id is compared here. The Input System instead matches on every field that
            // is set in the mask, such as path, groups or name.
            for (int i = 0; i < action.bindings.Count; i++)
            {
                if (action.bindings[i].id == bindingMask.id)
                    return i;
            }
            return -1;
        }

        public static void RemoveBindingOverride(this InputAction action, int bindingIndex)
        {
            action.SetOverridePath(bindingIndex, null);
        }

        public static void RemoveAllBindingOverrides(this IInputActionCollection2 actions)
        {
            foreach (var action in actions)
            {
                for (int i = 0; i < action.bindings.Count; i++)
                    action.SetOverridePath(i, null);
            }
        }

        // {"bindings":[{"action":"Player/Interaction","index":0,"path":"<Keyboard>/f"}, ...]}
        public static string SaveBindingOverridesAsJson(this IInputActionCollection2 actions)
        {
            // Entries name a binding by its index here. The Input System's entries carry the
            // binding's id along with its interaction and processor overrides.
            var file = new OverrideFile();
            foreach (var action in actions)
            {
                for (int i = 0; i < action.bindings.Count; i++)
                {
                    string overridePath = action.bindings[i].overridePath;
                    if (overridePath != null)
                        file.bindings.Add(new OverrideEntry { action = action.ToString(), index = i, path = overridePath });
                }
            }
            return JsonSerializer.Serialize(file, JsonOptions);
        }

        // Entries whose action or binding is not found are skipped.
        public static void LoadBindingOverridesFromJson(this IInputActionCollection2 actions, string json, bool removeExisting = true)
        {
            if (removeExisting)
                actions.RemoveAllBindingOverrides();
            if (string.IsNullOrEmpty(json))
                return;
            var file = JsonSerializer.Deserialize<OverrideFile>(json);
            if (file?.bindings == null)
                return;
            foreach (var entry in file.bindings)
            {
                var action = entry.action == null ? null : actions.FindAction(entry.action);
                if (action != null && entry.index >= 0 && entry.index < action.bindings.Count)
                    action.SetOverridePath(entry.index, entry.path ?? "");
            }
        }

        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            if (bindingIndex >= action.bindings.Count)
                throw new ArgumentOutOfRangeException(nameof(bindingIndex));
            return new RebindingOperation(action, bindingIndex);
        }

        private static bool InGroup(InputBinding binding, string group)
        {
            foreach (var item in (binding.groups ?? "").Split(';'))
            {
                if (string.Equals(item.Trim(), group, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        private class OverrideFile
        {
            public List<OverrideEntry> bindings { get; set; } = new List<OverrideEntry>();
        }

        private class OverrideEntry
        {
            public string action { get; set; }
            public int index { get; set; }
            public string path { get; set; }
        }

        // Once started, waits for the next press of a key or mouse button: the canceling control
        // cancels; any other becomes the binding's override path, and after the wait given to
        // OnMatchWaitForAnother (frames of unscaled time) the operation completes.
        public sealed class RebindingOperation : IDisposable
        {
            private int bindingIndex;
            private string cancelingPath;
            private string bindingGroup;
            private float waitSeconds;
            private Action<RebindingOperation> onCancel;
            private Action<RebindingOperation> onComplete;
            private ButtonControl candidate;
            private int framesSinceMatch;

            internal RebindingOperation(InputAction action, int bindingIndex)
            {
                this.action = action;
                this.bindingIndex = bindingIndex;
            }

            public InputAction action { get; }
            public InputControl selectedControl { get; private set; }
            public bool started { get; private set; }
            public bool completed { get; private set; }
            public bool canceled { get; private set; }

            public RebindingOperation WithCancelingThrough(string binding)
            {
                cancelingPath = binding;
                return this;
            }

            public RebindingOperation WithBindingGroup(string group)
            {
                bindingGroup = group;
                return this;
            }

            public RebindingOperation OnMatchWaitForAnother(float seconds)
            {
                waitSeconds = seconds;
                return this;
            }

            public RebindingOperation OnCancel(Action<RebindingOperation> callback)
            {
                onCancel = callback;
                return this;
            }

            public RebindingOperation OnComplete(Action<RebindingOperation> callback)
            {
                onComplete = callback;
                return this;
            }

            public RebindingOperation Start()
            {
                if (action.enabled)
                    throw new InvalidOperationException("Cannot rebind action '" + action + "' while it is enabled.");
                started = true;
                completed = false;
                canceled = false;
                candidate = null;
                selectedControl = null;
                InputRuntime.AddOperation(this);
                return this;
            }

            public void Cancel()
            {
                if (!started)
                    return;
                Finish();
                canceled = true;
                InputRuntime.Invoke(onCancel, this);
            }

            public void Dispose()
            {
                InputRuntime.RemoveOperation(this);
                started = false;
                onCancel = null;
                onComplete = null;
            }

            // Once a frame while started, after the actions.
            internal void Step()
            {
                var pressed = FirstPressed();
                if (pressed != null)
                {
                    if (pressed == InputRuntime.Resolve(cancelingPath))
                    {
                        Cancel();
                        return;
                    }
                    candidate = pressed;
                    framesSinceMatch = 0;
                }
                else if (candidate != null)
                {
                    framesSinceMatch++;
                }

                if (candidate != null && framesSinceMatch * Host.FrameTime >= waitSeconds - 0.0001f)
                    Complete();
            }

            private void Complete()
            {
                int index = bindingIndex >= 0 ? bindingIndex : DefaultBindingIndex();
                action.SetOverridePath(index, candidate.bindingPath);
                selectedControl = candidate;
                Finish();
                completed = true;
                InputRuntime.Invoke(onComplete, this);
            }

            private void Finish()
            {
                started = false;
                candidate = null;
                InputRuntime.RemoveOperation(this);
            }

            private int DefaultBindingIndex()
            {
                for (int i = 0; i < action.bindings.Count; i++)
                {
                    if (bindingGroup == null || InGroup(action.bindings[i], bindingGroup))
                        return i;
                }
                return 0;
            }

            private static ButtonControl FirstPressed()
            {
                // Only keyboard keys and mouse buttons are candidates in this stub. The Input
                // System listens to controls on any device, axes included.
                foreach (var key in Keyboard.current.allKeys)
                {
                    if (key.wasPressedThisFrame)
                        return key;
                }
                foreach (var button in Mouse.current.buttons)
                {
                    if (button.wasPressedThisFrame)
                        return button;
                }
                return null;
            }
        }
    }
}
