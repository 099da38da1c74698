/*
 * Gives a mob a ranged attack on a six-second cooldown. It fires once tracking is on, the timer is
 * past MAX_COOLTIME and getNormToTaget is under 6. The coroutine plays the attack animation until
 * the looping clip reports it is done, stops it, and writes 0 to p_mainRoutineCode. FireBullet
 * builds the projectile description from the muzzle point and passes it to
 * MonsterPrjctManager.ShotPrjc.
 */
using System.Collections;
using UnityEngine;
// 파괴된 상, 상반신

class HitPatternStatueArm : MobAttackCollect, IMobAttackCollect
{
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    public UnionFactorRead.UnionDelegateBool<string> funcCheckLoopAttack;

    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;
    private float DAMAGE = 60f;
    /// <summary>
    /// Nothing in this class assigns it, so punchPower receives the float default of 0.
    /// </summary>
    private float KNOCKBACK_POWER;
    private float MAX_COOLTIME = 6f;
    private float curDelayTime;
    public HitPatternStatueArm(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            animFunc();

            yield return new WaitUntil(() => { return funcCheckLoopAttack("ClipAttackStatueArm"); });

            funcStopAttackAnim();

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
        if (refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && refInforms.getNormToTaget < 6f)
        {
            return true;
        }

        return false;
    }

    public bool isReady()
    {
        if (curDelayTime > MAX_COOLTIME)
        {
            return true;
        }
        // Time is added only until the cooldown is passed, so the timer stays just above
        // MAX_COOLTIME until isSuccess resets it.
        curDelayTime += Time.deltaTime;
        return false;
    }

    public void FireBullet()
    {
        StrMobExtrnPrjc strPrj = new StrMobExtrnPrjc();
        // With basicPower 1.5 this is 60 * 1.5 = 90 damage.
        strPrj.damage = DAMAGE * refInforms.getMobStat.basicPower;
        strPrj.startPoint = funcGetMuzzlePoint();
        strPrj.punchPower = KNOCKBACK_POWER;
        strPrj.code = 1109201;
        strPrj.duration = 8f;
        MonsterPrjctManager.ShotPrjc(strPrj.code, strPrj);
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcStopAttackAnim = null;
        funcCheckLoopAttack = null;
        funcGetMuzzlePoint = null;
    }

}
