/*
 * Stops the mob and plays its attack animation until the attack clip has looped over. It then
 * stops the animation and waits for the idle loop before clearing the routine code. Both waits are
 * CustomWaitUntil objects bound in the constructor to the animation delegates. RunAttack builds an
 * upward-pushing projectile at the muzzle with damage scaled by basicPower. isReady fills
 * curDelayTime up to 1 s, CheckCondition also needs tracking and a player closer than 1.8 units,
 * and isSuccess resets the timer.
 */
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

class HitPatternScrapRecklessTp1 : MobAttackCollect, IMobAttackCollect
{
    private float DAMAGE = 35f;
    private float MAX_COOLTIME = 1f;
    private float KNOCKBACK = 5f;

    float curDelayTime;
    CustomWaitUntil waitOverAtck = new CustomWaitUntil();
    CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();
    public UnionDelegateVoid funcPlayAnim;
    public UnionDelegateVoid funcStopAnim;
    public UnionDelegateBool funcisLoopingIdle;
    public UnionDelegateBool funcisLoopOverAtck;
    public UnionDelegateVector2 funcGetMuzzlePoint;

    public HitPatternScrapRecklessTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        //loop event func
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitOverAtck,
            () => funcisLoopOverAtck());
        CustomWaitUntil.AssighCondition(waitLoopingIdle,
            () => funcisLoopingIdle());

        //provide func to refInforms
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            funcPlayAnim();
            yield return waitOverAtck;
            funcStopAnim();
            yield return waitLoopingIdle;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // Undoes the Stop state that AttackRun sets at the start of each pass.
        refInforms.p_moveState = MobMoveStateGroup.General;
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        float absTargetPosX = refInforms.getNormToPlayer;

        if (refInforms.p_enableTrack && curDelayTime >= MAX_COOLTIME && absTargetPosX < 1.8f)
            return true;
        else
            return false;
    }

    public bool isReady()
    {
        // Stops accumulating once the cooldown is reached, so the timer holds at the first value
        // of at least 1 s.
        if (curDelayTime >= MAX_COOLTIME)
            return true;

        curDelayTime += Time.deltaTime;
        return false;
    }

    public void RunAttack()
    {
        //위쪽 샷건 공격
        StrMobExtrnPrjc prjc = new StrMobExtrnPrjc();
        prjc.code = 1100601;
        prjc.damage = DAMAGE * refInforms.getMobStat.basicPower;
        prjc.duration = 0.1f;
        prjc.punchPower = KNOCKBACK;
        prjc.startPoint = funcGetMuzzlePoint();
        // The knockback points straight up, whichever side the player is on.
        prjc.dirForPunch = Vector2.up;
        MonsterPrjctManager.ShotPrjc(prjc.code, prjc);
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcisLoopingIdle = null;
        funcisLoopOverAtck = null;
        waitOverAtck = null;
        waitLoopingIdle = null;
        funcPlayAnim = null;
        funcStopAnim = null;
        funcGetMuzzlePoint = null;
    }
}
