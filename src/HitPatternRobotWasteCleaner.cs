/*
 * Places a short damage box with knockback at the muzzle and plays an effect sound. After a 0.3 s
 * wait it signals the attack animation to loop over. Cooldown lives in a single counter: isReady
 * advances it and isReadyCoolTime compares it to 0.5 s. CheckCondition adds tracking and a target
 * closer than 3 units, and isSuccess zeroes the counter.
 */
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

class HitPatternRobotWasteCleaner : MobAttackCollect, IMobAttackCollect
{
    const float DAMAGE = 3f;
    const float KNOCKBACK_POWER = 8f;
    const float MAX_COOLTIME = 0.5f;

    /// <summary> 쿨다운 타임이 돌았는가 </summary>
    bool isReadyCoolTime => MAX_COOLTIME <= curCoolTime;
    float curCoolTime;
    CustomWaitForSeconds delay = new CustomWaitForSeconds();
    public UnionDelegateVector2 funcGetMuzzlePoint;
    public UnionDelegateVoid funcPlayEfcSound;
    public UnionDelegateVoid funcLoopOverAtckAnim;

    public HitPatternRobotWasteCleaner(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        //loop event func
        attackRoutine = AttackRun();
        CustomWaitForSeconds.AssighDelayTime(delay, 0.3f);

        //provide func to refInforms
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            funcPlayEfcSound();
            PlaceDmgBox();
            yield return delay;
            funcLoopOverAtckAnim();
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        curCoolTime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        //정찰
        if (!refInforms.p_enableTrack)
            return false;

        if (isReadyCoolTime && refInforms.getNormToTaget < 3)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Adds frame time only while the counter is below MAX_COOLTIME, so it stops at the first value
    /// that reaches 0.5 s rather than growing without bound.
    /// </summary>
    public bool isReady()
    {
        if (curCoolTime >= MAX_COOLTIME)
            return false;
        else
            curCoolTime += Time.deltaTime;
        return true;
    }

    void PlaceDmgBox()
    {
        StrMobExtrnPrjc dmgBox = new StrMobExtrnPrjc();
        dmgBox.code = 1102701;
        dmgBox.damage = DAMAGE * refInforms.getMobStat.basicPower;
        dmgBox.duration = 0.2f;
        dmgBox.punchPower = KNOCKBACK_POWER;
        dmgBox.startPoint = funcGetMuzzlePoint();
        // Pushes along the line from the mob's position out through the muzzle. A muzzle at (1,0)
        // beside a mob at (0,0) knocks the player in +x.
        dmgBox.dirForPunch = funcGetMuzzlePoint() - refInforms.getCurPosition;
        MonsterPrjctManager.ShotPrjc(dmgBox.code, dmgBox);
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcGetMuzzlePoint = null;
        funcPlayEfcSound = null;
        funcLoopOverAtckAnim = null;
        delay = null;
    }
}
