/*
 * Plays a single scream clip as a boss attack: AttackRun starts clip 1, waits for the scream
 * clip's loop to end, stops it, then waits until the idle clip is looping before setting
 * p_mainRoutineCode to 0. The cooldown charges through isReady and is cleared by isSuccess, and
 * CheckCondition also refuses while funcIsLimitedForRecall reports true. ReCallMonster and
 * GetDamageForHand are helpers for summons and hand projectiles that this class does not call
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

internal class HitBossScrapTumorScreamTp1 : MobAttackCollect, IMobAttackCollect
{
    const float MAX_COOLTIME = 13;
    const float HAND_POJECTILE_DMG = 20f;
    float curCooltime;
    int attacClipNumber = 1;
    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingAnim;
    public UnionFactorRead.UnionDelegateBool funcIsLimitedForRecall;
    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;
    
    public HitBossScrapTumorScreamTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => {
            return funcIsLoopOverAnim("ClipScrapTumorScreamTp1");
        });
        CustomWaitUntil.AssighCondition(waitLoopingIdle, () => {
            return funcIsLoopingAnim("ClipScrapTumorIdle");
        });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public System.Collections.IEnumerator AttackRun()
    {
        while (true)
        {
            funcPlayAttackAnim(attacClipNumber);
            yield return waitLoopOverAttack;
            funcStopAttackAnim();
            // Waiting for the idle clip keeps the main routine from resuming between the end of
            // the scream and the return to idle.
            yield return waitLoopingIdle;
            refInforms.p_mainRoutineCode = 0;

            yield return null;
        }
    }

    public bool isSuccess()
    {
        curCooltime = 0f;

        return true;
    }

    public bool CheckCondition()
    {
        // Both the 13 second cooldown and funcIsLimitedForRecall() returning false are required.
        if (curCooltime >= MAX_COOLTIME&& funcIsLimitedForRecall() == false)
            return true;

        return false;
    }

    public bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }
    public void ReCallMonster()
    {
        GameObject mob;
        // Spawns three monsters at the muzzle point, one with id 2 and two with id 1, each marked
        // as already seeing the player; funcGetMuzzlePoint is read once per spawn.
        mob = MonsterCreatureManager.Spawn(2, funcGetMuzzlePoint());
        mob.GetComponent<MonsterController>().isPlayerInSight = true;

        mob = MonsterCreatureManager.Spawn(1, funcGetMuzzlePoint());
        mob.GetComponent<MonsterController>().isPlayerInSight = true;

        mob = MonsterCreatureManager.Spawn(1, funcGetMuzzlePoint());
        mob.GetComponent<MonsterController>().isPlayerInSight = true;
    }
    public float GetDamageForHand()
    {
        // Scales by the mob's basicPower: a basicPower of 1.5 gives 20 × 1.5 = 30.
        return HAND_POJECTILE_DMG * refInforms.getMobStat.basicPower;
    }
    void RunDuringDestroy()
    {
        //null is records status freed.
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopOverAnim = null;
        funcIsLoopingAnim = null;
        funcStopAttackAnim = null;
        funcPlayAttackAnim = null;

        waitLoopOverAttack = null;
        waitLoopingIdle = null;
    }
}
