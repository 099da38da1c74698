/*
 * Runs a close-range pattern that takes the mob out of play. Once tracking is enabled and the
 * target norm drops below 0.5, AttackRun stops the mob, removes it from MobLevelStatCollect and
 * ends. PlaceDmgBox separately fires a 0.1-second projectile from the mob toward the player, with
 * 30 × basicPower damage and knock-back 15. The teardown handler registered in the constructor
 * clears the inherited delegates when the mob is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternCinderLight : MobAttackCollect, IMobAttackCollect {

    private const float DAMAGE = 30;
    private const float KNOCKBACK_POWER = 15;

    public HitPatternCinderLight(MobAllRefObjectsCollect _ref) : base(_ref) {
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    /// <summary>
    /// There is no loop, so the enumerator stored once in the constructor finishes after this
    /// single pass.
    /// </summary>
    public IEnumerator AttackRun() {
        refInforms.p_moveState = MobMoveStateGroup.Stop;
        MobLevelStatCollect.RemoveMob(refInforms.getMobObject);
        refInforms.p_mainRoutineCode = 0;
        yield break;
    }

    public bool isSuccess() {
        return true; // 얼마든 다음 코드 실행하라는 말임
    }

    public bool CheckCondition() {
        if(refInforms.p_enableTrack && refInforms.getNormToTaget < 0.5f) return true; // 거리 되면 돌입
        return false;
    }

    public bool isReady() {
        // Returns false on every call, and no cooldown is tracked here.
        return false;
    }

    public void PlaceDmgBox() {
        var _atckInfor = new StrMobExtrnPrjc() {
            code = 1107101,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
            duration = 0.1f,
            punchPower = KNOCKBACK_POWER,
            startPoint = refInforms.getCurPosition,
            dirForPunch = UnionFactorRead.getPlayerPosition - refInforms.getCurPosition
        };

        MonsterPrjctManager.ShotPrjc(_atckInfor.code, _atckInfor);
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }

}
