/*
 * Fires a single reusable projectile for a mob on a two-second cooldown. The projectile is created
 * once as an inactive child. FireBullet only activates it, and CheckCondition fails while it is
 * still active, so no second one is activated on top of it. The coroutine first writes damage and
 * delegates into the projectile's components. It then loops, playing the attack animation until
 * the looping clip reports it is done. After death, the projectile is hidden.
 */
using System.Collections;
using UnityEngine;

// 응시자 몹 Gazer의 패턴

class HitPatternStatueGazer : MobAttackCollect, IMobAttackCollect
{
    private GameObject bullet;

    private float DAMAGE = 20f;
    private float MAX_COOLTIME = 2f;
    private float curDelayTime;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    public UnionFactorRead.UnionDelegateBool<string> funcCheckLoopAttack;

    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;
    public UnionFactorRead.UnionDelegateFloat funcGetValuePrgr;

    public HitPatternStatueGazer(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        bullet = GameObject.Instantiate(UnionFactorRead.prjsMobDictionary[UnionFactorRead.getMobPrjClone.prjcStatueGazerTp1.AssetGUID], refInforms.getMobObject.transform);
        bullet.SetActive(false);

        refInforms.funcsRunAfterDeath += RunDuringDeath;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        // This runs once, on the enumerator's first step, so funcGetValuePrgr and
        // funcGetMuzzlePoint must already be assigned; the projectile keeps the values they have
        // at that moment.
        bullet.GetComponent<IdamageBox>().damage = DAMAGE * refInforms.getMobStat.basicPower;
        bullet.GetComponent<ProjectileHndlrStatueGazer>().funcGetValuePrgr = funcGetValuePrgr;
        bullet.GetComponent<ProjectileHndlrStatueGazer>().funcGetMuzzleVector = funcGetMuzzlePoint;

        while (true)
        {
            animFunc();

            yield return new WaitUntil(() => { return funcCheckLoopAttack("ClipAttackStatueGazer"); });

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
        // getNormToTaget must be under 6 and the projectile inactive; while it is still out, the
        // attack waits even after the cooldown has passed.
        if (refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && refInforms.getNormToTaget < 6f && !bullet.activeSelf)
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
        curDelayTime += Time.deltaTime;
        return false;
    }

    public void FireBullet()
    {
        bullet.SetActive(true);
    }

    private void RunDuringDeath()
    {
        // Registered on funcsRunAfterDeath, so a projectile still in flight is switched off once
        // the mob has died.
        bullet.SetActive(false);
    }
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        bullet = null;
        funcGetValuePrgr = null;
        funcGetMuzzlePoint = null;
        funcCheckLoopAttack = null;
        funcStopAttackAnim = null;
    }


}
