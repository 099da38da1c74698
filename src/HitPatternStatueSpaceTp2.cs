/*
 * Launches ten projectiles from the mob's position in one step, on a twenty-second cooldown. It
 * needs tracking on and the target within 35 units. Each projectile description sets only the
 * start point, code and duration.
 */
using System.Collections;
using UnityEngine;
// 파괴된 상, 공간

class HitPatternStatueSpaceTp2 : MobAttackCollect, IMobAttackCollect
{
    const float MAX_COOLTIME = 20f;
    private float curDelayTime;
    const float MAX_DURATION = 20;
    public HitPatternStatueSpaceTp2(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        // Starting at 15 instead of 0 makes the first attack available after about 5 seconds of
        // isReady calls instead of 20.
        curDelayTime = 15f;

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            FireBullet();

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        curDelayTime = 0f;
        return true;
    }

    public bool CheckCondition()
    {
        if (!refInforms.p_enableTrack) return false;
        if (curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 35f)
        {
            return true;
        }

        return false;
    }

    public bool isReady()
    {
        curDelayTime += Time.deltaTime;

        if (curDelayTime > MAX_COOLTIME)
        {
            return true;
        }

        return false;
    }

    public void FireBullet()
    {
        for (int i = 0; i < 10; i++)
        {
            StrMobExtrnPrjc strPrj = new StrMobExtrnPrjc();
            // All ten projectiles get the same start, code and 20-second duration.
            strPrj.duration = MAX_DURATION;
            strPrj.startPoint = refInforms.getCurPosition;
            strPrj.code = 1108802;
            MonsterPrjctManager.ShotPrjc(strPrj.code, strPrj);
        }

    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }
}
