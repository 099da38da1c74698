/*
 * Gives one mob a ranged attack that only one instance of this class can hold at a time, through
 * the static isAttackable flag. CheckCondition takes the flag once tracking is on and the cooldown
 * has passed. The coroutine puts the mob in the Track move state and plays the attack animation
 * until the looping clip reports it is done. It then stops the animation and returns the mob to
 * General. PlaceDmgBox launches the projectile from the muzzle point. If the mob starts dying
 * while in Track with the flag taken, RunWhenMobDie gives the flag back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 영혼탐지기 몹
class HitPatternGhostReaper : MobAttackCollect, IMobAttackCollect
{
    private float DAMAGE = 100f;
    private float MAX_COOLTIME = 4f;
    private float curDelayTime;
    /// <summary>
    /// Because this is static, every instance shares it: once one instance sets it false,
    /// CheckCondition fails on all the others.
    /// </summary>
    public static bool isAttackable = true;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    public UnionFactorRead.UnionDelegateBool<string> funcCheckLoopAttack;

    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;
    CustomWaitForSeconds waitForSeconds = new CustomWaitForSeconds();

    CustomWaitUntil waitForAtckOver = new CustomWaitUntil();

    public HitPatternGhostReaper(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        CustomWaitForSeconds.AssighDelayTime(waitForSeconds, 1f);
        CustomWaitUntil.AssighCondition(waitForAtckOver, () =>
        {
            // AttackRun polls this through the custom wait, so funcCheckLoopAttack must be
            // assigned before the coroutine first yields on it.
            return funcCheckLoopAttack("ClipAttackGhostReaper");
        });


        refInforms.funcsRunWhenDeathStart += RunWhenMobDie;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;

    }

    public IEnumerator AttackRun()
    {

        while (true)
        {
            // Track is what RunWhenMobDie checks for, so a death during this window releases the
            // shared flag.
            refInforms.p_moveState = MobMoveStateGroup.Track;

            animFunc();

            yield return waitForAtckOver;

            funcStopAttackAnim();

            refInforms.p_moveState = MobMoveStateGroup.General;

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
        if (refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && isAttackable)
        {
            isAttackable = false;
            return true;
        }

        return false;
    }

    public bool isReady()
    {
        if (curDelayTime > MAX_COOLTIME)
        {
            return true;
        }
        curDelayTime += Time.deltaTime;
        return false;
    }

    public void PlaceDmgBox()
    {
        StrMobExtrnPrjc strPrj = new StrMobExtrnPrjc();
        strPrj.code = 1109401;
        // With basicPower 2 the projectile carries 100 * 2 = 200 damage.
        strPrj.damage = DAMAGE * refInforms.getMobStat.basicPower;
        strPrj.startPoint = funcGetMuzzlePoint();
        MonsterPrjctManager.ShotPrjc(strPrj.code, strPrj);
    }

    private void RunWhenMobDie()
    {
        // The flag is released only when both conditions hold, so a death outside an attack leaves
        // it as it is.
        if (refInforms.p_moveState == MobMoveStateGroup.Track && isAttackable == false)
        {
            isAttackable = true;
        }
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcCheckLoopAttack = null;
        funcStopAttackAnim = null;
        funcGetMuzzlePoint = null;
    }
}
