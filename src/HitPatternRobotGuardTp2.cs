/*
 * Runs a close-range punch for a guard robot. CheckCondition needs tracking, a target within 0.7
 * and a 0.5 s cooldown counted by isReady. Each pass of AttackRun picks a punch animation from the
 * target's vertical direction, turns off knockback and waits for the animation to loop.
 * FireBullet, which the routine does not call, spawns the short-lived punch projectile, and
 * isSuccess restores knockback, movement and the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using static UnionFactorRead;
using UnityEngine;

internal class HitPatternRobotGuardTp2 : MobAttackCollect, IMobAttackCollect
{
    // main routine code == 1

    private float DAMAGE = 5f;
    private float MAX_COOLTIME = 0.5f;
    private float KNOCKBACK_POWER = 8f;

    private float curDelayTime;

    /// <summary>
    /// Shared by CheckCondition and CompareAtckQuarter. It stays true for the whole pass because
    /// curDelayTime is reset only in isSuccess.
    /// </summary>
    private bool getIsOverCoolTime
    {
        get
        {
            if (MAX_COOLTIME < curDelayTime)
            {
                return true;
            }

            return false;
        }
    }

    private int animNumber;

    public UnionDelegateBool IsLoopOverAnim;
    public UnionDelegateVoid<int> playAttackAnim;

    public UnionDelegateVector2 funcGetMuzzlePoint;

    private CustomWaitUntil waitUntilIdleAnimLoop = new CustomWaitUntil();

    public HitPatternRobotGuardTp2(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // 생성자
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        // Bound when the iterator is first stepped, and only once, so IsLoopOverAnim must be
        // assigned by then.
        CustomWaitUntil.AssighCondition(waitUntilIdleAnimLoop, () => { return IsLoopOverAnim(); });
        while (true)
        {
            CompareAtckQuarter();

            refInforms.getMobStat.isInfluencedByKnockBack = false;

            yield return waitUntilIdleAnimLoop;

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // 수행 완료 후 호출되는 함수, undo 같은 역할
        refInforms.getMobStat.isInfluencedByKnockBack = true;
        refInforms.p_moveState = MobMoveStateGroup.General;
        curDelayTime = 0;
        
        return true;
    }

    public bool CheckCondition()
    {
        // 환경을 체크하고, 조건을 만족시키면 true를 반환한다.

        if (!refInforms.p_enableTrack)
        {
            return false;
        }

        if (Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition) < 0.7f && getIsOverCoolTime)
        {
            return true;
        }

        return false;
    }

    public bool isReady()
    {
        curDelayTime += Time.deltaTime;
        
        if (MAX_COOLTIME < curDelayTime)
        {
            return true;
        }

        return false;
    }

    # region subRoutine
    private void CompareAtckQuarter()
    {
        // An absolute y above 0.3 picks animation 1, and below 0.3 picks 0. At exactly 0.3 neither
        // branch runs, so no animation plays and the move state is not set to Stop.
        if (Mathf.Abs(refInforms.getDirTarget.y) > 0.3f && getIsOverCoolTime)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            animNumber = 1;
            playAttackAnim(animNumber);
        }
        else if (Mathf.Abs(refInforms.getDirTarget.y) < 0.3f && getIsOverCoolTime)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            animNumber = 0;
            playAttackAnim(animNumber);
        }

    }
    #endregion

    public void FireBullet()
    {
        // No speed or target point is given, only a 0.1 duration at the muzzle. The knockback
        // points up and toward the facing side; with facing 1 it is (0.707, 0.707).
        StrMobExtrnPrjc mobExtrnPrjc = new StrMobExtrnPrjc()
        {
            code = 1102501,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
            duration = 0.1f,
            punchPower = KNOCKBACK_POWER,
            dirForPunch = new Vector2(refInforms.getSignForRotationY, 1).normalized,
            startPoint = funcGetMuzzlePoint()
        };

        MonsterPrjctManager.ShotPrjc(mobExtrnPrjc.code, mobExtrnPrjc);
    }

    #region dispose field

    /// <summary>
    /// Afterwards IsLoopOverAnim and the wait are null, so AttackRun must not be stepped again.
    /// </summary>
    void RunDuringDestroy()
    {
        // apply subject
        damageBoxAvailableFunc = null;

        reInitialzationFunc = null;

        animFunc = null;

        IsLoopOverAnim = null;
        playAttackAnim = null;

        waitUntilIdleAnimLoop = null;
    }
    #endregion
}
