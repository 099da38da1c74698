/*
 * Fires a single projectile per trigger along a rotating direction, producing a spiral. curAngle
 * advances each pass by a frame-scaled step, and its sign is picked once when AttackRun first
 * starts. The angle becomes a unit direction, which gets a small random spray before firing. The
 * cooldown is 0.03 seconds, counted by isReady and reset by isSuccess, with a 30-unit range check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternPotOverHeat : MobAttackCollect, IMobAttackCollect {

    private const float DAMAGE = 4;
    private const float MAX_COOLTIME = 0.03f;
    private const float PROJECTILE_SPEED_INI = 34;
    private float curDelayTime;
    private float curAngle;
    /// <summary>
    /// The check looks at the previous angle, not the new value. If curAngle is already at ±360 or
    /// beyond, it is reset to 0 and the incoming value is dropped. For example, 359 → 362 is
    /// stored, then the next set resets it to 0.
    /// </summary>
    private float setAngle { set {
            if(Mathf.Abs(curAngle) >= 360) {
                curAngle = 0;
                return;
            }
            curAngle = value;
        } }
    private float curRotationSign;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;
    private Vector2 curDirection;
    private Vector2 spritVec;

    public HitPatternPotOverHeat(MobAllRefObjectsCollect _ref) : base(_ref) {
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() {
        // This runs only on the first MoveNext, before the loop, so the spin direction is fixed
        // for the pattern's lifetime. Mathf.Sign turns the small random value into +1 or -1.
        curRotationSign = UnityEngine.Random.Range(-1f*0.1f, 1*0.1f);
        while(true) {
            // The step is deltaTime × 228 degrees per pass. At 60 frames per second that is about
            // 3.8° per shot.
            setAngle = curAngle + Time.deltaTime * 60 * 3.8f * Mathf.Sign(curRotationSign); // 각도 증가

            spritVec = GetSprayVec();

            curDirection = new Vector2(Mathf.Cos(curAngle * Mathf.Deg2Rad), Mathf.Sin(curAngle * Mathf.Deg2Rad));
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
        if(Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition) < 30 && curDelayTime >= MAX_COOLTIME) return true;
        return false;
    }

    public bool isReady() {
        curDelayTime += Time.deltaTime;
        if(MAX_COOLTIME < curDelayTime) return true;

        return false;
    }

    public void FireBullet() {
        var projectileStatInitialForm = new StrMobExtrnPrjc() {
            code = 1102601,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
            Speed = PROJECTILE_SPEED_INI,
            startPoint = funcGetMuzzlePoint(),
            targetPoint = curDirection + spritVec,
            duration = 1
        };

        MonsterPrjctManager.ShotPrjc(projectileStatInitialForm.code, projectileStatInitialForm);
    }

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
