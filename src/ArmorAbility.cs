using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Barrier, health, resistance and knockback stats. Most setters add their argument, so effects
/// revert by passing the negated value.
/// </summary>
public class ArmorAbility
{
    #region 필드
    [Header("Barrier")]
    public float barrier;
    public float decreaseBarrier = 0;
    public float limitLeastBarrier;

    // 체력
    [Header("HP")]
    public bool isAbsoluteHP = false;
    public float absoluteHP = 1f;
    public float plusHP = 0;
    public float healingRate;
    public float damagedBuff;
    public float damagedDebuff;
    /// <summary>
    /// Each key holds the cap requested by one source. The smallest value wins, and a key can only
    /// be registered once.
    /// </summary>
    private Dictionary<string, float> absoluteDic = new Dictionary<string, float>(2);

    [Header("Resistance")]
    public int resistanceActivate = 1;
    public float resistance;
    public float base_Resistance;

    // 방어력
    [Header("Defense")]
    public float defense = 0;

    [Header("LinerDrag")]
    public float linerDrag = 0;

    [Header("KnockBack")]
    public float knockBack = 0;   // 낮을수록 밀리지 않음
    #endregion

    #region 메서드
    /// <summary>
    /// 보호막 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetBarrier(float value) => barrier += value;

    /// <summary>
    /// 보호막 감소폭 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetDecreaseBarrier(float value) => decreaseBarrier += value;

    /// <summary>
    /// 보호막 감소 후 최소 잔량 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetLimitLeastBarrier(float value) => limitLeastBarrier += value;

    /// <summary>
    /// 동적 체력 변경
    /// value는 기준값 (100, 50, 0)
    /// </summary>
    /// <param name="value"></param>
    public void SetDynamicHP(float value)
    {
        // Finds the player by tag on every call, so an object tagged "Player" with a Player
        // component must exist.
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();
        player.Health += value;
        // Health is clamped only at the top here. A negative value can take it below zero.
        if (player.Health > player.MaxHealth) player.Health = player.MaxHealth;
        // Both bars are redrawn because the barrier is shown relative to health.
        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
    }

    /// <summary>
    /// 절대 체력 변경
    /// value는 기준값 (100, 50, 0)
    /// </summary>
    /// <param name="value"></param>
    public void SetAbsoluteHP(float value, string key)
    {
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();

        // A positive value with a new key registers a source. Any other call, including a zero or
        // negative value, removes the key instead, and removing an absent key does nothing.
        if (value > 0 && !absoluteDic.ContainsKey(key))
        {
            absoluteDic.Add(key, value);
            // Starting at 100 makes 100 the largest possible cap. With sources 50 and 30,
            // absoluteHP becomes 30.
            float min = 100f;

            foreach (float val in absoluteDic.Values)   // 최소값 계산
            {
                min = min > val ? val : min;
            }

            absoluteHP = min;
            isAbsoluteHP = true;
            // Registering a cap refills health to the maximum.
            player.Health = player.MaxHealth;
        }
        else
        {
            absoluteDic.Remove(key);

            // The cap is recomputed from the remaining sources. If none remain, the cap mode is
            // switched off and absoluteHP keeps its last value.
            if (absoluteDic.Count > 0)  // 키로 지워서 남아있는 값이 있을 때
            {
                float min = 100f;

                foreach (float val in absoluteDic.Values)   // 최소값 계산
                {
                    min = min > val ? val : min;
                }

                absoluteHP = min;
            }
            else
            {
                isAbsoluteHP = false;
            }

            // Assigns Health to itself so that the Player's setter runs again under the updated
            // cap settings.
            player.Health = player.Health;  // 우선권 최대 체력에서 현재 체력으로 변경
        }

        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
    }

    /// <summary>
    /// 체력 최대치 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetPlusHP(float value)
    {
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();
        // Records the change even when it is negative, so plusHP tracks the net total.
        plusHP += value;    // 값 변경

        if (value > 0)
        {
            player.NonEffectiveHealth += value;

            // The increase is added to NonEffectiveHealth but never pushes it above MaxHealth.
            if (player.NonEffectiveHealth > player.MaxHealth)
                player.NonEffectiveHealth = player.MaxHealth;
        }
        else
        {
            // On a decrease, NonEffectiveHealth is only clamped to the new MaxHealth; nothing is
            // subtracted from it directly.
            if (player.NonEffectiveHealth > player.MaxHealth)
                player.NonEffectiveHealth = player.MaxHealth;
        }

        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
    }

    /// <summary>
    /// 받는 대미지 증가 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetDamagedBuff(float value) => damagedBuff += value;

    /// <summary>
    /// 받는 대미지 감소
    /// </summary>
    /// <param name="value"></param>
    public void SetDamagedDebuff(float value) => damagedDebuff += value;

    /// <summary>
    /// 회복 증가 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetHealingRate(float value) => healingRate += value;

    /// <summary>
    /// 피해 저항 활성화 설정
    /// true => 등록, false => 철회
    /// </summary>
    /// <param name="isActivate"></param>
    public void SetResistanceActivate(bool isActivate) => resistanceActivate += isActivate ? 1 : -1;

    /// <summary>
    /// 피해 저항 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetResistance(float value, bool isBase)
    {
        if (isBase) base_Resistance += value;
        else resistance += value;
    }

    /// <summary>
    /// 방어력 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetDefense(float value) => defense += value;

    /// <summary>
    /// 구심력 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetLinerDrag(float value) => linerDrag += value;

    /// <summary>
    /// 저항 변경
    /// </summary>
    /// <param name="value"></param>
    public void SetKnockBack(float value) => knockBack += value;
    #endregion
}
