using System;
using UnityEngine;

/// <summary>
/// Holds movement stats as running totals: every setter adds its argument, so an effect undoes
/// itself by calling again with the negated value.
/// </summary>
public class MoveAbility
{
    public Action startMove;
    public Action endMove;

    #region 필드
    [Header("Check Move")]
    public int moveActivation = 1;
    public float sitMultiplier = 1f;

    [Header("Horizontal Movement")]
    public float moveSpeed;
    public float maxSpeed;
    public float base_MoveSpeed;
    public float base_MaxSpeed;
    #endregion

    #region 메서드

    /// <summary>
    /// 이동 가능 여부 설정
    /// </summary>
    /// <param name="isActivate"></param>
    public void SetMoveActivation(bool isActivate) => moveActivation += isActivate ? 1 : -1;

    /// <summary>
    /// 이동 속도 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetMoveSpeed(float value, bool isBase)
    {
        // Base and current values are separate totals; isBase picks which one the delta goes to.
        if (isBase) base_MoveSpeed += value;
        else moveSpeed += value;
    }

    /// <summary>
    /// 이동속도 최대치 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetMaxSpeed(float value, bool isBase)
    {
        if (isBase) base_MaxSpeed += value;
        else maxSpeed += value;
    }

    /// <summary>
    /// 앉기 이속 배율 변경
    /// </summary>
    public void SetSitMultiplier(float value) => sitMultiplier += value;

    #endregion
}
