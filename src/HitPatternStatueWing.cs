/*
 * Streams projectiles while the attack animation loops. The coroutine starts the animation and
 * waits for the looping clip to begin. It then fires one projectile and waits on delay on each
 * pass until the clip reports its loop is over, and finally stops the animation. The cooldown is
 * only 0.1 seconds, so the attack is available again almost at once while the target stays within
 * 13 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 파괴된 상, 윙
class HitPatternStatueWing : MobAttackCollect, IMobAttackCollect
{

    public UnionFactorRead.UnionDelegateVoid funcStopAtckAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAtckAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopStartAtckAnim;
    public UnionFactorRead.UnionDelegateVector2 funcGetVecStart;

    private float DAMAGE = 20f;
    private float MAX_COOLTIME = 0.1f;
    private float curDelayTime;
    CustomWaitForSeconds delay = new CustomWaitForSeconds();

    public HitPatternStatueWing(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // This is the pause between shots in the firing loop; it is set once here and reused.
        CustomWaitForSeconds.AssighDelayTime(delay, 0.1f);

        attackRoutine = AttackRun();

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            animFunc();

            yield return new WaitUntil(() => { return funcIsLoopStartAtckAnim("ClipAttackStatueWing"); });

            // Checked before each shot, so if the loop is already over at the first check, no
            // projectile is fired.
            while (!funcIsLoopOverAtckAnim("ClipAttackStatueWing"))
            {
                FireBullet();
                yield return delay;
            }

            funcStopAtckAnim();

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
        if (refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 13f)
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
        StrMobExtrnPrjc strPrj = new StrMobExtrnPrjc();
        // The start point is read again on every shot, so the stream follows that point as the mob
        // moves.
        strPrj.startPoint = funcGetVecStart();
        strPrj.damage = DAMAGE * refInforms.getMobStat.basicPower;
        strPrj.code = 1109001;
        MonsterPrjctManager.ShotPrjc(strPrj.code, strPrj);
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        delay = null;
    }

}
