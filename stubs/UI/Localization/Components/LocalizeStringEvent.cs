// Stand-in for UnityEngine.Localization.Components.LocalizeStringEvent (Localization package): puts its string's text on the TMP_Text of its object.
using System;
using TMPro;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization.Components
{
    public class LocalizeStringEvent : MonoBehaviour
    {
        [SerializeField] private LocalizedString m_StringReference = new LocalizedString();
        [NonSerialized] private bool listening;

        public LocalizedString StringReference
        {
            get
            {
                if (m_StringReference == null)
                    m_StringReference = new LocalizedString();
                return m_StringReference;
            }
            set
            {
                if (listening && m_StringReference != null)
                    m_StringReference.Changed -= RefreshString;
                m_StringReference = value;
                if (listening && m_StringReference != null)
                {
                    m_StringReference.Changed += RefreshString;
                    RefreshString();
                }
            }
        }

        // Sets the text of the TMP_Text on this object to the string in the selected locale.
        public void RefreshString()
        {
            if (this == null || m_StringReference == null)
                return;
            // The text goes straight onto the object's TMP_Text here; the package instead hands
            // the string to its OnUpdateString event, and the listeners on that event apply it.
            TMP_Text target = GetComponent<TMP_Text>();
            if (target != null)
                target.text = m_StringReference.GetLocalizedString();
        }

        private void OnEnable()
        {
            Listen(true);
            RefreshString();
        }

        private void OnDisable()
        {
            Listen(false);
        }

        private void OnDestroy()
        {
            Listen(false);
        }

        private void Listen(bool on)
        {
            if (listening == on)
                return;
            listening = on;
            LocalizedString reference = StringReference;
            if (on)
            {
                LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
                reference.Changed += RefreshString;
            }
            else
            {
                LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
                reference.Changed -= RefreshString;
            }
        }

        private void OnLocaleChanged(Locale locale)
        {
            RefreshString();
        }
    }
}
