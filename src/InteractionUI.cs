/*
 * Places two indicators above the player: a progress fill when an attempt can proceed, and a
 * popping mark when it cannot. The mark hides itself when its scale tween ends. The progress image
 * stays until StopUIAnim is called.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class InteractionUI : MonoBehaviour
{
    #region 변수
    [Header("Cashing")]
    [SerializeField]
    private GameObject progressRateImage;
    [SerializeField]
    private GameObject impossibilityImage;

    [Header("Setting")]
    public float height;
    #endregion

    #region UI 설정
    public void PositionSetting(Collider2D _player)
    {
        Vector2 screenUIPosition = Vector2.zero;

        // The point sits height world units above the top of the player's collider. Both images
        // move to its screen position.
        screenUIPosition = new Vector2(_player.bounds.center.x, _player.bounds.center.y + _player.bounds.extents.y + height);

        progressRateImage.transform.position = Camera.main.WorldToScreenPoint(screenUIPosition);
        impossibilityImage.transform.position = Camera.main.WorldToScreenPoint(screenUIPosition);
    }
    #endregion

    #region UI 애니메이션

    /// <summary>
    /// 0~1 사이의 값을 _fillAmount에 넣어 시행 조절도 UI 또는 불가능 여부 UI를 출력시킬 수 있습니다.
    /// </summary>
    public void PlayUIAnim(float _fillAmount, bool _possibility)
    {
        if (_possibility)
        {
            progressRateImage.SetActive(true);
            progressRateImage.GetComponent<Image>().fillAmount = _fillAmount;
        }
        else if(_possibility == false)
        {
            impossibilityImage.SetActive(true);
            // Scale resets to zero, so each call pops the mark up from nothing over 0.3 seconds.
            impossibilityImage.GetComponent<RectTransform>().localScale = Vector2.zero;
            impossibilityImage.GetComponent<RectTransform>().DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                StopUIAnim_ImpossibilityUI();
            });
        }
    }

    /// <summary>
    /// 시도 조절바 UI 애니메이션을 중지시킵니다.
    /// </summary>
    public void StopUIAnim()
    {
        progressRateImage.GetComponent<Image>().DOKill();
        progressRateImage.SetActive(false);
    }

    public void StopUIAnim_ImpossibilityUI()
    {
        // DOKill without completing does not fire the pending OnComplete, so this method is not
        // called again through it.
        impossibilityImage.GetComponent<RectTransform>().DOKill();
        impossibilityImage.SetActive(false);
    }
    #endregion
}
