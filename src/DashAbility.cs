using System;
using UnityEngine;

/// <summary>
/// Dash stats as additive totals; effects revert themselves with the negated value.
/// </summary>
public class DashAbility
{
    public Action startDash;
    public Action endDash;

    #region 필드
    public int dashActivation = 1;

    [Header("DashPower")]
    public float dashPower;
    public float base_DashPower;

    [Header("DashCount")]
    public int maxDashCount;

    [Header("DashTime")]
    public float cooldownTime = 0;

    [Header("RangeAttack")]
    public float rangeDamage;
    public float rangeRadius = 0;
    public float base_RangeDamage;
    public float base_RangeRadius;
    #endregion

    #region 메서드

    /// <summary>
    /// 능력 활성화 설정
    /// </summary>
    /// <param name="isActivate"></param>
    public void SetDashActivation(bool isActivate)
    {
        dashActivation += isActivate ? 1 : -1;

        // The cooldown UI is unlocked only while the counter is above zero. With the counter at 1,
        // one disable locks it, and it stays locked until a matching enable.
        if (dashActivation > 0) EquipmentManager.Instance.DashDevice.coolDownUI.Unlock();
        else EquipmentManager.Instance.DashDevice.coolDownUI.Lock();
    }

    /// <summary>
    /// 대시력 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetDashPower(float value, bool isBase)
    {
        if (isBase) base_DashPower += value;
        else dashPower += value;
    }

    /// <summary>
    /// 대시 가능 횟수 변경
    /// </summary>
    /// <param name="count"></param>
    public void SetMaxDashCount(int count) => maxDashCount += count;

    /// <summary>
    /// 대시 개방 시간 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetCooldownTime(float value) => cooldownTime += value;

    /// <summary>
    /// 재사용까지 남은 시간 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetCooldownTimer(float value, bool isRatio)
    {
        // Adjusts the dash device's remaining time. With isRatio, value is a fraction of the
        // device's CooldownTime.
        Dash device = EquipmentManager.Instance.DashDevice;

        // ratio가 true면 value를 1보다 클때 더 멀게, 1보다 작으면 더 가깝게.
        if (isRatio) device.cooldownTimer += device.CooldownTime * value;
        else device.cooldownTimer += value;
    }

    /// <summary>
    /// 대미지 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetRangeDamage(float value, bool isBase)
    {
        if (isBase) base_RangeDamage += value;
        else rangeDamage += value;
    }

    /// <summary>
    /// 광역 공격 범위 설정
    /// </summary>
    /// <param name="value"></param>
    public void SetRangeRadius(float value, bool isBase)
    {
        if (isBase) base_RangeRadius += value;
        else rangeRadius += value;
    }

    #endregion
}
