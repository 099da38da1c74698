/*
 * Fires a ring of ten projectiles from the mob's position on a five-second cooldown, once tracking
 * is on and the target is within 10 units. The coroutine plays the attack animation and waits on a
 * custom condition for the looping clip to report it is done, then stops it. FireBullet builds the
 * ring and passes each projectile description to MonsterPrjctManager.ShotPrjc.
 */
using System.Collections;
using UnityEngine;

// 파괴된 상, 공간
class HitPatternStatueSpaceTp1 : MobAttackCollect, IMobAttackCollect
{
    public UnionFactorRead.UnionDelegateVoid funcStopAtckAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAtckAnim;
    CustomWaitUntil waitUntilAtckOver = new CustomWaitUntil();

    private float DAMAGE = 25f;
    private float MAX_COOLTIME = 5f;
    private float curDelayTime;
    /// <summary>
    /// FireBullet writes this to each projectile's duration field.
    /// </summary>
    private float PRJC_SPEED = 3.8f;
    public HitPatternStatueSpaceTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        // Polled by the custom wait in AttackRun, so funcIsLoopOverAtckAnim must be assigned
        // before the coroutine first yields.
        CustomWaitUntil.AssighCondition(waitUntilAtckOver, () => { return funcIsLoopOverAtckAnim("ClipAttackStatueSpace"); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    } // 생성자

    public IEnumerator AttackRun()
    {
        while (true)
        {
            animFunc();

            yield return waitUntilAtckOver;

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
        if (refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 10f)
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
            // 파편들을 생성합니다.
            float cos = Mathf.Cos(36f * (i + 1) * Mathf.Deg2Rad);
            // The angle steps by 36 degrees, from 36 at i = 0 to 360 at i = 9, giving ten evenly
            // spaced directions. At i = 4 the angle is 180, which gives (-1, 0).
            float sin = Mathf.Sin(36f * (i + 1) * Mathf.Deg2Rad);


            StrMobExtrnPrjc strPrj = new StrMobExtrnPrjc();
            strPrj.duration = PRJC_SPEED;
            strPrj.startPoint = refInforms.getCurPosition;
            // Each target lies 8 units out along its direction; the 180-degree shot aims 8 units
            // to the left.
            strPrj.targetPoint = refInforms.getCurPosition + new Vector2(cos, sin).normalized * 8f;
            strPrj.damage = DAMAGE * refInforms.getMobStat.basicPower;
            strPrj.code = 1108801;
            MonsterPrjctManager.ShotPrjc(strPrj.code, strPrj);
        }
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcStopAtckAnim = null;
        funcIsLoopOverAtckAnim = null;
    }
}
