/*
 * Runs a targeted strike near the player. AttackRun stops the mob, picks a spot within ±0.5 on
 * each axis of the target's current position, plays the attack and waits until the named clip is
 * over. FireAttack spawns the hit at the spot stored at the start, so the strike lands where the
 * target was, not where it is when fired. isSuccess restores movement and resets the 2-second
 * cooldown, and the target must be within 6 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternStatueFaceTp1 : MobAttackCollect, IMobAttackCollect {

    private const float DAMAGE = 9;
    private const float MAX_COOLTIME = 2;
    private float curDelayTime;
    private Vector2 startPosition;
    private CustomWaitUntil waitUntil = new CustomWaitUntil();
    public UnionFactorRead.UnionDelegateBool<string> funcCheckIsAnimOver;

    public HitPatternStatueFaceTp1(MobAllRefObjectsCollect _ref) : base(_ref) {
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitUntil, delegate () { return funcCheckIsAnimOver("ClipAtckTp1StatueFace"); });
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() {
        while(true) {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            // For example, a target at (4, 1) with an offset of (-0.3, 0.2) gives a strike point
            // of (3.7, 1.2).
            var randomVector = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));
            startPosition = refInforms.getCurTargetPosition + randomVector;
            animFunc();
            yield return waitUntil;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess() {
        // Movement is restored here rather than at the end of AttackRun, so the mob stays stopped
        // until the success callback runs.
        refInforms.p_moveState = MobMoveStateGroup.General;
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition() {
        if (!refInforms.p_enableTrack) return false;
        if (curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 6) return true; // 거리 되면 돌입
        return false;
    }

    public bool isReady() {
        curDelayTime += Time.deltaTime;
        if(MAX_COOLTIME < curDelayTime) return true;
        return false;
    }

    /// <summary>
    /// No field here sets startPosition apart from AttackRun, so this must follow the AttackRun
    /// step that sets it.
    /// </summary>
    public void FireAttack() {
        var projectileStatInitialForm = new StrMobExtrnPrjc() {
            startPoint = startPosition,
            code = 1108401,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
        };
        MonsterPrjctManager.ShotPrjc(projectileStatInitialForm.code, projectileStatInitialForm);
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcCheckIsAnimOver = null;
    }

}
