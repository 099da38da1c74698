/*
 * Draws health and shield as split values on two materials over bars of fixed width, and writes
 * both as text. Each refresh tweens its split over a quarter second. It sets a glow of 10 only if
 * the value changed since its last call, and clears the glow when the tween ends. Both refreshes
 * then rewrite the shared text.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class HealthBarUI : MonoBehaviour
{
    [Header("Cashing")]
    [SerializeField]
    private RectTransform hpBarSize;
    [SerializeField]
    private RectTransform shieldBarSize;
    [SerializeField]
    private Material hpMaterial;
    [SerializeField]
    private Material shieldMaterial;

    [SerializeField]
    private TextMeshProUGUI hpAndShieldTmp;

    private float before_CurrentHP;
    private float before_Shield;

    /// <summary>
    /// Hp량에 따라 UI수정
    /// </summary>
    /// <param name="_currentHP">변할 Hp량</param>
    /// <param name="_maxHP">최대 Hp량</param>
    /// <param name="_shield">쉴드량</param>
    public void HealthRefresh(float _currentHP, float _maxHP, float _shield)
    {
        float _value;
        // At or above max, health and shield share the bar. With 60 health and 60 shield on a
        // 200-wide bar, 200*60/120 = 100, so health fills half.
        if(_currentHP + _shield >= _maxHP) _value = hpBarSize.sizeDelta.x * (_currentHP / (_currentHP + _shield));
        else _value = hpBarSize.sizeDelta.x * (_currentHP / _maxHP);
        // Shifts the length to a center-based split, so a length of 100 on a 200-wide bar becomes
        // 0.
        _value -= hpBarSize.sizeDelta.x * 0.5f;

        if (before_CurrentHP != _currentHP)
        {
            hpMaterial.SetFloat("_GlowSize", 10);
        }

        hpMaterial.DOFloat(_value, "_SplitValue", 0.25f).
            OnComplete(() =>
            {
                hpMaterial.SetFloat("_GlowSize", 0);
            });

        // 이전 Hp량 저장
        before_CurrentHP = _currentHP;

        TextRefresh(_currentHP, _maxHP, _shield);
    }

    /// <summary>
    /// 쉴드량에 따라 UI수정
    /// </summary>
    /// <param name="_currentHP">현재 Hp량</param>
    /// <param name="_maxHP">최대 Hp량</param>
    /// <param name="_shield">변할 쉴드량</param>
    public void ShieldRefresh(float _currentHP, float _maxHP, float _shield)
    {
        // Below max, the shield's end sits at (health + shield) / max. With 40 health, 20 shield,
        // max 100 and width 200, that is 80 + 40 = 120, which becomes 20 after centering.
        float _value;
        // 체력바가 MAX보다 높을 때, 쉴드바를 쉴드 MAX로 만들기
        if (_currentHP + _shield >= _maxHP)
            _value = shieldBarSize.sizeDelta.x;
        // 통상 설정
        else
            _value = shieldBarSize.sizeDelta.x * (_currentHP / _maxHP) + shieldBarSize.sizeDelta.x * (_shield / _maxHP);
        _value -= shieldBarSize.sizeDelta.x * 0.5f;

        if(before_Shield != _shield)
        {
            shieldMaterial.SetFloat("_GlowSize", 10);
        }

        shieldMaterial.DOFloat(_value, "_SplitValue", 0.25f).
            OnComplete(() =>
            {
                shieldMaterial.SetFloat("_GlowSize", 0);
            });

        // 이전 쉴드량 저장
        before_Shield = _shield;

        TextRefresh(_currentHP, _maxHP, _shield);
    }

    private void TextRefresh(float _currentHP, float _maxHP, float _shield)
    {
        // Values are truncated to int. With a shield the text reads like "80 / 100 (+20 )".
        if (_shield <= 0) hpAndShieldTmp.text = ((int)_currentHP).ToString() + " / " + ((int)_maxHP).ToString();
        else hpAndShieldTmp.text = ((int)_currentHP).ToString() + " / " + ((int)_maxHP).ToString() + " (+" + ((int)_shield).ToString() + " )";
    }
}
