/*
 * Runs a barrage attack with clip 1. Once the attack clip loops, each of 70 steps waits 0.03
 * seconds and fires two projectiles from random points 30 units around the muzzle toward it, 140
 * in all. Then it waits for the clip to finish, stops it, waits for idle and writes 0 to
 * p_mainRoutineCode. isReady charges the cooldown only while the target is tracked, and
 * CheckCondition checks the cooldown alone. GetLaserDamage and GetTickDelay expose a power-scaled
 * damage and a fixed tick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 얻을 데이터들 : 작은 현현 저격
internal class HitSmallBlasphemerShotTp1 : MobAttackCollect, IMobAttackCollect
{
    private const float PROJECTILE_DAMAGE = 60f;
    private const float MAX_COOLTIME = 10f;
    private const float PROJECTILE_SPEED = 11f;
    private const float LASER_DAMAGE = 35f;
    private const float TICK_DELAY = 0.25f;

    private int attacClipNumber = 1;

    private float curCooltime;

    // 필요한 함수들
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingAnim;
    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;

    // 코루틴
    private CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    private CustomWaitUntil waitLoopingAttack = new CustomWaitUntil();
    private CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();
    private CustomWaitForSeconds delay = new CustomWaitForSeconds();

    public HitSmallBlasphemerShotTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => funcIsLoopOverAnim("ClipSmallBlasphrAtckTp1"));
        CustomWaitUntil.AssighCondition(waitLoopingAttack, () => funcIsLoopingAnim("ClipSmallBlasphrAtckTp1"));
        CustomWaitUntil.AssighCondition(waitLoopingIdle, () => funcIsLoopingAnim("ClipSmallBlasphrIdle"));
        CustomWaitForSeconds.AssighDelayTime(delay, 0.03f);

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            funcPlayAttackAnim(attacClipNumber);

            yield return waitLoopingAttack;

            // 70 steps at 0.03 seconds make about 2.1 seconds of firing.
            for (int i = 0; i < 70; i++)
            {
                yield return delay;
                var _tooCloseStart = GetRandomDirection() * 30f;
                // The two shots of a pair differ in punchPower, 1 and -1, and each gets its own
                // random start.
                Shot(_tooCloseStart, 1f);
                _tooCloseStart = GetRandomDirection() * 30f;
                Shot(_tooCloseStart, -1f);
            }

            yield return waitLoopOverAttack;

            funcStopAttackAnim();

            yield return waitLoopingIdle;

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public bool isSuccess()
    {
        // A head start in [0, 2] leaves 8 to 10 seconds of tracked time before the next attack.
        curCooltime = UnityEngine.Random.Range(0f, 2f);
        return true;
    }

    public bool CheckCondition()
    {
        if (curCooltime >= MAX_COOLTIME)
            return true;
        return false;
    }

    public bool isReady()
    {
        if (refInforms.p_enableTrack && curCooltime < MAX_COOLTIME)
            curCooltime += Time.deltaTime;
        return false;
    }

    public float GetLaserDamage()
    {
        // Scales with power, so basicPower 1.5 gives 52.5.
        return LASER_DAMAGE * refInforms.getMobStat.basicPower;
    }

    public float GetTickDelay()
    {
        return TICK_DELAY;
    }

    private void Shot(Vector2 _dir, float value)
    {
        // PROJECTILE_SPEED, which is 11, goes into duration. The projectile flies from the muzzle
        // plus _dir to the muzzle itself, with damage 60 × basicPower.
        var projectile = new StrMobExtrnPrjc
        {
            duration = PROJECTILE_SPEED,
            startPoint = funcGetMuzzlePoint() + _dir,
            targetPoint = funcGetMuzzlePoint(),
            damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower,
            code = 1108801,

            punchPower = value

        };
        MonsterPrjctManager.ShotPrjc(projectile.code, projectile);
    }

    private Vector2 GetRandomDirection()
    {
        // Each axis is uniform in [-1, 1] before normalizing, so the result is a unit vector whose
        // angles lean toward the diagonals.
        return new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        funcIsLoopOverAnim = null;
        funcIsLoopingAnim = null;
        funcStopAttackAnim = null;
        funcPlayAttackAnim = null;

        waitLoopOverAttack = null;
        waitLoopingIdle = null;
        waitLoopingAttack = null;
    }
}
