/*
 * Button handler that writes both dropdowns' selected indices into a label, or an error when the
 * placeholder dropdown has no selection.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text = null;

    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder = null;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder = null;

    public void OnButtonClick()
    {
        // A value of -1 means no option is selected.
        bool valid = dropdownWithPlaceholder.value > -1;

        text.text = valid ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value :
                            "Error: Please make a selection";
    }
}
