/*
 * Shows or hides a gauge Image and sets its fillAmount, which Unity uses in the 0 to 1 range.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseGageUI : MonoBehaviour
{
    [SerializeField] private Image gage;

    public void OnOffUI(bool _setActive)
    {
        gage.gameObject.SetActive(_setActive);
    }

    public void GageUI(float _fillAmount)
    {
        gage.fillAmount = _fillAmount;
    }
}
