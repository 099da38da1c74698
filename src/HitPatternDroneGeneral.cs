/*
 * Fires bursts of aimed projectiles from a drone's muzzle. CheckCondition and isReady gate a burst
 * on tracking and a 3 s cooldown counted in isReady. AttackRun fires 3 to 5 shots 0.2 s apart,
 * each paired with a muzzle effect, and isSuccess restores general movement and restarts the
 * cooldown. funcGetPointForMuzzle supplies the muzzle position and must be assigned before the
 * routine is first stepped.
 */
using System.Collections;
using static UnionFactorRead;
using UnityEngine;

internal class HitPatternDroneGeneral : MobAttackCollect, IMobAttackCollect
{
    // main routine code == 1

    private float PROJECTILE_DAMAGE = 6f;

    private float PROJECTILE_SPEED = 6.6f;

    private float MAX_COOLTIME = 3f;

    private float curDelayTime;

    public UnionDelegateVector2 funcGetPointForMuzzle;

    private CustomWaitForSeconds shotDelay = new CustomWaitForSeconds();

    public HitPatternDroneGeneral(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // 생성자
        attackRoutine = AttackRun();

        CustomWaitForSeconds.AssighDelayTime(shotDelay, 0.2f);

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // The integer Random.Range excludes its upper bound, so a burst has 3, 4 or 5 shots
            // and lasts about 0.6 to 1.0 s.
            int shotcount = Random.Range(3, 6);

            for (int i = 0; i < shotcount; i++)
            {

                Shot();

                StrMobExtrnEfc mobExtrnEfc = new StrMobExtrnEfc()
                {
                    code = 1103101,
                    duration = 0.5f,
                    point = funcGetPointForMuzzle()
                };

                MonsterEffectManager.RunExternalEfc(mobExtrnEfc.code, mobExtrnEfc);

                yield return shotDelay;
            }

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // 수행 완료 후 호출되는 함수, undo 같은 역할
        refInforms.p_moveState = MobMoveStateGroup.General;
        curDelayTime = 0;

        return true;
    }

    public bool CheckCondition()
    {
        // The cooldown must strictly exceed 3 s. curDelayTime grows only in isReady, so at 60
        // calls per second it passes after about 180 calls.
        if (refInforms.p_enableTrack && MAX_COOLTIME < curDelayTime)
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

    /// <summary>
    /// Damage scales with the mob's basicPower (for example, 6 × 1.5 = 9). The target position is
    /// read at the moment of each shot, so later shots in a burst follow a moving target.
    /// </summary>
    private void Shot()
    {
        StrMobExtrnPrjc mobExtrnPrjc = new StrMobExtrnPrjc()
        {
            code = 1103101,
            damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower,
            Speed = PROJECTILE_SPEED,
            startPoint = funcGetPointForMuzzle(),
            targetPoint = refInforms.getCurTargetPosition
        };

        MonsterPrjctManager.ShotPrjc(mobExtrnPrjc.code, mobExtrnPrjc);
    }
    #region dispose field

    /// <summary>
    /// Afterwards funcGetPointForMuzzle and shotDelay are null, so Shot would fail if AttackRun
    /// were stepped again.
    /// </summary>
    void RunDuringDestroy()
    {
        // apply subject
        damageBoxAvailableFunc = null;

        reInitialzationFunc = null;

        animFunc = null;

        shotDelay = null; 
        funcGetPointForMuzzle = null;  
    }
    #endregion
}
