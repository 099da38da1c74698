using System;
using UnityEngine;

/// <summary>
/// Shield stats as additive totals; effects revert themselves with the negated value.
/// </summary>
public class ShieldAbility
{
    // 액션
    public Action startShield;
    public Action endShield;
    public Action<float> remainingAmount;
    public Action<float> damageShield;

    #region 필드
    public int shieldActivation = 1;

    [Header("PlayerHP Buff")]
    public float buffIncrement;

    [Header("KnockBackResistance")]
    public float knockBackIncrement;

    [Header("ShieldHealth")]
    public float shieldRatio;

    [Header("Distance")]
    public float shieldDistance;

    [Header("ShieldTime")]
    public float shieldHoldTime;
    public float shieldCoolTime;

    [Header("ShieldCount")]
    public int maxShieldCount;

    [Header("Scale")]
    public float shieldScale;
    #endregion

    #region 메서드

    /// <summary>
    /// 능력 활성화 설정
    /// </summary>
    /// <param name="isActivate"></param>
    public void SetShieldActivation(bool isActivate)
    {
        shieldActivation += isActivate ? 1 : -1;

        // The lock state follows the counter: it is unlocked only above zero, so every disable
        // needs a matching enable.
        if (shieldActivation > 0) EquipmentManager.Instance.ShieldDevice.cooldownUI.Unlock();
        else EquipmentManager.Instance.ShieldDevice.cooldownUI.Lock();
    }

    /// <summary>
    /// 증가 폭 증가
    /// </summary>
    /// <param name="value"></param>
    public void SetBuffIncrement(float value) => buffIncrement += value;

    /// <summary>
    /// 넉백 저항 증가
    /// </summary>
    /// <param name="value"></param>
    public void SetKnockBackIncrement(float value) => knockBackIncrement += value;

    /// <summary>
    /// 방어도 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetShieldRatio(float value) => shieldRatio += value;

    /// <summary>
    /// 방어막 거리 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetShieldDistance(float value) => shieldDistance += value;

    /// <summary>
    /// 방어막 지속 시간 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetShieldHoldTime(float value) => shieldHoldTime += value;

    /// <summary>
    /// 방어막 개방 시간 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetCooldownTime(float value) => shieldCoolTime += value;

    /// <summary>
    /// 방어막 사용 가능까지 남은 시간 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetCooldownTimer(float value, bool isRatio)
    {
        // Shifts the shield device's remaining time; isRatio scales the shift by the device's
        // CooldownTime.
        Shield device = EquipmentManager.Instance.ShieldDevice;

        // ratio가 true면 value를 1보다 클때 더 멀게, 1보다 작으면 더 가깝게.
        if (isRatio) device.cooldownTimer += device.CooldownTime * value;
        else device.cooldownTimer += value;
    }

    /// <summary>
    /// 방어막 최대 생성 개수 변경
    /// </summary>
    /// <param name="count"></param>
    public void SetMaxShieldCount(int count) => maxShieldCount += count;

    /// <summary>
    /// 방어막 크기 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetShieldScale(float value) => shieldScale += value;

    #endregion
}
