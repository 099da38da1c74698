/*
 * Shows damage statistics on a canvas that OnOff toggles, with four text fields that each print a
 * float through its default ToString formatting. Clear resets all four through the same setters.
 */
using UnityEngine;
using TMPro;

public class DpsUi : MonoBehaviour
{
    [SerializeField]
    private GameObject canvas;

    [SerializeField]
    TextMeshProUGUI totalDamage;

    [SerializeField]
    TextMeshProUGUI totalTime;

    [SerializeField]
    TextMeshProUGUI totalCount;

    [SerializeField]
    TextMeshProUGUI dps;

    public void OnOff(bool _setActive)
    {
        canvas.SetActive(_setActive);
    }

    /// <summary>
    /// Each field then reads "0", the same text a zero from a live update would produce.
    /// </summary>
    public void Clear()
    {
        TotalDamageInput(0);
        TotalTimeInput(0);
        TotalCountInput(0);
        DpsInput(0);
    }


    public void TotalDamageInput(float _num)
    {
        totalDamage.text = _num.ToString();
    }

    public void TotalTimeInput(float _num)
    {
        totalTime.text = _num.ToString();
    }


    public void TotalCountInput(float _num)
    {
        totalCount.text = _num.ToString();
    }

    public void DpsInput(float _num)
    {
        dps.text = _num.ToString();
    }
}
