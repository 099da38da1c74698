using System;
using UnityEngine;

/// <summary>
/// Rising stats as additive totals; callers revert a change by passing the negated amount.
/// </summary>
public class UpwardAbility
{
    public Action startUpward;
    public Action endUpward;

    #region 필드
    /// <summary>
    /// Counter starting at 1; every disable needs a matching enable to bring it back.
    /// </summary>
    public int upwardActivation = 1;

    [Header("UpwardPower")]
    public float upwardPower;
    public float base_UpwardPower;

    [Header("UpwardCount")]
    public int maxUpwardCount;

    [Header("UpwardTime")]
    public float upwardTime;
    public float cooldownTime;
    public float base_UpwardTime;

    [Header("RangeAttack")]
    public float rangeDamage;
    public float rangeRadius;
    public float base_RangeDamage;
    public float base_RangeRadius;
    #endregion

    #region 메서드

    /// <summary>
    /// 능력 활성화 설정
    /// </summary>
    /// <param name="isActivate"></param>
    public void SetUpwardActivation(bool isActivate) => upwardActivation += isActivate ? 1 : -1;

    /// <summary>
    /// 상승력 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetUpwardPower(float value, bool isBase)
    {
        if (isBase) base_UpwardPower += value;
        else upwardPower += value;
    }

    /// <summary>
    /// 상승 가능 횟수 변경
    /// </summary>
    /// <param name="count"></param>
    public void SetMaxUpwardCount(int count) => maxUpwardCount += count;

    /// <summary>
    /// 상승 지속 시간 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetUpwardTime(float value, bool isBase)
    {
        if (isBase) base_UpwardTime += value;
        else upwardTime += value;
    }

    /// <summary>
    /// 상승 개방 시간 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetCooldownTime(float value) => cooldownTime += value;

    /// <summary>
    /// 재사용까지 남은 시간 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetCooldownTimer(float value, bool isRatio)
    {
        // Changes the device's live timer, not the cooldownTime field of this class.
        Upward device = EquipmentManager.Instance.UpwardDevice;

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
