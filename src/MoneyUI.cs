using UnityEngine;
using DG.Tweening;
using TMPro;

/// <summary>
/// HUD counter of the player's money. Player.Gold sends each new amount here; boss scenes and the
/// boss health bar hide it and show it again.
/// </summary>
public class MoneyUI : MonoBehaviour
{
    [SerializeField]
    private RectTransform moneyPanel;
    [SerializeField]
    private TextMeshProUGUI moneyText;

    #region OnOff
    /// <summary>
    /// With _anim false the panel shows or hides at once; otherwise it slides 100 units up out of
    /// view (or back down) over 0.25 seconds, the way the boss health bar comes in.
    /// </summary>
    public void OnOffUI(bool _setActive, bool _anim)
    {
        // A slide still running would otherwise finish after this call and undo it.
        moneyPanel.DOKill();

        if (_setActive)
        {
            moneyPanel.gameObject.SetActive(true);
            if (!_anim) moneyPanel.anchoredPosition = Vector2.zero;
            else moneyPanel.DOAnchorPosY(0, 0.25f).SetEase(Ease.OutBack);
        }
        else
        {
            if (!_anim)
            {
                moneyPanel.anchoredPosition = new Vector2(0, 100);
                moneyPanel.gameObject.SetActive(false);
            }
            else
            {
                moneyPanel.DOAnchorPosY(100, 0.25f).SetEase(Ease.InBack).
                    OnComplete(() => moneyPanel.gameObject.SetActive(false));
            }
        }
    }
    #endregion

    /// <summary>
    /// Shows the amount of money the player now holds.
    /// </summary>
    public void InputMoney(int _money)
    {
        moneyText.text = _money.ToString();
    }
}
