/*
 * Fires a burst of four randomized shots each time the pattern triggers. isReady adds frame time
 * and reports ready once more than 0.8 seconds have passed. CheckCondition also requires the
 * target to be within 30 units. Each pass of AttackRun fires four bullets, each with its own
 * sound, speed and direction. isSuccess zeroes the timer so the next burst waits another full
 * cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternPotOverBoil : MobAttackCollect, IMobAttackCollect {

    private const float DAMAGE = 10;
    private const float MAX_COOLTIME = 0.8f;
    private const float PROJECTILE_SPEED_INI = 11;
    private float curDelayTime;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;
    public UnionFactorRead.UnionDelegateVoid funcPlayEfcSound;
    public HitPatternPotOverBoil(MobAllRefObjectsCollect _ref) : base(_ref) {
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    /// <summary>
    /// Fires all four shots in the same frame and yields once. Looping lets the same enumerator be
    /// resumed for the next burst.
    /// </summary>
    public IEnumerator AttackRun() {
        while(true) {
            FireBullet();
            FireBullet();
            FireBullet();
            FireBullet();
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess() {
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition() {
        if(Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition) < 30 && curDelayTime > MAX_COOLTIME && curDelayTime >= MAX_COOLTIME) return true;
        return false;
    }

    /// <summary>
    /// Adds Time.deltaTime on every call, so the timer keeps growing until isSuccess zeroes it.
    /// </summary>
    public bool isReady() {
        curDelayTime += Time.deltaTime;
        if(MAX_COOLTIME < curDelayTime) return true;

        return false;
    }

    public void FireBullet() {
        funcPlayEfcSound();
        // Speed is 11 × 0.8–1, so between 8.8 and 11. targetPoint has an upward part of 0.7–0.9
        // and a sideways part of -0.7 to 0.7, which spreads the burst into a rough upward fan.
        var projectileStatInitialForm = new StrMobExtrnPrjc() {
            code = 1106301,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
            Speed = PROJECTILE_SPEED_INI * Random.Range(0.8f, 1),
            startPoint = funcGetMuzzlePoint(),
            targetPoint =  Vector2.up * Random.Range(0.7f, 0.9f) + Vector2.right * Random.Range(-0.7f, 0.7f),
            duration = 8
        };

        MonsterPrjctManager.ShotPrjc(projectileStatInitialForm.code, projectileStatInitialForm);
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcGetMuzzlePoint = null;
    }

}
