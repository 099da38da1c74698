/*
 * Runs a charging dash. AttackRun stops normal movement and knockback and plays the rush
 * animation. Once the rush loop runs, it enables FixedDash, which refInforms calls every update to
 * drive the rigidbody horizontally. The dash lasts until the downward raycast from
 * funcGetEndPoint() hits ground. The routine then waits for idle, holds a 3 s stun and clears the
 * routine code. isSuccess restores movement, speed and knockback and resets the timers, and
 * RunWhenMobDeath undoes the dash state if the mob dies mid-attack.
 */
using UnityEngine;
using System.Collections;
using static UnionFactorRead;

class HitPatternScrapRecklessTp2 : MobAttackCollect, IMobAttackCollect
{
    public const float DAMAGE = 50f;
    public const float MAX_COOLTIME = 5f;
    public const float KNOCKBACK = 9f;

    float curDelayTime;
    float stunTime;
    bool enableFixedDash;
    public UnionDelegateVoid funcPlayAnim;
    public UnionDelegateVoid funcStopAnim;
    CustomWaitUntil waitForLoopingRush = new CustomWaitUntil();
    CustomWaitUntil waitForLoopStartIdle = new CustomWaitUntil();
    public UnionDelegateBool funcIsLoopingRush;
    public UnionDelegateBool funcIsLoopStartIdle;
    public UnionDelegateVector2 funcGetEndPoint;

    public HitPatternScrapRecklessTp2(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        //loop event func
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitForLoopingRush,
            () => funcIsLoopingRush());
        CustomWaitUntil.AssighCondition(waitForLoopStartIdle,
            () => funcIsLoopStartIdle());

        //provide func to refInforms
        refInforms.funcsRunUpdate += FixedDash;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
        refInforms.funcsRunAfterDeath += RunWhenMobDeath;
    }

    public IEnumerator AttackRun()
    {
        // These resets run only when the iterator first starts. Later passes of the loop rely on
        // isSuccess to zero stunTime and curDelayTime.
        stunTime = 0;
        curDelayTime = 0;
        enableFixedDash = false;
        while (true)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            refInforms.getMobMove.moveAvailable = false;
            refInforms.getMobStat.isInfluencedByKnockBack = false;
            funcPlayAnim();
            yield return waitForLoopingRush;
            enableFixedDash = true;
            yield return waitForLoopStartIdle;

            // Counts the stun in real frame time, yielding once per frame until 3 s have passed.
            while (stunTime < 3)
            {
                stunTime += Time.deltaTime;
                yield return null;
            }

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        refInforms.getMobStat.isInfluencedByKnockBack = true;
        refInforms.p_speedFigures = 1;
        refInforms.p_moveState = MobMoveStateGroup.General;
        refInforms.getMobMove.moveAvailable = true;
        stunTime = 0;
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        float absTargetPosX = refInforms.getNormToPlayer;

        // Besides range and cooldown, the sign from getSignForRotationY must match the side the
        // target is on before a dash starts.
        if (refInforms.p_enableTrack && curDelayTime >= MAX_COOLTIME && absTargetPosX < 10 &&
            refInforms.getSignForRotationY == Mathf.Sign(refInforms.getDirTarget.x))
            return true;
        else
            return false;
    }

    public bool isReady()
    {
        if (curDelayTime >= MAX_COOLTIME)
            return true;

        curDelayTime += Time.deltaTime;
        return false;
    }

    public bool IsCollisionToGround()
    {
        // Casts downward from funcGetEndPoint() for the collider height, hitting only the ground
        // layer selected by the 1 << layer mask.
        if (Physics2D.Raycast(funcGetEndPoint(), Vector2.down, refInforms.getColliderHeight, 1 << getLayerNumberInforms.forGround))
            return true;
        else
            return false;
    }

    public float GetDamage()
    {
        return DAMAGE * refInforms.getMobStat.basicPower;
    }

    public float GetKnockBack()
    {
        return KNOCKBACK;
    }

    void FixedDash()
    {
        if (enableFixedDash)
        {
            if (!IsCollisionToGround())
            {
                refInforms.p_speedFigures = 4f;
                // Keeps the vertical velocity and replaces the horizontal one. For example,
                // getSpeed 2 with sign −1 gives 4 × 2 × −1 = −8.
                refInforms.getMobRigid.velocity = new Vector2(refInforms.p_speedFigures * refInforms.getSpeed * refInforms.getSignForRotationY, refInforms.getMobRigid.velocity.y);
            }
            else
            {
                // Clearing the flag first means the stop animation is requested only once per
                // dash.
                enableFixedDash = false;
                funcStopAnim();
            }
        }
    }

    void RunWhenMobDeath()
    {
        enableFixedDash = false;
        refInforms.p_speedFigures = 1f;
        refInforms.getMobMove.moveAvailable = true;
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopingRush = null;
        funcPlayAnim = null;
        funcIsLoopStartIdle = null;
        funcGetEndPoint = null;
        waitForLoopingRush = null;
        waitForLoopStartIdle = null;
    }
}
