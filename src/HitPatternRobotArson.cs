/*
 * Drives a fire attack. The mob stops, plays its attack clip and waits until the attack loop is
 * running. It then fires bullets every 0.08 s while tracking, and knockback is disabled for that
 * whole phase. Finally it stops the clip and waits for the idle loop before restoring general
 * movement. isReady counts a 3 s cooldown that isSuccess resets, and CheckCondition asks for
 * tracking with the player closer than 4.2 units.
 */
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

class HitPatternRobotArson : MobAttackCollect, IMobAttackCollect
{
    private float PROJECTILE_DAMAGE = 4f;
    private float PROJECTILE_SPEED = 27f;
    private float MAX_COOLTIME = 3f;
    private float MAX_DURATION = 6f;
    private float MIN_DURATION = 3f;

    float curDelayTime;
    float curDurationTime;
    public UnionDelegateVoid funcPlayAtckClip;
    public UnionDelegateVoid funcStopAtckClip;
    CustomWaitUntil waitUntilAtck = new CustomWaitUntil();
    public UnionDelegateBool<string> funcIsLoopIdle;
    public UnionDelegateBool<string> funcIsLoopAtck;
    CustomWaitUntil waitUntildle = new CustomWaitUntil();
    public UnionDelegateVector2 funcGetMuzzlePoint;
    CustomWaitForSeconds delayTest = new CustomWaitForSeconds();

    public HitPatternRobotArson(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        //wait until attak or not
        CustomWaitUntil.AssighCondition(waitUntilAtck,
            () => funcIsLoopAtck("ClipArsonRobotAtckLoop"));
        CustomWaitUntil.AssighCondition(waitUntildle,
            () => funcIsLoopIdle("ClipArsonRobotIdle"));
        CustomWaitForSeconds.AssighDelayTime(delayTest, 0.08f);

        //loop event func
        attackRoutine = AttackRun();

        //provide func to refInforms
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            //공격 시작시 이동 정지
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            funcPlayAtckClip();
            yield return waitUntilAtck;

            //불 발사
            refInforms.getMobStat.isInfluencedByKnockBack = false;
            refInforms.p_moveState = MobMoveStateGroup.Track;
            // Keeps firing for at least MIN_DURATION. After that it continues only while the sign
            // from getSignForRotationY matches the target's side, and never past MAX_DURATION. At
            // 0.08 s per shot that is at least 38 shots (38 × 0.08 = 3.04) and at most about 75.
            while ((curDurationTime < MIN_DURATION || Mathf.Sign(refInforms.getDirTarget.x) == refInforms.getSignForRotationY) && curDurationTime < MAX_DURATION)
            {
                FireBullet();
                yield return delayTest;
                // Counts the nominal wait rather than real time, so durations are measured in shot
                // steps.
                curDurationTime += 0.08f;
            }

            //불 발사 중지
            curDurationTime = 0;
            funcStopAtckClip();
            yield return waitUntildle;
            refInforms.getMobStat.isInfluencedByKnockBack = true;
            refInforms.p_moveState = MobMoveStateGroup.General;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        if (refInforms.p_enableTrack && refInforms.getNormToPlayer < 4.2f)
            return true;
        else
            return false;
    }

    public bool isReady()
    {
        curDelayTime += Time.deltaTime;
        if (MAX_COOLTIME < curDelayTime)
            return true;
        else
            return false;
    }

    void FireBullet()
    {
        Vector2 diagonal = Vector2.up * (refInforms.getDirTarget.y + Random.Range(-0.4f, 0.2f));
        StrMobExtrnPrjc bullet = new StrMobExtrnPrjc();
        bullet.code = 1102601;
        bullet.damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower;
        bullet.Speed = PROJECTILE_SPEED;
        // Lowers the start point by a random 0 to 0.4 below the muzzle, so successive shots spread
        // vertically.
        bullet.startPoint = funcGetMuzzlePoint() + Vector2.down * Random.Range(0f, 0.4f);
        //타겟 지점에 따른 발사 방향 결정, 대각선 사격 시에 더 명중시키기 어렵게 만듬
        bullet.targetPoint = (Vector2.right * Mathf.Abs(refInforms.getDirTarget.x) * refInforms.getSignForRotationY + diagonal).normalized;
        bullet.duration = 0.7f;
        MonsterPrjctManager.ShotPrjc(bullet.code, bullet);
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcPlayAtckClip = null;
        funcStopAtckClip = null;
        funcIsLoopIdle = null;
        funcIsLoopAtck = null;
        funcGetMuzzlePoint = null;
        waitUntilAtck = null;
        waitUntildle = null;
    }
}
