/*
 * Plays a melee attack animation and waits until its clip has looped over. It then stops the
 * animation and waits until the walk clip loops again before clearing the routine code. Cooldown
 * state is split across two fields: isReady turns elapsed time into isReadyForAttack,
 * CheckCondition combines that flag with a player distance under 4 units, and isSuccess zeroes the
 * timer. Damage and knockback values are exposed through getters.
 */
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

class HitPatternScrapPrick : MobAttackCollect, IMobAttackCollect
{
    float DAMAGE = 15f;
    float MAX_COOLTIME = 0.4f;
    float KNOCKBACK = 8f;

    float curDelayTime;
    bool isReadyForAttack;
    CustomWaitUntil waitForAttackOver = new CustomWaitUntil();
    CustomWaitUntil waitForWalkLoop = new CustomWaitUntil();
    GameObject damageBox;
    public UnionDelegateBool<string> funcIsLoopOverAtck;
    public UnionDelegateBool<string> funcIsLoopingWalk;
    public UnionDelegateVoid funcPlayAtckAnim;
    public UnionDelegateVoid funcStopAtckAnim;

    public HitPatternScrapPrick(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitForAttackOver,
            () => funcIsLoopOverAtck("PrickScrapAttackClip"));
        CustomWaitUntil.AssighCondition(waitForWalkLoop,
            () => funcIsLoopingWalk("PrickScrapWalkClip"));

        //provide func to refInforms
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            funcPlayAtckAnim.Invoke();
            yield return waitForAttackOver;
            funcStopAtckAnim.Invoke();
            yield return waitForWalkLoop;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        curDelayTime = 0f;
        return true;
    }

    public bool CheckCondition()
    {
        if (refInforms.getNormToPlayer < 4f && isReadyForAttack)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Once more than 0.4 s has accumulated, the flag is set and true is returned. Until then each
    /// call adds frame time and forces the flag false. So after isSuccess zeroes the timer, the
    /// next call disarms the attack again.
    /// </summary>
    public bool isReady()
    {
        if (curDelayTime > MAX_COOLTIME)
        {
            isReadyForAttack = true;
            return isReadyForAttack;
        }
        else
            curDelayTime += Time.deltaTime;
        isReadyForAttack = false;
        return isReadyForAttack;
    }

    /// <summary>
    /// Scales the 15 base damage by basicPower, e.g. 15 × 2 = 30.
    /// </summary>
    public float GetDamage()
    {
        return DAMAGE * refInforms.getMobStat.basicPower;
    }

    public float GetKNOCKBACK()
    {
        return KNOCKBACK;
    }

    public void PlaceDamageBox()
    {
        damageBox.SetActive(true);
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopOverAtck = null;
        funcIsLoopingWalk = null;
        funcPlayAtckAnim = null;
        funcStopAtckAnim = null;
        waitForAttackOver = null;
        waitForWalkLoop = null;
    }
}
