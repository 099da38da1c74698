/*
 * Runs a spread attack with clip 2. Once the attack clip loops, each of 70 steps fires one
 * projectile and then waits 0.03 seconds. Each projectile starts 10 units from the mob's current
 * position, along a direction from GetStartingDirection. Afterwards it waits for the clip to end,
 * stops it, waits for idle and writes 0 to p_mainRoutineCode. isReady charges the cooldown only
 * while tracking, and CheckCondition tests the cooldown alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 얻을 데이터들 : 작은 현현 원거리 산탄
internal class HitSmallBlasphemerShotTp2 : MobAttackCollect, IMobAttackCollect
{
    // 공격 성능
    private float PROJECTILE_DAMAGE = 80f;
    private float MAX_COOLTIME = 9f;

    // 변수
    private float curCooltime;
    private int attacClipNumber = 2;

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

    public HitSmallBlasphemerShotTp2(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => funcIsLoopOverAnim("ClipSmallBlasphrAtckTp2"));
        CustomWaitUntil.AssighCondition(waitLoopingAttack, () => funcIsLoopingAnim("ClipSmallBlasphrAtckTp2"));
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

            for (int i = 0; i < 70; i++)
            {
                // Firing before the delay puts the first shot on the frame in which the looping
                // wait completes.
                Shot(GetStartingDirection());
                yield return delay;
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
        // A head start in [0, 2.7], 30 percent of 9, leaves 6.3 to 9 seconds of charging.
        curCooltime = UnityEngine.Random.Range(0f, MAX_COOLTIME * 0.3f);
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

    // 타입 2의 발사체 형성
    private void Shot(Vector2 _dir)
    {
        // targetPoint is left unset here. Lifetime is 8, push is 1 and damage is 80 × basicPower,
        // so basicPower 1 gives 80.
        var projectile = new StrMobExtrnPrjc
        {
            damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower,
            startPoint = refInforms.getCurPosition + _dir * 10f,
            punchPower = 1f,
            code =1109201,
            duration = 8
        };

        MonsterPrjctManager.ShotPrjc(projectile.code, projectile);
    }

    private Vector2 GetStartingDirection()
    {
        // Both components lie in [0, 1], so the normalized vector points into the upper right
        // quadrant before ReturnLinearTransform maps it with (-1, 1) and (1, 1).
        var x = Random.Range(0f, 1f);
        var y = Random.Range(0f, 1f);

        var value = new Vector2(x, y).normalized;
        value = DmgBoxAnemoneTp1.ReturnLinearTransform(new Vector2(-1, 1), Vector2.one, value);

        return value;
    }

    private void RunDuringDestroy()
    {
        // Runs with the mob's destroy callbacks and clears the delegates and the waits.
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
