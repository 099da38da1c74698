/*
 * Sprays projectiles in random upward directions from a turret. CheckCondition needs the player
 * within 15 and a cooldown above 0.13 s counted by isReady. Each pass of AttackRun fires one
 * projectile straight away and ends, and isSuccess restarts the cooldown, so the firing rate is
 * set by the 0.13 s gate.
 */
using System.Collections;
using static UnionFactorRead;
using UnityEngine;

internal class HitPatternTurretEncroach : MobAttackCollect, IMobAttackCollect
{
    // main routine code == 1
    private float PROJECTILE_DAMAGE = 5f;

    private float MAX_COOLTIME = 0.13f;

    private float PROJECTILE_SPEED = 8f;

    private float curDelayTime;

    /// <summary>
    /// Defaults to a delegate that returns true, so it can be invoked before anything else is
    /// assigned.
    /// </summary>
    public UnionDelegateBool IsAttackAnimOver = () => {return true;};
    public UnionDelegateVoid playAttackAnim;
    public UnionDelegateVector2 funcGetMuzzlePoint;

    private CustomWaitUntil waitUntilAttackAnimOver = new CustomWaitUntil();

    public HitPatternTurretEncroach(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // 생성자
        attackRoutine = AttackRun();


        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        CustomWaitUntil.AssighCondition(waitUntilAttackAnimOver, () => { return IsAttackAnimOver(); });
        while (true)
        {
            FireBullet();
            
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
        // Uses the player object's position directly, not the tracked target.
        if (Vector2.Distance(refInforms.getPlayerObject.transform.position, refInforms.getCurPosition) < 15f
        && MAX_COOLTIME < curDelayTime)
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

    private void FireBullet()
    {
        // Damage is 5 × basicPower. The random x in [-1, 1] and y in [0, 1] are normalized, so
        // each shot heads one unit from the muzzle toward some direction in the upper half; for
        // example, (-1, 1) becomes (-0.707, 0.707).
        StrMobExtrnPrjc mobExtrnPrjc = new StrMobExtrnPrjc()
        {
            code = 1104201,
            damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower,
            Speed = PROJECTILE_SPEED,
            startPoint = funcGetMuzzlePoint(),
            targetPoint = funcGetMuzzlePoint() + new Vector2(Random.Range(-1f, 1f), Random.Range(0f, 1f)).normalized,
            duration = 10f
        };

        MonsterPrjctManager.ShotPrjc(mobExtrnPrjc.code, mobExtrnPrjc);
    }

    #region dispose field

    void RunDuringDestroy()
    {
        // apply subject
        damageBoxAvailableFunc = null;

        reInitialzationFunc = null;

        animFunc = null;

        IsAttackAnimOver = null;

        playAttackAnim = null;

        waitUntilAttackAnimOver = null;
    }
    #endregion

}
