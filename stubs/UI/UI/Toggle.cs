// Stand-in for UnityEngine.UI.Toggle (Unity UI): an on/off value; a change raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                // Without a ToggleGroup, turning this on never turns other toggles off, unlike in
                // the package.
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged ?? (m_OnValueChanged = new ToggleEvent()); }
            set { m_OnValueChanged = value; }
        }
    }
}
