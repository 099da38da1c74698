/*
 * Drives an arrow drop for the second-phase researcher on a 3.5-second cooldown. AttackRun starts
 * no animation itself. CheckCondition picks and starts one of two drop animations from the
 * player's side, and the routine only waits for it to loop, ends it, waits for idle and resets the
 * main routine code. FireArrow is a public helper that sends one projectile request from a given
 * start point toward the player.
 */
using System.Collections;
using UnityEngine;

internal class HitBossSPResearcherDrop : MobAttackCollect, IMobAttackCollect
{
    private const float MAX_COOLTIME = 3.5f;
    private const float ARROW_DAMAGE = 20f;
    private const float ARROW_SPEED = 20f;

    private float curCooltime = 0.0f;

    private CustomWaitUntil waitLoopStartForDropAnim = new CustomWaitUntil();
    private CustomWaitUntil waitLoopStartForIdleAnim = new CustomWaitUntil();

    public UnionFactorRead.UnionDelegateBool isLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool isLoopingDropAnim;
    public UnionFactorRead.UnionDelegateVoid runDropType1;
    public UnionFactorRead.UnionDelegateVoid runDropType2;
    public UnionFactorRead.UnionDelegateVoid runAnimOver;

    public HitBossSPResearcherDrop(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitLoopStartForDropAnim, () => isLoopingDropAnim());
        CustomWaitUntil.AssighCondition(waitLoopStartForIdleAnim, () => isLoopingIdleAnim());

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // Because no animation is started here, this wait depends on CheckCondition having
            // already called runDropType1 or runDropType2.
            yield return waitLoopStartForDropAnim;
            runAnimOver();
            yield return waitLoopStartForIdleAnim;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // Cleared here, so the next drop needs another 3.5 seconds of charge through isReady.
        curCooltime = 0.0f;
        return true;
    }

    public bool CheckCondition()
    {
        float minHp = refInforms.getMobStat.minHpPermitted;

        // CheckCondition returns true and starts an animation as a side effect once the cooldown is
        // charged, so it must be called only when the attack will really run.
        if (curCooltime < MAX_COOLTIME) return false;

        // A player to the right picks type 2. A player level with or to the left of the boss,
        // equal x included, picks type 1.
        if (UnionFactorRead.player.transform.position.x > refInforms.getCurPosition.x)
        {
            runDropType2();
            return true;
        }
        else
        {
            runDropType1();
            return true;
        }
    }

    public bool isReady()
    {
        // The cooldown is charged here and checked in CheckCondition.
        if (curCooltime < MAX_COOLTIME) curCooltime += Time.deltaTime;

        return false;
    }

    /// <summary>
    /// Callers supply the start point, and the target is the player's position at the moment of the
    /// call.
    /// </summary>
    public void FireArrow(Vector2 _startPoint)
    {
        StrMobExtrnPrjc strPrjc = new StrMobExtrnPrjc
        {
            code = 16100101,  // 몬스터 투사체 발사 코드
            damage = ARROW_DAMAGE,  // 데미지
            Speed = ARROW_SPEED,  // 투사체의 속도
            startPoint = _startPoint,  // startPoint의 위치
            targetPoint = UnionFactorRead.getPlayerPosition,  // 타켓의 위치
            duration = 1f
        };

        MonsterPrjctManager.ShotPrjc(strPrjc.code, strPrjc);  // 투사체 발사
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        isLoopingIdleAnim = null;
        isLoopingDropAnim = null;
        runDropType1 = null;
        runDropType2 = null;
        runAnimOver = null;
        waitLoopStartForDropAnim = null;
        waitLoopStartForIdleAnim = null;
    }
}
