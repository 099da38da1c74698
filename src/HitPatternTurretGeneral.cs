/*
 * Fires jittered shots at the target from a turret, in step with its attack animation.
 * CheckCondition needs only the player within 9, while isReady gates on a 0.1 s cooldown.
 * AttackRun turns tracking on, plays the attack animation and waits for it to end. The shots come
 * from FireBullet, which is handed to the base damageBoxAvailableFunc in the constructor rather
 * than called by the routine.
 */
using System.Collections;
using static UnionFactorRead;
using UnityEngine;

internal class HitPatternTurretGeneral : MobAttackCollect, IMobAttackCollect
{
    // main routine code == 1

    private float PROJECTILE_DAMAGE = 9f;

    private float MAX_COOLTIME = 0.1f;
    private float PROJECTILE_SPEED = 4.55f;

    private float curDelayTime;

    public UnionDelegateBool IsAttackAnimOver;
    public UnionDelegateBool IsIdleAnimLooping;
    public UnionDelegateVector2 funcGetMuuzlePoint;
    public UnionDelegateVoid playAttackAnim;

    private CustomWaitUntil waitUntilAttackAnimOver = new CustomWaitUntil();

    public HitPatternTurretGeneral(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // 생성자
        attackRoutine = AttackRun();

        // FireBullet runs wherever this delegate is invoked; RunDuringDestroy clears it.
        damageBoxAvailableFunc = FireBullet;

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        // Bound once on the first step, and the lambda invokes IsAttackAnimOver at every check, so
        // that delegate must be assigned beforehand.
        CustomWaitUntil.AssighCondition(waitUntilAttackAnimOver, () => { return IsAttackAnimOver(); });
        while (true)
        {
            refInforms.p_enableTrack = true;
            playAttackAnim();
            
            yield return waitUntilAttackAnimOver;

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // 수행 완료 후 호출되는 함수, undo 같은 역할
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        // 환경을 체크하고, 조건을 만족시키면 true를 반환한다.


        if (Vector2.Distance(refInforms.getPlayerObject.transform.position, refInforms.getCurPosition) < 9f)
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
        // Each axis is jittered by up to 0.1 and added to getDirTarget unscaled. For a target
        // direction of length 1, a 0.1 sideways offset turns the aim by about 5.7°.
        Vector2 randomVector = new Vector2(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f));
        StrMobExtrnPrjc mobExtrnPrjc = new StrMobExtrnPrjc()
        {
            code = 1104101,
            damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower,
            Speed = PROJECTILE_SPEED,
            startPoint = funcGetMuuzlePoint(),
            targetPoint = funcGetMuuzlePoint() + refInforms.getDirTarget + randomVector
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

        // param for ref value
        IsAttackAnimOver = null;
        IsIdleAnimLooping = null;
        // param for function
        playAttackAnim = null;

        waitUntilAttackAnimOver = null;
    }
    #endregion
}
