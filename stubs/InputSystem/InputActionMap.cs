// Stand-in for UnityEngine.InputSystem.InputActionMap (Input System package): a named set of actions,
// enabled and disabled together; a plain working replacement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.InputSystem
{
    public class InputActionMap : IInputActionCollection2
    {
        private readonly List<InputAction> actionList = new List<InputAction>();

        public InputActionMap(string name = null)
        {
            this.name = name ?? "";
        }

        public string name { get; }
        public ReadOnlyCollection<InputAction> actions => actionList.AsReadOnly();

        // True while any of its actions is enabled.
        public bool enabled => actionList.Exists(a => a.enabled);

        public ReadOnlyCollection<InputBinding> bindings
        {
            get
            {
                var list = new List<InputBinding>();
                foreach (var action in actionList)
                    list.AddRange(action.bindings);
                return list.AsReadOnly();
            }
        }

        IEnumerable<InputBinding> IInputActionCollection2.bindings => bindings;

        /// <summary>
        /// Unlike the Input System's AddAction, this stub does not reject an empty name and does
        /// not refuse while the map is enabled. It throws only on a duplicate name.
        /// </summary>
        public InputAction AddAction(string name, string binding = null, string interactions = null)
        {
            if (FindAction(name) != null)
                throw new InvalidOperationException("Map '" + this.name + "' already has an action '" + name + "'.");
            var action = new InputAction(name, binding, interactions);
            action.actionMap = this;
            actionList.Add(action);
            return action;
        }

        // By action name or "Map/Action", ignoring case.
        public InputAction FindAction(string nameOrId, bool throwIfNotFound = false)
        {
            // Unlike the Input System, which also matches an action's id written as a GUID string,
            // this stub matches names only.
            string actionName = nameOrId ?? "";
            int slash = actionName.IndexOf('/');
            if (slash >= 0)
            {
                if (string.Equals(actionName.Substring(0, slash), name, StringComparison.OrdinalIgnoreCase))
                    actionName = actionName.Substring(slash + 1);
                else
                    actionName = null;
            }
            if (actionName != null)
            {
                foreach (var action in actionList)
                {
                    if (string.Equals(action.name, actionName, StringComparison.OrdinalIgnoreCase))
                        return action;
                }
            }
            if (throwIfNotFound)
                throw new ArgumentException("No action '" + nameOrId + "' in map '" + name + "'.", nameof(nameOrId));
            return null;
        }

        public void Enable()
        {
            foreach (var action in actionList)
                action.Enable();
        }

        public void Disable()
        {
            foreach (var action in actionList)
                action.Disable();
        }

        public IEnumerator<InputAction> GetEnumerator()
        {
            return actionList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return name;
        }
    }
}
