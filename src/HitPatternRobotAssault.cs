/*
 * Aims a three-projectile spread at the target for a robot. Each pass of AttackRun stops movement
 * and sorts the target direction into one of three height bands in RunAttackQuarter. For the lower
 * two bands it plays the matching attack animation and waits for it to end; AttackRun itself never
 * calls FireBullet, which reads the dirForShot stored by RunAttackQuarter. CheckCondition needs
 * tracking, a 0.5 s cooldown counted by isReady, a target nearer than 5 and the robot facing it.
 * isSuccess restores movement and resets the cooldown.
 */
using System.Collections;
using static UnionFactorRead;
using UnityEngine;

internal class HitPatternRobotAssault : MobAttackCollect, IMobAttackCollect
{
    // main routine code == 1


    private float PROJECTILE_DAMAGE = 5f;


    private float MAX_COOLTIME = 0.5f;
    private float PROJECTILESPEED = 4.55f;

    private float curDelayTime;

    /// <summary>
    /// Set by RunAttackQuarter: 0 is direct, 1 is up, 2 is up top. Values 0 and 1 are passed
    /// straight through as the animation index.
    /// </summary>
    private int AtckType;

    private Vector2 dirForShot;

    public UnionDelegateBool IsAttackAnimOver;
    public UnionDelegateBool IsIdleAnimLooping;
    public UnionDelegateVoid<int> playAttackAnim;

    public UnionDelegateVector2 funcGetMuuzlePoint;

    private CustomWaitUntil waitUntilIdleAnimLoop = new CustomWaitUntil();
    private CustomWaitUntil waitUntilAttackAnimOver = new CustomWaitUntil();

    public HitPatternRobotAssault(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // 생성자
        attackRoutine = AttackRun();

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        // These conditions are bound when the iterator is first stepped, not in the constructor.
        // Because the loop never exits, they are bound only once, and both delegates must be
        // assigned by then.
        CustomWaitUntil.AssighCondition(waitUntilIdleAnimLoop, () => { return IsIdleAnimLooping(); });
        CustomWaitUntil.AssighCondition(waitUntilAttackAnimOver, () => { return IsAttackAnimOver(); });
        while (true)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            RunAttackQuarter();

            // Band 2 plays no animation, so that pass ends in the same frame.
            if (AtckType < 2)
            {
                playAttackAnim(AtckType);
                yield return waitUntilAttackAnimOver;
            }

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // 수행 완료 후 호출되는 함수, undo 같은 역할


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

        // Mathf.Sign returns 1 for 0, so a target straight above counts as being on the right.
        if (MAX_COOLTIME < curDelayTime && refInforms.getNormToTaget < 5f && refInforms.getSignForRotationY == Mathf.Sign(refInforms.getDirTarget.x))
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

    /// <summary>
    /// The first line keeps the vertical part of the aim but forces the horizontal part to the
    /// facing side, so the spread is always thrown toward where the robot faces.
    /// </summary>
    public void FireBullet()
    {
        // attackAnim에서 function을 실행할 것이다.
        dirForShot.x = Mathf.Abs(dirForShot.x) * Mathf.Sign(refInforms.getSignForRotationY);

        StrMobExtrnPrjc mobExtrnPrjc;

        mobExtrnPrjc = new StrMobExtrnPrjc()
        {
            code = 1102101,
            damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower,
            Speed = PROJECTILESPEED,
            startPoint = funcGetMuuzlePoint(),
            targetPoint = funcGetMuuzlePoint() + dirForShot
        };

        MonsterPrjctManager.ShotPrjc(mobExtrnPrjc.code, mobExtrnPrjc);

        // Rotating dirForShot by 90° either way and scaling by 0.2 gives the side shots. For
        // dirForShot (1, 0), the three targets are the muzzle plus (1, 0), (1, 0.2) and (1, -0.2),
        // about 11° apart.
        mobExtrnPrjc = new StrMobExtrnPrjc()
        {
            code = 1102101,
            damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower,
            Speed = PROJECTILESPEED,
            startPoint = funcGetMuuzlePoint(),
            targetPoint = funcGetMuuzlePoint() + dirForShot + new Vector2(-dirForShot.y, dirForShot.x) * 0.2f
        };

        MonsterPrjctManager.ShotPrjc(mobExtrnPrjc.code, mobExtrnPrjc);

        mobExtrnPrjc = new StrMobExtrnPrjc()
        {
            code = 1102101,
            damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower,
            Speed = PROJECTILESPEED,
            startPoint = funcGetMuuzlePoint(),
            targetPoint = funcGetMuuzlePoint() + dirForShot + new Vector2(dirForShot.y, -dirForShot.x) * 0.2f
        };

        MonsterPrjctManager.ShotPrjc(mobExtrnPrjc.code, mobExtrnPrjc);
    }

    private void RunAttackQuarter()
    {
        // Bands by y of the normalized direction: (-0.1, 0.3) gives 0, [0.3, 0.8] gives 1, and
        // anything else, including y ≤ -0.1, gives 2. For example, (0.6, 0.8) gives 1 and (0.8,
        // -0.6) gives 2.
        dirForShot = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

        // direct
        if (Mathf.Abs(dirForShot.y) < 0.3f && dirForShot.y > -0.1f)
        {
            AtckType = 0;
        }
        // up
        else if (dirForShot.y >= 0.3f && dirForShot.y <= 0.8f)
        {
            AtckType = 1;
        }
        // up top
        else
        {
            AtckType = 2;
        }
    }

    #region dispose field

    void RunDuringDestroy()
    {
        // apply subject
        damageBoxAvailableFunc = null;

        reInitialzationFunc = null;

        animFunc = null;

        IsAttackAnimOver = null;
        IsIdleAnimLooping = null;

        waitUntilIdleAnimLoop = null;
        waitUntilAttackAnimOver = null;
        
        playAttackAnim = null;
    }
    #endregion
}
