/*
 * Applies one selectable passive effect to the player at a time and removes it again. SelectSkill
 * stores the index and calls StartSkill. StartSkill first runs DeactiveSkill to undo the previous
 * effect, then starts the coroutine matching the index. Each coroutine applies its changes or
 * subscribes handlers to player or manager events, and stores in destroyAction a closure that
 * undoes them. DeactiveSkill invokes and clears that closure, and OnDestroy calls it as well.
 * Apart from the cooldown loop of index 2, every coroutine ends after one frame, so the closure is
 * what keeps each effect's captured state alive.
 */
using System;
using System.Collections;
using UnityEngine;

public class EquipmentSkill : MonoBehaviour
{
    /// <summary>
    /// -1 means no skill has been selected and is what GetCurrentSkill reports. The switch has no
    /// case for -1 or for values above 11, so such indices start nothing.
    /// </summary>
    private int skillIndex = -1;
    /// <summary>
    /// Undo closure set by the currently running skill; null when no skill is active.
    /// </summary>
    private Action destroyAction;

    public int GetCurrentSkill
    { get { return skillIndex; } }

    /// <summary>
    /// Undoes the active skill when this component is destroyed, so changes made to singletons and
    /// to the player do not outlive it.
    /// </summary>
    private void OnDestroy()
    {
        GameObject player = GameObject.FindWithTag("Player");
            DeactiveSkill();
    }
    
    /// <summary>
    /// Reselecting the same index still undoes the effect and applies it again, so repeated
    /// selection does not stack the effect.
    /// </summary>
    public void SelectSkill(int _index)
    {
        skillIndex = _index;
        StartSkill();
    }

    /// <summary>
    /// Clearing the closure after invoking it turns a second call into a no-op, so StartSkill and
    /// OnDestroy can both call this safely.
    /// </summary>
    private void DeactiveSkill()
    {
        destroyAction?.Invoke();
        destroyAction = null;
    }

    private void StartSkill()
    {
        // Must run before the new coroutine assigns destroyAction. Otherwise the old undo closure
        // would be overwritten and its changes would never be reversed.
        DeactiveSkill();
        switch (skillIndex)
        {
            case 0: //기동 보강
                StartCoroutine(Skill_Index_One());
                break;
            case 1: //기동 강화
                StartCoroutine(Skill_Index_Two());
                break;
            case 2: //복사체
                StartCoroutine(Skill_Index_Three());
                break;
            case 3: //부활
                StartCoroutine(Skill_Index_Four());
                break;
            case 4: //팽팽한 긴장감
                StartCoroutine(Skill_Index_Five());
                break;
            case 5: //세월을 기다림
                StartCoroutine(Skill_Index_Six());
                break;
            case 6: //대분해
                StartCoroutine(Skill_Index_Seven());
                break;
            case 7: //승진
                StartCoroutine(Skill_Index_Eight());
                break;
            case 8: //전격 결단
                StartCoroutine(Skill_Index_Nine());
                break;
            case 9: //15불 질러
                StartCoroutine(Skill_Index_Ten());
                break;
            case 10: //15불 질러
                StartCoroutine(Skill_Index_Eleven());
                break;
            case 11: //재활용
                StartCoroutine(Skill_Index_Twelve());
                break;
        }
    }

    #region skill_1 ==================================================================================== 기동 보강
    /*기동 보강 : 
     * 
     * Lv.1. 피격 시 받는 피해량 10% 감소
     * 
     */
    IEnumerator Skill_Index_One()
    {
        // Adds 0.1 here, and the undo passes -0.1, so the two calls cancel each other out.
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.SetDamagedBuff(0.1f);
        destroyAction = () =>
        {
            // The null-conditional skips the call when the manager is already gone during
            // teardown.
            SingletonBehaviour<EquipmentManager>.Instance?.Ability.Armor.SetDamagedBuff(-0.1f);
        };

        yield return null;
    }
    #endregion

    #region skill_2 ==================================================================================== 기동 강화
    /// <summary>
    /// Applies a -0.6 offset that lasts for six damagedAction calls per scene. SceneLoadAfter
    /// refills the counter and reapplies the offset if it had run out. Example: after six hits,
    /// count is 0 and the +0.6 reversal has run; the next scene load sets count back to 6 and
    /// applies -0.6 again.
    /// </summary>
    IEnumerator Skill_Index_Two()
    {
        var player = GameObject.FindWithTag("Player").GetComponent<Player>();
        int count = 6;

        // Tracks whether the -0.6 offset is currently applied, so each apply is paired with
        // exactly one reversal.
        bool isActivated = true;

        SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.SetDamagedDebuff(-0.6f);

        Action sceneLoadSkillAction = () =>
        {
            count = 6;

            if (!isActivated)
            {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.SetDamagedDebuff(-0.6f);
                isActivated = true;
            }
        };

        Action<float> damagedAction = (value) =>
        {
            // Once the offset has been spent, further hits neither decrement the counter nor
            // reverse the offset a second time.
            if (!isActivated)
                return;

            if (--count <= 0)
            {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.SetDamagedDebuff(0.6f);
                isActivated = false;
            }
        };

        SingletonBehaviour<GameManager>.Instance.SceneLoadAfter += sceneLoadSkillAction;
        player.damagedAction += damagedAction;

        destroyAction = () =>
        {
            // Reverses only if the offset is still applied; otherwise the +0.6 would be added
            // twice.
            if(isActivated && SingletonBehaviour<EquipmentManager>.Instance != null)
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.SetDamagedDebuff(0.6f);

            if (SingletonBehaviour<GameManager>.Instance != null)
                SingletonBehaviour<GameManager>.Instance.SceneLoadAfter -= sceneLoadSkillAction;

            if (player != null)
                player.damagedAction -= damagedAction;
        };

        yield return null;
    }
    #endregion

    #region skill_3 ==================================================================================== 복사체
    /// <summary>
    /// When the damage handler runs with health at or below 33% of max, heals 25% of max and starts
    /// a 60-second cooldown. Example: with MaxHealth 100 and Health 30, 30 ≤ 33, so Health becomes
    /// 55 and timer becomes 60.
    /// </summary>
    IEnumerator Skill_Index_Three()
    {
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();

        float timer = 0;

        bool isActivated = true;

        Action<float> damagedAction = (value) =>
        {
            if (!isActivated || player.Health > player.MaxHealth * 0.33f)
                return;

            player.Health += player.MaxHealth * 0.25f;

            player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
            player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);

            // The cooldown starts at 60 and counts down in the loop below.
            timer = 60;

            isActivated = false;
        };

        player.damagedAction += damagedAction;

        destroyAction = () =>
        {
            if (player != null)
                player.damagedAction -= damagedAction;
        };

        CustomWaitUntil waitUntil = new CustomWaitUntil();
        // The wait object is given the condition !isActivated, so the loop only counts the timer
        // down while the heal is on cooldown.
        CustomWaitUntil.AssighCondition(waitUntil, () => { return !isActivated; });

        // The loop never exits by itself; it ends only when Unity stops this component's
        // coroutines.
        while (true)
        {
            yield return waitUntil;

            timer -= Time.deltaTime;
            if (timer <= 0) isActivated = true;
            
        }
    }
    #endregion

    #region skill_4 ==================================================================================== 부활
    /// <summary>
    /// Revives the player once. When deathAction runs with Health ≤ 0 and the revive unused, health
    /// is set to MaxHealth and the bars are refreshed. isActivated is never set back to true, so
    /// only a new selection, which builds a fresh closure, allows another revive.
    /// </summary>
    IEnumerator Skill_Index_Four()
    {
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();

        bool isActivated = true;

        Action deathAction = () =>
        {
            if (!isActivated || player.Health > 0) return;
            isActivated = false;
            player.Health = player.MaxHealth;

            player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
            player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
        };

        player.deathAction += deathAction;

        destroyAction = () =>
        {
            if (player == null) return;

            player.deathAction -= deathAction;
        };

        yield return null;
    }
    #endregion

    #region skill_5 ==================================================================================== 팽팽한 긴장감
    IEnumerator Skill_Index_Five()
    {
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();

        // The undo subtracts the same 0.1, so the net change after removal is zero.
        player.amplifyDamage += 0.1f;

        destroyAction = () =>
        {
            if (player != null)
                player.amplifyDamage -= 0.1f;
        };

        yield return null;
    }
    #endregion

    #region skill_6 ==================================================================================== 세월을 기다림
    IEnumerator Skill_Index_Six()
    {
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();

        // Captured by the undo closure, so exactly the amount added is subtracted.
        float value = 1.5f;
        player.amplifyDamage += value;
        // The weapon device's -0.83 is reversed by +0.83 in the undo.
        SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.ChangeAmplifyDamage(-0.83f);

        destroyAction = () =>
        {
            if (player != null)
                player.amplifyDamage -= value;

            SingletonBehaviour<EquipmentManager>.Instance?.WeaponDevice.ChangeAmplifyDamage(0.83f);
        };

        yield return null;
    }
    #endregion

    #region skill_7 ==================================================================================== 대분해
    IEnumerator Skill_Index_Seven()
    {
        ArmorAbility armor = SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor;

        // Barrier rises by 0.25 and decrease-barrier falls by 0.25; the undo applies the opposite
        // signs.
        armor.SetBarrier(0.25f);
        armor.SetDecreaseBarrier(-0.25f);

        destroyAction = () =>
        {
            // The undo reaches the armor through Instance again, so it can check whether the
            // manager still exists.
            if (SingletonBehaviour<EquipmentManager>.Instance == null) return;

            SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.SetBarrier(-0.25f);
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.SetDecreaseBarrier(0.25f);
        };

        yield return null;
    }
    #endregion

    #region skill_8 ==================================================================================== 승진
    /*싱글리롤
     * 
     * Lv.1. 발동 시 리롤권(봉인된 리롤권) 1개를 얻는다.
     * 
     */
    IEnumerator Skill_Index_Eight()
    {
        // Creates item 49 at the origin and calls Interact on it immediately, instead of leaving
        // it in the world.
        var dropItem = SingletonBehaviour<DropTableManager>.Instance.InstantiateItemObject(49, null, Vector3.zero);
        dropItem.GetComponent<IInteractable>().Interact();
        SingletonBehaviour<DropTableManager>.Instance.ChangeUniqueItemHashSet(49, false);
        destroyAction = () =>
        {
            ItemObject _target;
            // The undo removes the item's whole current count, m_count, if the item is still
            // present in itemDic.
            if (SingletonBehaviour<DropTableManager>.Instance != null && SingletonBehaviour<DropTableManager>.Instance.itemDic.TryGetValue(49, out _target))
                _target.RemoveCount(_target.m_count);

            SingletonBehaviour<DropTableManager>.Instance?.ChangeUniqueItemHashSet(49, true);

            var player = GameObject.FindWithTag("Player");
            if(player != null)
            {
                var component = player.GetComponent<Player>();
                // Removing this skill also sets health to MaxHealth and clears the barrier.
                component.SetPlayerHealth(component.MaxHealth);

                component.Barrier = 0.0f;
            }
        };
        yield return null;
    }
    #endregion

    #region skill_9 ==================================================================================== 전격 결단
    IEnumerator Skill_Index_Nine()
    {
        // Both increases use the true flag; the undo passes the same values negated with the same
        // flag.
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveSpeed(0.1f, true);
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.SetUpwardPower(0.1f, true);

        destroyAction = () =>
        {
            if (SingletonBehaviour<EquipmentManager>.Instance == null) return;

            SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveSpeed(-0.1f, true);
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.SetUpwardPower(-0.1f, true);
        };

        yield return null;
    }
    #endregion

    #region skill_10 ==================================================================================== 15불 질러
    IEnumerator Skill_Index_Ten()
    {
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveSpeed(0.33f, true);
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.SetUpwardPower(0.25f, true);

        // Dash is disabled for as long as this skill is active and is re-enabled by the undo.
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.SetDashActivation(false);

        destroyAction = () =>
        {
            if (SingletonBehaviour<EquipmentManager>.Instance == null) return;

            SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveSpeed(-0.33f, true);
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.SetUpwardPower(-0.25f, true);

            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.SetDashActivation(true);
        };

        yield return null;
    }
    #endregion

    #region skill_11 ==================================================================================== 15불 질러
    IEnumerator Skill_Index_Eleven()
    {
        yield return null;
    }
    #endregion

    #region skill_12 ==================================================================================== 재활용
    /// <summary>
    /// Lowers amplifyHealth by 0.33, damage by 0.1 and move speed by 0.1. NonEffectiveHealth is
    /// then set to MaxHealth and both bars are refreshed so they show the new values.
    /// </summary>
    IEnumerator Skill_Index_Twelve()
    {
        var player = GameObject.FindWithTag("Player").GetComponent<Player>();
        player.amplifyHealth -= 0.33f;
        player.amplifyDamage -= 0.1f;
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveSpeed(-0.1f, true);

        player.NonEffectiveHealth = player.MaxHealth;
        player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
        player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);

        destroyAction = () =>
        {
            // The undo does nothing unless both the player and the manager still exist.
            if (player == null || SingletonBehaviour<EquipmentManager>.Instance == null) return;

            if (player != null)
            {
                player.amplifyHealth += 0.33f;
                player.amplifyDamage += 0.1f;

                // Runs after amplifyHealth is restored, so NonEffectiveHealth takes the restored
                // MaxHealth.
                player.NonEffectiveHealth = player.MaxHealth;
                player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
                player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
            }

            SingletonBehaviour<EquipmentManager>.Instance?.Ability.Move.SetMoveSpeed(0.1f, true);
        };

        yield return null;
    }
    #endregion
}
