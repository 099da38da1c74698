/*
 * Spawns a companion creature with a shield that follows this mob. Each pass of AttackRun spawns
 * creature -3 at the mob's position. It then links the mob to the first child's shield component
 * through standardMob. Entry needs only tracking and more than 6 seconds since isSuccess last
 * reset the timer, with no range check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternStatueStrgorTp2 : MobAttackCollect, IMobAttackCollect {

    private const float MAX_COOLTIME = 6;
    private float curDelayTime;

    public HitPatternStatueStrgorTp2(MobAllRefObjectsCollect _ref) : base(_ref) {
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    public IEnumerator AttackRun() {
        while(true) {
            // GetChild(0) and GetComponent assume the spawned object's first child carries
            // mAnimtrShieldForStrgor.
            MonsterCreatureManager.Spawn(-3, refInforms.getCurPosition).transform.GetChild(0).GetComponent<mAnimtrShieldForStrgor>().standardMob = refInforms.getMobObject;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess() {
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition() {
        // Distance is not checked, so a spawn can start at any range once tracking is on.
        if(refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME ) return true; // 거리 되면 돌입
        return false;
    }

    public bool isReady() {
        curDelayTime += Time.deltaTime;
        if(MAX_COOLTIME < curDelayTime) return true;

        return false;
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }

}
