/*
 * Fires one projectile from the mob's position every fourteen seconds while the player is within
 * 35 units. The check does not look at p_enableTrack, and it measures distance to
 * UnionFactorRead.getPlayerPosition rather than to the tracked target.
 */
using System.Collections;
using UnityEngine;
// 파괴된 상, 시간

class HitPatternStatueTimeTp3 : MobAttackCollect, IMobAttackCollect
{
    private float curDelayTime;
    private float MAX_COOLTIME = 14f;
    public HitPatternStatueTimeTp3(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            Fire();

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
        // With no tracking check, the cooldown and the distance to the player alone decide.
        if (curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, UnionFactorRead.getPlayerPosition) < 35f)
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

    private void Fire()
    {
        StrMobExtrnPrjc strPrj = new StrMobExtrnPrjc();
        strPrj.startPoint = refInforms.getCurPosition;
        strPrj.code = 1108901;
        // Only the start point, code and an 11-second duration are set; no damage or target is
        // written.
        strPrj.duration = 11f;
        MonsterPrjctManager.ShotPrjc(strPrj.code, strPrj);
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }
}
