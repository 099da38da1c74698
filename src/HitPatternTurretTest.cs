/*
 * Fires a fixed rightward projectile from a test turret. CheckCondition needs the player within 9,
 * and isReady gates on a 0.1 s cooldown. Each pass of AttackRun fires once and waits 0.5 s before
 * ending, after which isSuccess restarts the cooldown.
 */
using System.Collections;
using UnityEngine;

internal class HitPatternTurretTest : MobAttackCollect, IMobAttackCollect
{
    // main routine code == 1

    private float PROJECTILE_DAMAGE = 10f;

    private float MAX_COOLTIME = 0.1f;
    private float PROJECTILE_SPEED = 6.5f;

    private float curDelayTime;

    private CustomWaitForSeconds delay = new CustomWaitForSeconds();

    public HitPatternTurretTest(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // 생성자
        attackRoutine = AttackRun();
        CustomWaitForSeconds.AssighDelayTime(delay, 0.5f);

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            FireBullet();
            // Holds the pass open for 0.5 s, so one pass lasts at least that long whatever the 0.1
            // s cooldown allows.
            yield return delay;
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
        // Ignores the target and any muzzle: the shot starts at the turret's own position and
        // heads along +x, for example from (2, 3) toward (3, 3), with damage 10 × basicPower.
        StrMobExtrnPrjc mobExtrnPrjc = new StrMobExtrnPrjc()
        {
            code = 1102101,
            damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower,
            Speed = PROJECTILE_SPEED,
            startPoint = refInforms.getCurPosition,
            targetPoint = refInforms.getCurPosition + Vector2.right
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
    }
    #endregion
}
