// Stand-in for UnityEngine.Localization.SmartFormat.PersistentVariables (Localization package): named values that fill "{name}" in localized text.
using System;
using System.Collections.Generic;

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    /// <summary>
    /// Empty here, while the package's IVariable declares GetSourceValue, through which Smart
    /// Format reads the value; this stub reads a variable through ToString.
    /// </summary>
    public interface IVariable
    {
    }

    // A variable that says when its value changes, so the texts that use it can refresh.
    public interface IVariableValueChanged
    {
        event Action<IVariable> ValueChanged;
    }

    [Serializable]
    public class Variable<T> : IVariable, IVariableValueChanged
    {
        [SerializeField] private T m_Value;

        public event Action<IVariable> ValueChanged;

        public T Value
        {
            get { return m_Value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(m_Value, value))
                    return;
                m_Value = value;
                ValueChanged?.Invoke(this);
            }
        }

        public override string ToString()
        {
            return m_Value == null ? "" : m_Value.ToString();
        }
    }

    [Serializable]
    public class StringVariable : Variable<string>
    {
    }

    // A named set of variables; a change to the set or to one of its variables is passed on.
    public class VariablesGroupAsset : ScriptableObject, IVariable, IVariableValueChanged
    {
        private Dictionary<string, IVariable> variables;

        public event Action<IVariable> ValueChanged;

        private Dictionary<string, IVariable> Variables
        {
            get { return variables ?? (variables = new Dictionary<string, IVariable>()); }
        }

        public IVariable this[string key]
        {
            get { return Variables[key]; }
            set
            {
                IVariable old;
                if (Variables.TryGetValue(key, out old))
                    Unwatch(old);
                Variables[key] = value;
                Watch(value);
                Raise(this);
            }
        }

        public bool ContainsKey(string key)
        {
            return Variables.ContainsKey(key);
        }

        public bool TryGetValue(string key, out IVariable value)
        {
            return Variables.TryGetValue(key, out value);
        }

        public bool Remove(string key)
        {
            IVariable old;
            if (!Variables.TryGetValue(key, out old))
                return false;
            Variables.Remove(key);
            Unwatch(old);
            Raise(this);
            return true;
        }

        private void Watch(IVariable variable)
        {
            IVariableValueChanged changing = variable as IVariableValueChanged;
            if (changing != null)
                changing.ValueChanged += Raise;
        }

        private void Unwatch(IVariable variable)
        {
            IVariableValueChanged changing = variable as IVariableValueChanged;
            if (changing != null)
                changing.ValueChanged -= Raise;
        }

        private void Raise(IVariable variable)
        {
            ValueChanged?.Invoke(this);
        }
    }
}
