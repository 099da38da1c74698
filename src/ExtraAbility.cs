using DG.Tweening;
using UnityEngine;

/// <summary>
/// Potion rules are counters, not flags: each option adds one and removes one. A rule is on while
/// its counter is above zero, so stacked options do not cancel each other.
/// </summary>
public class ExtraAbility
{
    /// <summary>
    /// Both potions start enabled at 1. One disabling call turns a potion off, and a matching
    /// enable restores it.
    /// </summary>
    private int isHealthPotion = 1;                                                         // 회복 포션 활성화
    private int isBarrierPotion = 1;                                                        // 방어막 포션 활성화
    private int isHealthToBarrier;                                                        // 체력 몸에 방어막 활성화
    private int isBarrierToHealth;								                            // 방어막 몸에 체력 활성화
    private const float DefaultFOV = 12.7f;
    public float verticalFOV;

    public bool IsHealthPotion { get { return isHealthPotion > 0; } }
    public bool IsBarrierPotion { get { return isBarrierPotion > 0; } }
    public bool HealthToBarrier { get { return isHealthToBarrier > 0; } }	               // true면 방어막에 체력을 적용
    public bool BarrierToHealth { get { return isBarrierToHealth > 0; } }	               // true면 체력에 방어막 적용

    /// <summary>
    /// 회복 포션 활성화
    /// </summary>
    /// <param name="value"></param>
    public void SetHealthPoint(bool value)
    {
        isHealthPotion += value ? 1 : -1;
    }

    /// <summary>
    /// 배리어 포션 활성화
    /// </summary>
    /// <param name="value"></param>
    public void SetBarrierPotion(bool value)
    {
        isBarrierPotion += value ? 1 : -1;
    }

    /// <summary>
    /// 체력 몸에 방어막 활성화
    /// </summary>
    /// <param name="value"></param>
    public void SetHealthToBarrier(bool value)
    {
        isHealthToBarrier += value ? 1 : -1;
    }

    /// <summary>
    /// 방어막이 회복에
    /// </summary>
    /// <param name="value"></param>
    public void SetBarrierToHealth(bool value)
    {
        isBarrierToHealth += value ? 1 : -1;
    }

    /// <summary>
    /// Called with 0, it reapplies the current zoom width. The width never drops below DefaultFOV,
    /// but negative amounts still build up in verticalFOV.
    /// </summary>
    public void SetVerticalFOV(float value = 0.0f)
    {
        verticalFOV += value;
        float FOV = DefaultFOV + verticalFOV;
        FOV = FOV > DefaultFOV ? FOV : DefaultFOV;
        GameObject playerObject = GameObject.FindWithTag("Player");
        Player player;
        if (playerObject != null && playerObject.TryGetComponent(out player))
        {
            if (player.cinemachineFollowZoom != null)
            {
                player.cinemachineFollowZoom.m_Width = FOV;
            }
        }
    }
}
