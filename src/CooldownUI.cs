using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A skill icon with a cooldown fill, a ratio fill on two inner images, and a lock overlay.
/// </summary>
public class CooldownUI : MonoBehaviour
{
    [SerializeField]
    private GameObject ui;
    [SerializeField]
    private GameObject insideImageGO;

    [SerializeField]
    private Image insideImage;
    [SerializeField]
    private Image insideChildImage;

    [SerializeField]
    private Image cooldownImage;

    [SerializeField]
    private GameObject lockImage;

    [SerializeField]
    private Color[] alphas;

    /// <summary>
    /// The icon starts hidden and unlocked until Available is called.
    /// </summary>
    private void Awake()
    {
        lockImage.SetActive(false);
        
        Unavailable();
    }

    /// <summary>
    /// 해당 UI를 쿨타임을 감소시키며 활성화 시키는 함수
    /// </summary>
    public void Activate(float _ratio)
    {
        cooldownImage.fillAmount = 0f; //계스쿨은 값이 커지지만 쿨다운은 값이 작아지기 때문
        // Both inner images tween to the same ratio over 0.5 seconds so they stay matched.
        insideImage.DOFillAmount(_ratio, 0.5f).SetEase(Ease.OutCubic);
        insideChildImage.DOFillAmount(_ratio, 0.5f).SetEase(Ease.OutCubic);
    }

    /// <summary>
    /// 해당 UI를 쿨타임을 증가시키며 비활성화 시키는 함수
    /// </summary>
    public void Deactivate(float _ratio)
    {
        cooldownImage.fillAmount = 1f; //계스쿨은 값이 커지지만 쿨다운은 값이 작아지기 때문
        insideImage.DOFillAmount(_ratio, 0.5f).SetEase(Ease.OutCubic);
        insideChildImage.DOFillAmount(_ratio, 0.5f).SetEase(Ease.OutCubic);
    }

    /// <summary>
    /// 쿨타임에 따라서 이미지를 설정
    /// </summary>
    /// <param name="_currentCooldown">현재 쿨타임</param>
    /// <param name="_maxCoolDown">최대 쿨타임</param>
    public void CooldownImageSetting(float _currentCooldown, float _maxCoolDown)
    {
        // Fill grows as the cooldown runs out. For example, 3 of 10 seconds remaining gives 0.7. A
        // max of 0 gives a NaN or infinite fill.
        cooldownImage.fillAmount = 1f - _currentCooldown / _maxCoolDown;
    }

    public void Lock()
    {
        lockImage.SetActive(true);
        cooldownImage.gameObject.SetActive(false);
        insideImageGO.SetActive(false);
    }
    public void Unlock()
    {
        lockImage.SetActive(false);
        cooldownImage.gameObject.SetActive(true);
        insideImageGO.SetActive(true);
    }

    /// <summary>
    /// CooldownUI 게임오브젝트 활성화
    /// </summary>
    public void Available()
    {
        ui.SetActive(true);
    }

    /// <summary>
    /// CooldownUI 게임오브젝트 비활성화
    /// </summary>
    public void Unavailable()
    {
        ui.SetActive(false);
    }
}
