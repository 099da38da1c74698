/*
 * Fires a single shockwave projectile from the mob's current position once per life, then turns
 * the alarm effect off through funcSetAlarmEfectObj(false). The isAvailableOnlyOneTime flag ties
 * the pieces together: AttackRun clears it, CheckCondition requires it, and InitzAfterDeath sets
 * it again together with the alarm effect.
 */
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

class HitPatternDronePunchTp1 : MobAttackCollect, IMobAttackCollect
{
    /// <summary>
    /// Starts true so the first tracking check can pass. Only AttackRun clears it, and only
    /// InitzAfterDeath sets it again.
    /// </summary>
    bool isAvailableOnlyOneTime = true;
    public UnionDelegateVoid<bool> funcSetAlarmEfectObj;

    public HitPatternDronePunchTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        //loop event func
        attackRoutine = AttackRun();

        //provide func to refInforms
        refInforms.funcsRunAfterDeath += InitzAfterDeath;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            isAvailableOnlyOneTime = false;
            StrMobExtrnPrjc shockWave = new StrMobExtrnPrjc();
            shockWave.code = 1103401;
            shockWave.startPoint = refInforms.getCurPosition;
            shockWave.duration = 0.1f;
            MonsterPrjctManager.ShotPrjc(shockWave.code, shockWave);
            funcSetAlarmEfectObj(false);
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        return true;
    }

    public bool CheckCondition()
    {
        return refInforms.p_enableTrack && isAvailableOnlyOneTime;
    }

    public bool isReady()
    {
        return false;
    }

    void InitzAfterDeath()
    {
        // Runs from refInforms.funcsRunAfterDeath. It re-arms both the attack and the alarm effect
        // for the next life.
        funcSetAlarmEfectObj(true);
        isAvailableOnlyOneTime = true;
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcSetAlarmEfectObj = null;
    }
}
