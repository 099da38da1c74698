/*
 * Fires three projectiles, 0.25 seconds apart, from a point 0.4 above the mob. AttackRun reuses
 * one CustomWaitForSeconds of 0.25 seconds between shots and after the last, so a volley takes
 * about 0.75 seconds before the routine code resets. Entry needs tracking, more than 0.25 seconds
 * since isSuccess last reset the timer, and the target within 4 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternStatueStrgorTp1 : MobAttackCollect, IMobAttackCollect {

    private const float DAMAGE = 35;
    private const float MAX_COOLTIME = 0.25f;
    private float curDelayTime;
    private CustomWaitForSeconds delay = new CustomWaitForSeconds();

    public HitPatternStatueStrgorTp1(MobAllRefObjectsCollect _ref) : base(_ref) {
        CustomWaitForSeconds.AssighDelayTime(delay, 0.25f);
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    public IEnumerator AttackRun() {
        while(true) {
            FireBullet();
            // The same delay object is yielded each time, so all three gaps are 0.25 seconds.
            yield return delay;
            FireBullet();
            yield return delay;
            FireBullet();
            yield return delay;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess() {
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition() {
        if(refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 4) return true; // 거리 되면 돌입
        return false;
    }

    public bool isReady() {
        curDelayTime += Time.deltaTime;
        if(MAX_COOLTIME < curDelayTime) return true;

        return false;
    }

    public void FireBullet() {
        // Each shot carries 35 × basicPower damage; for example, 35 × 2 = 70.
        var _strProjPerProj = new StrMobExtrnPrjc() {
            startPoint = refInforms.getCurPosition + Vector2.up * 0.4f,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
            code = 1108301
        };

        MonsterPrjctManager.ShotPrjc(_strProjPerProj.code, _strProjPerProj);
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        delay = null;
    }

}
