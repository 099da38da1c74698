/*
 * Slides the boss health panel in or out and swaps it with the money UI through UIManager. It also
 * drives a split value on two health materials. HealthRefresh tweens the main material first and
 * starts the background material's tween toward the same value only when the first one finishes,
 * so the background trails behind.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class BossHealthUI : MonoBehaviour
{
    #region Variable

    [SerializeField]
    private RectTransform ui;

    [SerializeField]
    private RectTransform hpMainSize;
    [SerializeField]
    private float speed_hpBackgournd;
    [SerializeField]
    private float speed_hpMain;

    [Header("Shader")]
    [SerializeField]
    private Material hpBackgroundMat;
    [SerializeField]
    private Material hpMainMat;

    [Header("Sound")]
    [SerializeField]
    private AudioController hpStart;

    [Header("MoneyUI")]
    public bool deactiveMoneyUI;
    #endregion

    #region OnOffUI
    public void OnOffUI(bool _setActive)
    {
        if(_setActive)
        {
            hpStart.Play();

            // The panel starts 100 units up before it is activated, so the bounce drops it into
            // view from above.
            ui.anchoredPosition = new Vector3(0, 100, 0);
            ui.gameObject.SetActive(true);
            ui.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutBounce);

            // UI끄기
            UIManager.Instance.moneyUI.OnOffUI(false, true);
        }
        else
        {
            ui.anchoredPosition = Vector3.zero;
            ui.DOAnchorPosY(100, 0.5f).SetEase(Ease.InBack).
                OnComplete(() => {
                    ui.gameObject.SetActive(false);

                    // When deactiveMoneyUI is set, the money UI stays hidden after the panel
                    // leaves.
                    if (!deactiveMoneyUI)
                    {
                        UIManager.Instance.moneyUI.OnOffUI(true, false);
                    }
                });
        }
    }
    #endregion
    /// <summary>
    /// Hp량에 따라 UI수정
    /// </summary>
    /// <param name="_currentHealth">변할 Hp량</param>
    /// <param name="_maxHealth">최대 Hp량</param>
    public void HealthRefresh(float _currentHealth, float _maxHealth)
    {
        if (_maxHealth == 0) { hpMainMat.SetFloat("_SplitValue", 0); hpBackgroundMat.SetFloat("_SplitValue", 0); throw new System.Exception("MaxHealth를 0으로 설정하면 안됩니다."); }

        // The split is measured from the bar's center. With a width of 400 and 75 of 100 health,
        // 400*0.75 - 200 = 100. Full health gives +200 and zero health gives -200.
        float temp = hpMainSize.sizeDelta.x * (_currentHealth / _maxHealth);
        temp -= hpMainSize.sizeDelta.x * 0.5f;

        hpMainMat.DOFloat(temp, "_SplitValue", speed_hpMain).SetEase(Ease.OutExpo).
            OnComplete(() =>
            {
                hpBackgroundMat.DOFloat(temp, "_SplitValue", speed_hpBackgournd).SetEase(Ease.OutExpo);
            });
    }
}
