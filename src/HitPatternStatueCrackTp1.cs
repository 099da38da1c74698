/*
 * Runs an attack in which a projectile travels and then leaves a damage box where it ends.
 * AttackRun stops the mob, starts the attack animation, and waits for FireBullet to store the
 * projectile it spawns. It then waits until that projectile deactivates and places a damage box at
 * its last position. Finally it stops the animation, clears the projectile reference and lets the
 * mob move again. The cooldown is 3.5 seconds, reset by isSuccess, and the target must be within
 * 10 units with tracking on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternStatueCrackTp1 : MobAttackCollect, IMobAttackCollect {

    private const float DAMAGE = 5.8f;
    private const float MAX_COOLTIME = 3.5f;
    private float curDelayTime;
    private GameObject bullet;
    private CustomWaitForSeconds delay = new CustomWaitForSeconds();
    private CustomWaitUntil waitNonNull = new CustomWaitUntil();
    private CustomWaitUntil waitBulletActive = new CustomWaitUntil();
    public UnionFactorRead.UnionDelegateVoid funcStopAtckAnim;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;

    public HitPatternStatueCrackTp1(MobAllRefObjectsCollect _ref) : base(_ref) {
        CustomWaitForSeconds.AssighDelayTime(delay, 0.25f);
        CustomWaitUntil.AssighCondition(waitNonNull, delegate () {return bullet != null;});
        // This condition dereferences bullet, so it is only used after waitNonNull has confirmed
        // bullet is set.
        CustomWaitUntil.AssighCondition(waitBulletActive, delegate () {return !bullet.activeSelf;});

        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    public IEnumerator AttackRun() {
        while (true) {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            animFunc();
            // Blocks until FireBullet assigns bullet. The order of these two waits prevents the
            // inactive check from running on null.
            yield return waitNonNull;
            yield return waitBulletActive;

            // Takes the position from the now-inactive projectile, so the box appears where the
            // projectile stopped.
            PlaceDmgBox(bullet.transform.position);
            funcStopAtckAnim();
            // Clearing the reference makes waitNonNull block again on the next cycle until a fresh
            // projectile is fired.
            bullet = null;
            refInforms.p_moveState = MobMoveStateGroup.General;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess() {
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition() {
        if (refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 10) return true;
        return false;
    }

    public bool isReady() {
        curDelayTime += Time.deltaTime;
        if (MAX_COOLTIME < curDelayTime) return true;

        return false;
    }

    public void FireBullet() {
        var projectileStatInitialForm = new StrMobExtrnPrjc() {
            startPoint = funcGetMuzzlePoint(),
            code = 1108601
        };
        bullet = MonsterPrjctManager.ShotPrjc(projectileStatInitialForm.code, projectileStatInitialForm);
    }

    private void PlaceDmgBox(Vector2 _startPoint) {
        var _strDmgBoxInst = new StrMobExtrnPrjc() {
            code = 1108602,
            startPoint = _startPoint,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
        };

        MonsterPrjctManager.ShotPrjc(_strDmgBoxInst.code, _strDmgBoxInst);
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        bullet = null;

        delay = null;
        waitNonNull = null;
        waitBulletActive = null;
    }
}
