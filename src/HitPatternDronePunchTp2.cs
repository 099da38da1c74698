/*
 * Fires a short-lived shockwave projectile from the muzzle toward the player. Its damage is scaled
 * by the mob's basicPower, and its knockback pushes along the same direction. AttackRun shows the
 * shock effect for the 0.5 s wait set up in the constructor, then hides it. CheckCondition
 * requires tracking, a finished cooldown flag and a target closer than 1.3 units.
 */
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

/// <summary>
/// 0.5초마다 전기 충격파 쇼크웨이브를 발동시킴
/// </summary>
class HitPatternDronePunchTp2 : MobAttackCollect, IMobAttackCollect
{
    private float DAMAGE = 8f;
    private float MAX_COOLTIME = 1f;
    private float KNOCKBACK_POWER = 7f;

    float curDelayTime;
    bool isReadyAttackForCoolTime;
    CustomWaitForSeconds delayTime = new CustomWaitForSeconds();
    public UnionDelegateVector2 funcGetMuzzlePoint;
    public UnionDelegateVoid funcActiveShockEfc;
    public UnionDelegateVoid funcDeActiveShockEfc;

    /// <summary>
    /// 0.5초마다 전기 충격파 쇼크웨이브를 발동시킴
    /// </summary>
    public HitPatternDronePunchTp2(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        //loop event func
        attackRoutine = AttackRun();
        CustomWaitForSeconds.AssighDelayTime(delayTime, 0.5f);

        //provide func to refInforms
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            Vector2 dir = UnionFactorRead.getPlayerPosition - funcGetMuzzlePoint();

            //데미지 넣기
            StrMobExtrnPrjc shockWave = new StrMobExtrnPrjc();
            shockWave.code = 1103402;
            // Damage scales with the mob's power: with basicPower 1.5, 8 × 1.5 gives 12 damage.
            shockWave.damage = DAMAGE * refInforms.getMobStat.basicPower;
            shockWave.dirForPunch = dir;
            shockWave.punchPower = KNOCKBACK_POWER;
            // Offsets the start half a unit toward the player. A muzzle at (0,0) and a player at
            // (3,4) give dir (3,4), normalized (0.6,0.8), so the wave starts at (0.3,0.4).
            shockWave.startPoint = funcGetMuzzlePoint() + dir.normalized * 0.5f;
            shockWave.duration = 0.1f;
            MonsterPrjctManager.ShotPrjc(shockWave.code, shockWave);

            //쇼크 이펙트 활성화
            funcActiveShockEfc();
            yield return delayTime;
            funcDeActiveShockEfc();
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        return true;
    }

    public bool CheckCondition()
    {
        if (!refInforms.p_enableTrack || !isReadyAttackForCoolTime)
            return false;

        if (refInforms.getNormToTaget < 1.3f)
            return true;
        return false;
    }

    public bool isReady()
    {
        // Accumulates frame time until more than MAX_COOLTIME (1 s) has passed, then sets
        // isReadyAttackForCoolTime, which CheckCondition reads.
        if (curDelayTime <= MAX_COOLTIME)
        {
            curDelayTime += Time.deltaTime;
            return false;
        }

        isReadyAttackForCoolTime = true;
        return false;
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcGetMuzzlePoint = null;
        funcActiveShockEfc = null;
        funcDeActiveShockEfc = null;
        delayTime = null;
    }
}
