/*
 * Runs a melee attack whose damage is read through GetDamage. AttackRun stops the mob, sets its
 * speed figure to 0, plays the attack and waits until the loop-check delegate reports true.
 * isSuccess restores movement and a speed figure of 1, then resets the timer. Entry needs
 * tracking, more than 1 second of cooldown and a target norm below 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternStatueFrive : MobAttackCollect, IMobAttackCollect {

    private const float DAMAGE = 30;
    private const float MAX_COOLTIME = 1;
    private float curDelayTime;
    public UnionFactorRead.UnionDelegateVoid funcPlayAttackAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckLoopAttack;
    private CustomWaitUntil waitUntilLoopAnim = new CustomWaitUntil();

    public HitPatternStatueFrive(MobAllRefObjectsCollect _ref) : base(_ref) {
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitUntilLoopAnim, delegate () { return funcCheckLoopAttack(); });
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    public IEnumerator AttackRun() {
        while(true) {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            // isSuccess puts this back to 1, so speed stays at 0 until that runs.
            refInforms.p_speedFigures = 0;
            funcPlayAttackAnim();
            yield return waitUntilLoopAnim; // 공격이 isLoopAttackOver 될 때까지 기다림
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess() {
        refInforms.p_moveState = MobMoveStateGroup.General;
        refInforms.p_speedFigures = 1;
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition() {
        if(refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && refInforms.getNormToTaget < 3) return true; // 거리 되면 돌입
        return false;
    }

    public bool isReady() {
        // The timer stops growing once it passes 1 second and holds there until isSuccess resets
        // it to 0.
        if(curDelayTime > MAX_COOLTIME) return true;
        curDelayTime += Time.deltaTime;
        return false;
    }

    /// <summary>
    /// Scales the base 30 by basicPower at call time, so changes to the stat apply to later hits.
    /// </summary>
    public float GetDamage() {
        return DAMAGE * refInforms.getMobStat.basicPower;
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        waitUntilLoopAnim = null;
    }

}
