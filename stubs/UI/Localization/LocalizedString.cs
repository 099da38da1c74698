// Stand-in for UnityEngine.Localization.LocalizedString (Localization package): a table and entry to look up, with local variables for "{name}".
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    [Serializable]
    public class LocalizedString
    {
        private static readonly Regex Placeholder = new Regex(@"\{([^{}]+)\}");

        [SerializeField] private TableReference m_TableReference;
        [SerializeField] private TableEntryReference m_TableEntryReference;
        private Dictionary<string, IVariable> variables;
        [NonSerialized] private Action changed;
        [NonSerialized] private bool watching;

        // Raised when the table, the entry or a variable changes (LocalizeStringEvent listens);
        // the variables are watched from the first listener on, so a copy watches for itself.
        internal event Action Changed
        {
            add
            {
                changed += value;
                if (watching)
                    return;
                watching = true;
                foreach (IVariable variable in Variables.Values)
                    Watch(variable, true);
            }
            remove
            {
                changed -= value;
            }
        }

        public TableReference TableReference
        {
            get { return m_TableReference; }
            set { m_TableReference = value; changed?.Invoke(); }
        }

        public TableEntryReference TableEntryReference
        {
            get { return m_TableEntryReference; }
            set { m_TableEntryReference = value; changed?.Invoke(); }
        }

        private Dictionary<string, IVariable> Variables
        {
            get { return variables ?? (variables = new Dictionary<string, IVariable>()); }
        }

        // A local variable; a VariablesGroupAsset added here lends "{name}" all of its entries.
        public void Add(string name, IVariable variable)
        {
            Remove(name);
            Variables[name] = variable;
            if (watching)
                Watch(variable, true);
            changed?.Invoke();
        }

        public bool Remove(string name)
        {
            IVariable old;
            if (!Variables.TryGetValue(name, out old))
                return false;
            Variables.Remove(name);
            if (watching)
                Watch(old, false);
            changed?.Invoke();
            return true;
        }

        // The entry's text in the selected locale, with each "{name}" filled from the variables.
        public string GetLocalizedString()
        {
            string text = LocalizationSettings.StringDatabase.GetLocalizedString(m_TableReference, m_TableEntryReference);
            // Every "{name}" is filled whatever the entry, and one with no variable stays as
            // written; the package formats only entries marked Smart and raises a formatting error
            // for a placeholder it cannot fill.
            return Placeholder.Replace(text, Fill);
        }

        private string Fill(Match match)
        {
            string name = match.Groups[1].Value;
            IVariable found;
            if (Variables.TryGetValue(name, out found))
                return found.ToString();
            // A group's entries answer to a bare "{name}" here; the package reaches them through
            // the group's own name, as "{group.name}".
            foreach (IVariable variable in Variables.Values)
            {
                VariablesGroupAsset group = variable as VariablesGroupAsset;
                if (group != null && group.TryGetValue(name, out found))
                    return found.ToString();
            }
            return match.Value;
        }

        private void Watch(IVariable variable, bool on)
        {
            IVariableValueChanged changing = variable as IVariableValueChanged;
            if (changing == null)
                return;
            if (on)
                changing.ValueChanged += OnVariableChanged;
            else
                changing.ValueChanged -= OnVariableChanged;
        }

        private void OnVariableChanged(IVariable variable)
        {
            changed?.Invoke();
        }

        public override string ToString()
        {
            return m_TableReference + "/" + m_TableEntryReference;
        }
    }
}
