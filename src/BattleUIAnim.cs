/*
 * Slides a line-up panel between a shown anchored Y of 0 and a hidden Y of -150. It either tweens
 * over a quarter second with DOTween or sets the position at once.
 */
using UnityEngine;
using DG.Tweening;

public class BattleUIAnim : MonoBehaviour
{
    [SerializeField]
    private RectTransform lineUp;

    #region OnOff
    public void OnOffUI(bool _setActive, bool _anim)
    {
        if (_setActive)
        {
            if (!_anim) NoAnimTurnOn();
            else TurnOnUI();
        }
        else
        {
            if (!_anim) NoAnimTurnOff();
            else TurnOffUI();
        }
    }

    private void TurnOnUI()
    {
        // OutBack overshoots 0 slightly before settling there. The hide tween uses InBack, which
        // pulls back before dropping.
        lineUp.DOAnchorPosY(0, 0.25f).SetEase(Ease.OutBack);
    }

    private void TurnOffUI()
    {
        lineUp.DOAnchorPosY(-150, 0.25f).SetEase(Ease.InBack);
    }

    private void NoAnimTurnOff()
    {
        lineUp.anchoredPosition = new Vector2(0, -150);
    }

    private void NoAnimTurnOn()
    {
        lineUp.anchoredPosition = Vector2.zero;
    }
    #endregion
}
