// Stand-in for the Input System package's update loop: a plain working replacement. It latches the
// devices at the start of each frame, then steps the enabled actions and the running rebinding operations.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    internal static class InputRuntime
    {
        private static readonly List<InputAction> enabledActions = new List<InputAction>();
        private static readonly List<InputActionRebindingExtensions.RebindingOperation> operations =
            new List<InputActionRebindingExtensions.RebindingOperation>();

        static InputRuntime()
        {
            Host.EarlyFrame += OnEarlyFrame;
            Host.Resetting += OnResetting;
        }

        // Touching this runs the static constructor, which hooks the host once.
        public static void Ensure()
        {
        }

        public static void AddAction(InputAction action)
        {
            if (!enabledActions.Contains(action))
                enabledActions.Add(action);
        }

        public static void RemoveAction(InputAction action)
        {
            enabledActions.Remove(action);
        }

        public static void AddOperation(InputActionRebindingExtensions.RebindingOperation operation)
        {
            if (!operations.Contains(operation))
                operations.Add(operation);
        }

        public static void RemoveOperation(InputActionRebindingExtensions.RebindingOperation operation)
        {
            operations.Remove(operation);
        }

        // Finds the control a binding path names: "<Keyboard>/a", "<Mouse>/leftButton", "/Keyboard/space".
        // The control part may be the control name, the key name or the display name, in any case.
        public static InputControl Resolve(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;

            string text = path.Trim();
            if (text.StartsWith("/"))
                text = text.Substring(1);
            int slash = text.IndexOf('/');
            if (slash < 0)
                return null;

            string device = text.Substring(0, slash).Trim('<', '>').ToLowerInvariant();
            string control = text.Substring(slash + 1);
            switch (device)
            {
                case "keyboard":
                    return Keyboard.current.FindKey(control);
                case "mouse":
                case "pointer":
                    return Mouse.current.FindControl(control);
                default:
                    return null;
            }
        }

        public static string Normalize(string name)
        {
            return name == null ? "" : name.Replace(" ", "").ToLowerInvariant();
        }

        // Calls each handler; as in the engine, a handler that throws is logged and the rest still run
        // (unless Host.RethrowErrors asks for the exception).
        public static void Invoke<T>(Action<T> handlers, T arg)
        {
            if (handlers == null)
                return;
            foreach (Action<T> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(arg);
                }
                catch (Exception e) when (!Host.RethrowErrors)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message);
                }
            }
        }

        private static void OnEarlyFrame()
        {
            Keyboard.current.Latch();
            Mouse.current.Latch();

            // Snapshots: callbacks may enable, disable or start things; those take part from the next frame.
            foreach (var action in enabledActions.ToArray())
            {
                if (action.enabled)
                    action.Step();
            }
            foreach (var operation in operations.ToArray())
                operation.Step();
        }

        private static void OnResetting()
        {
            Keyboard.current.Clear();
            Mouse.current.Clear();
            foreach (var action in enabledActions)
                action.ClearState();
            enabledActions.Clear();
            operations.Clear();
        }
    }
}
