/*
 * Gives one mob a close-range attack with a cooldown. isReady adds frame time until the timer
 * passes MAX_COOLTIME. CheckCondition also needs tracking on and getNormToTaget below 1. isSuccess
 * sets the timer back to zero. The coroutine plays the attack animation and turns the mob toward
 * its target on every frame until the looping clip reports it is done, then stops the animation.
 */
using System.Collections;
using UnityEngine;

// 팬텀 반딧불 몹
class HitPatternGhostPhantom : MobAttackCollect, IMobAttackCollect
{
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    public UnionFactorRead.UnionDelegateBool<string> funcCheckLoopAttack;

    /// <summary>
    /// GetDamage multiplies this by basicPower, so with basicPower 1.5 the hit deals 20 * 1.5 = 30.
    /// </summary>
    private float DAMAGE = 20f;
    private float MAX_COOLTIME = 1f;
    private float curDelayTime;

    public HitPatternGhostPhantom(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            animFunc();

            // TurnDuringAttack always returns true, so only funcCheckLoopAttack ends the wait; the
            // turn is placed here so it runs on each frame the condition is polled.
            yield return new WaitUntil(() => { return TurnDuringAttack() && funcCheckLoopAttack("ClipAttackGhostPhantom"); });

            funcStopAttackAnim();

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
        if (refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && refInforms.getNormToTaget < 1f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Time is added only while the timer is at or below the cooldown, so it stops at the first
    /// value past MAX_COOLTIME and stays there until isSuccess zeroes it.
    /// </summary>
    public bool isReady()
    {
        if (curDelayTime > MAX_COOLTIME)
        {
            return true;
        }
        curDelayTime += Time.deltaTime;
        return false;
    }

    public float GetDamage()
    {
        return DAMAGE * refInforms.getMobStat.basicPower;
    }

    private bool TurnDuringAttack()
    {
        // Mathf.Sign gives 1 for zero or positive and -1 for negative, so a target straight above
        // counts as facing right.
        refInforms.v_curViewX = Mathf.Sign(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);
        int convert_viewX = (int)refInforms.v_curViewX;
        if (refInforms.p_dirView != convert_viewX && convert_viewX != 0)
        {
            // SetDirView receives the previous direction; p_dirView is overwritten only after the
            // call.
            UnionFactorsEdit.SetDirView(refInforms.p_dirView, refInforms.getMobObject);
            refInforms.p_dirView = convert_viewX;
        }

        return true;
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcCheckLoopAttack = null;
        funcStopAttackAnim = null;
    }

}
