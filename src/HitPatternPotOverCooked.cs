/*
 * Fires a rapid four-way spray. Each pass of AttackRun shoots right, left, down and up from the
 * muzzle, with a small random offset on each. A 0.04-second cooldown, counted by isReady and reset
 * by isSuccess, gates it, together with a range check of 30 units in CheckCondition. All four
 * projectiles share speed 34, a 0.95-second duration and 4 × basicPower damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternPotOverCooked : MobAttackCollect, IMobAttackCollect {

    private const float DAMAGE = 4;
    /// <summary>
    /// At 60 frames per second, each frame adds about 0.0167 seconds, so the timer passes 0.04 on
    /// the third frame (about 0.05). That means a volley roughly every three frames while in range.
    /// </summary>
    private const float MAX_COOLTIME = 0.04f;
    private const float PROJECTILE_SPEED_INI = 34;
    private float curDelayTime;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;
    public HitPatternPotOverCooked(MobAllRefObjectsCollect _ref) : base(_ref) {
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() {
        while(true) {
            // Each cardinal unit direction is offset by GetSprayVec, so shots wander by up to 0.15
            // on each axis.
            FireBullet(Vector2.right);
            FireBullet(Vector2.left);
            FireBullet(Vector2.down);
            FireBullet(Vector2.up);
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess() {
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition() {
        if(Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition) < 30 && curDelayTime > MAX_COOLTIME) return true;
        return false;
    }

    public bool isReady() {
        curDelayTime += Time.deltaTime;
        if(MAX_COOLTIME < curDelayTime) return true;

        return false;
    }

    public void FireBullet(Vector2 _dir) {
        var projectileStatInitialForm = new StrMobExtrnPrjc() {
            code = 1102601,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
            Speed = PROJECTILE_SPEED_INI,
            startPoint = funcGetMuzzlePoint(),
            targetPoint = _dir + GetSprayVec(),
            duration = 0.95f
        };

        MonsterPrjctManager.ShotPrjc(projectileStatInitialForm.code, projectileStatInitialForm);
    }

    /// <summary>
    /// Both components are drawn independently from -0.15 to 0.15.
    /// </summary>
    private Vector2 GetSprayVec() {
        return new Vector2(Random.Range(-0.15f, 0.15f), Random.Range(-0.15f, 0.15f));
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcGetMuzzlePoint = null;
    }

}
