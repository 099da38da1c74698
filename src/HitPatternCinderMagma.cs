/*
 * Runs a charged, ranged attack with a cooldown. isReady counts frame time up to 5 seconds and
 * then raises isReadyTime, which CheckCondition needs along with tracking and a target norm of at
 * most 6. AttackRun plays the charge animation with movement stopped and knock-back ignored. It
 * waits until the animation is looping, captures the muzzle point, then waits for the loop to end.
 * ShotProjectile fires from that captured point, nudged next to nearby ground. isSuccess restores
 * movement and knock-back and clears the cooldown state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternCinderMagma : MobAttackCollect, IMobAttackCollect {

    private const float DAMAGE = 20;
    private const float MAX_COOLTIME = 5;
    private const float MAX_RANGE = 6;
    private const float KNOCKBACK_POWER = 8;

    public UnionFactorRead.UnionDelegateVoid PlayAttackAnim; // 애니메이션 조종함
    public UnionFactorRead.UnionDelegateVoid StopAttackAnim; // 애니메이션 조종함
    public UnionFactorRead.UnionDelegateBool isLoopOverAttackAnim; // 애니메이션 조종함
    public UnionFactorRead.UnionDelegateBool isLoopingAttackAnim; // 애니메이션 조종함
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;

    private float curDelay;
    /// <summary>
    /// Set only by isReady and cleared by RunAfterAttack, so CheckCondition can pass at most once
    /// per cooldown.
    /// </summary>
    private bool isReadyTime = false;
    private Vector2 curMuzzlePoint = new Vector2();
    private float curRotation = 0;
    private CustomWaitUntil waitLoopingAtck = new CustomWaitUntil();
    private CustomWaitUntil waitLoopOverAtck = new CustomWaitUntil();


    public HitPatternCinderMagma(MobAllRefObjectsCollect _ref) : base(_ref) {
        attackRoutine = AttackRun();
        // Both waits read the animation delegates, so those must be assigned before AttackRun
        // first reaches them.
        CustomWaitUntil.AssighCondition(waitLoopingAtck, delegate () { return isLoopingAttackAnim(); });
        CustomWaitUntil.AssighCondition(waitLoopOverAtck, delegate () { return isLoopOverAttackAnim(); });
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() {
        // Loops so that the single enumerator built in the constructor can be resumed for every
        // later attack.
        while(true) {
            RunBeforeAttack();
            yield return waitLoopingAtck;
            // Captured once the loop starts, so ShotProjectile uses this position rather than the
            // muzzle's position at the moment of firing.
            curMuzzlePoint = funcGetMuzzlePoint();
            yield return waitLoopOverAtck;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess() {
        // RunAfterAttack runs here, so knock-back and movement stay disabled until this is called
        // after the run.
        RunAfterAttack();
        return true; // 얼마든 다음 코드 실행하라는 말임
    }

    public bool CheckCondition() {
        if(isReadyTime && refInforms.p_enableTrack && refInforms.getNormToTaget <= MAX_RANGE) return true; // 거리 되면 돌입
        return false;
    }

    public bool isReady() {
        // curDelay grows by Time.deltaTime only while below 5 and is zeroed the moment it reaches
        // 5. isReadyTime keeps readiness latched until RunAfterAttack clears it.
        if(curDelay >= MAX_COOLTIME) {
            isReadyTime = true;
            curDelay = 0;
            return true;
        }
        curDelay += Time.deltaTime;
        return false;
    }
    public void ShotProjectile() { // 투사체 날림
        CheckSideSpace(ref curMuzzlePoint);

        // Damage scales with the mob's basicPower; for example, 20 × 1.5 = 30. The shot starts 0.5
        // above the adjusted muzzle point.
        var projectileStatInitialForm = new StrMobExtrnPrjc() {
            code = 1107201,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
            dirForPunch = Vector2.up,
            punchPower = KNOCKBACK_POWER,
            startPoint = curMuzzlePoint + Vector2.up * 0.5f, // 적 머리 위에서 출발
            duration = 1.2f,
            rotation = new Vector3(0,0,curRotation)
        };

        MonsterPrjctManager.ShotPrjc(projectileStatInitialForm.code, projectileStatInitialForm);
    }

    private void RunBeforeAttack() {
        PlayAttackAnim(); // 애니메이션 재생 : 차지 애니메이션
        // Turns off knock-back for the duration of the charge. RunAfterAttack turns it back on.
        refInforms.getMobStat.isInfluencedByKnockBack = false;
        refInforms.p_moveState = MobMoveStateGroup.Stop;
    }

    private void RunAfterAttack() {
        StopAttackAnim(); // 애니메이션 중지
        refInforms.getMobStat.isInfluencedByKnockBack = true;
        refInforms.p_moveState = MobMoveStateGroup.General;
        curDelay = 0;
        isReadyTime = false;
    }

    private bool CheckSideSpace(ref Vector2 _resultVector) {
        // Walks angles in 30° steps. When the sign is -1 the angles are 30, 60 … 330; when it is 1
        // they are 150, 120 … 0 … -330. The search stops at the first offset whose short upward
        // ray hits ground or platform.
        for(float i = refInforms.getSignForRotationY == -1 ? 30 : 150; Mathf.Abs(i) < 360; i += 30 * -refInforms.getSignForRotationY) {
            var angle = Mathf.Sin(i * Mathf.Deg2Rad);
            var vec2 = new Vector2(Mathf.Cos(i * Mathf.Deg2Rad), angle).normalized;
            var _hit = Physics2D.Raycast(_resultVector + vec2, Vector2.up, 0.5f, 1 << UnionFactorRead.getLayerNumberInforms.forGround | 1 << UnionFactorRead.getLayerNumberInforms.flatform);
            Debug.DrawRay(_resultVector, vec2 * 1, Color.blue, 0.5f);
            if(_hit.transform != null) {
                // Moves the muzzle by one unit toward the first offset that found a surface. If no
                // ray hits, the point is left unchanged.
                _resultVector += vec2;
                return true;
            }
        }
        return false;
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        PlayAttackAnim = null;
        StopAttackAnim = null;
        isLoopOverAttackAnim = null;
        funcGetMuzzlePoint = null;
        isLoopingAttackAnim = null;

        waitLoopingAtck = null;
        waitLoopOverAtck = null;
    }

}
