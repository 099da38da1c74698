/*
 * Grants a temporary weapon buff. A kill or a weak-point hit adds 0.4 to the non-base reload time
 * and attack speed for four seconds. A trigger during the buff only resets the timer to four
 * seconds, so the bonus never stacks. The Affect coroutine waits for isActivated, applies the
 * bonus once, counts the timer down, then removes the bonus and clears the flag. OnDestroy
 * unsubscribes both handlers.
 */
using System.Collections;
using UnityEngine;

public class Option_BackStreet : MonoBehaviour
{
    private const float AffectTime = 4.0f;					//발동 시간
    private const float AffectMultifly = 0.4f;				//증감 비율
    
    private float timer;									//타이머
    private bool isActivated;								//발동 시 true

    /// <summary>
    /// 로직 세팅
    /// </summary>
    private void Awake()
    {
        StartCoroutine(Affect());
        // Both event subscriptions are made here and removed in OnDestroy.
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled += CheckKilled;
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged += CheckWeak;
    }

    /// <summary>
    /// 로직 제거
    /// </summary>
    private void OnDestroy()
    {
        // When no EquipmentManager instance exists, nothing is unsubscribed or reverted.
        if (SingletonBehaviour<EquipmentManager>.Instance == null)
        {
            return;
        }
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled -= CheckKilled;
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged -= CheckWeak;
        
        if (isActivated)
        {
            // Subtracts the same 0.4 that the coroutine added while the buff was active.
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetReloadTime(-AffectMultifly, false);
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetAttackSpeed(-AffectMultifly, false);
        }
    }

    /// <summary>
    /// 처치와 동시에 발동
    /// </summary>
    /// <param name="hitSensor">대상</param>
    /// <param name="damage">딜</param>
    private void CheckKilled(HitSensor hitSensor, float damage)
    {
        ActivateAffect();
    }
    
    /// <summary>
    /// 약점을 때리면 발동
    /// </summary>
    /// <param name="hitSensor">대상</param>
    /// <param name="damage">딜</param>
    private void CheckWeak(HitSensor hitSensor, float damage)
    {
        if (!hitSensor.isWeakPoint)
        {
            return;
        }
        ActivateAffect();
    }

    /// <summary>
    /// 발동
    /// </summary>
    private void ActivateAffect()
    {
        // When the buff is already running, the coroutine is inside its countdown loop, so this
        // only refreshes the timer. Example: a kill with 1 second left sets the timer back to 4
        // and adds no second bonus.
        timer = AffectTime;
        isActivated = true;
    }

    /// <summary>
    /// 버프 발동, 해제, 시간 셈
    /// </summary>
    private IEnumerator Affect()
    {
        // The wait condition is built once and reused on every pass of the outer loop.
        CustomWaitUntil condition = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(condition, () =>
        {
            return isActivated;
        });
        while (true)
        {
            yield return condition;
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetReloadTime(AffectMultifly, false);
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetAttackSpeed(AffectMultifly, false);

            // Counts down by frame time, so the bonus lasts about four seconds after the most
            // recent trigger.
            while (timer > 0.0f)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetReloadTime(-AffectMultifly, false);
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetAttackSpeed(-AffectMultifly, false);
            // The flag is cleared only after the bonus is removed, so the next trigger starts a
            // fresh apply-and-remove cycle.
            isActivated = false;
            yield return null;
        }
    }
}
