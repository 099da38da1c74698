// Stand-in for TMPro.TMP_Dropdown (TextMeshPro package): a list of options and the chosen index, kept within
// the options; a change raises onValueChanged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public OptionData()
            {
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }

            public Sprite image
            {
                get { return m_Image; }
                set { m_Image = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        // The label that shows the chosen option's text (the start may leave it unset).
        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public TMP_Text captionText
        {
            get { return m_CaptionText; }
            set { m_CaptionText = value; RefreshShownValue(); }
        }

        public List<OptionData> options
        {
            get { return m_Options ?? (m_Options = new List<OptionData>()); }
            set { m_Options = value; RefreshShownValue(); }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                // As the engine's: kept within the options (none: nothing changes).
                if (m_Value == value || options.Count == 0)
                    return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged ?? (m_OnValueChanged = new DropdownEvent()); }
            set { m_OnValueChanged = value; }
        }

        // Shows the chosen option's text on the caption, or empty text when the index has no option.
        public void RefreshShownValue()
        {
            if (m_CaptionText == null)
                return;
            bool inRange = m_Value >= 0 && m_Value < options.Count;
            m_CaptionText.text = inRange ? options[m_Value].text : "";
        }
    }
}
