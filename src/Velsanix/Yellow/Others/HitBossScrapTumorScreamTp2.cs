/*
 * Runs a boss scream that calls in minions and then releases them. ReCallMonster spawns five mobs
 * that start blind to the player, each sent to a random point behind the muzzle, and records them
 * in listForAllMobs. When the scream clip finishes, the coroutine sets every recorded mob to see
 * the player and empties the list. It then stops the clip, waits for idle and resets the main
 * routine code. The cast is gated by a 10-second cooldown plus an external recall limit, and all
 * delegates and the list are dropped on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Velsanix.Yellow.Others
{
    class HitBossScrapTumorScreamTp2 : MobAttackCollect, IMobAttackCollect
    {
        float MAX_COOLTIME = 10.0f;

        int attacClipNumber = 2;

        float curCooltime = 0.0f;

        CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
        CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();
        /// <summary>
        /// Holds only the mobs spawned since the last scream finished; the coroutine clears it
        /// after releasing them.
        /// </summary>
        List<GameObject> listForAllMobs = new List<GameObject>();

        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAnim = null;
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingAnim = null;
        public UnionFactorRead.UnionDelegateBool funcIsLimitedForRecall = null;
        public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim = null;
        public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim = null;
        public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint = null;

        public HitBossScrapTumorScreamTp2(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            this.attackRoutine = this.AttackRun();
            // The finish condition is polled each frame through the delegate, so
            // funcIsLoopOverAnim must be assigned before the first cast.
            CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return this.funcIsLoopOverAnim("ClipScrapTumorScreamTp2"); });
            CustomWaitUntil.AssighCondition(waitLoopingIdle, () => { return this.funcIsLoopingAnim("ClipScrapTumorIdle"); });
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }

        public IEnumerator AttackRun()
        {
            while (true)
            {
                funcPlayAttackAnim(attacClipNumber);
                
                yield return waitLoopOverAttack;
                // The loop runs once the clip is over, so only mobs added by then are released.
                // Mobs spawned later stay blind in the list until the next cast's clip ends.
                for (int i = 0; i < listForAllMobs.Count; i++)
                {
                    listForAllMobs[i].GetComponent<MonsterController>().isPlayerInSight = true;
                }
                // Clearing after the loop prevents a mob from being released twice in later casts.
                listForAllMobs.Clear();
                funcStopAttackAnim();
                yield return waitLoopingIdle;

                refInforms.p_mainRoutineCode = 0;
                yield return null;
            }
        }

        public bool isSuccess()
        {
            // A full reset, so each scream is followed by the whole 10 seconds of isReady calls.
            curCooltime = 0.0f;
            return true;
        }

        public bool CheckCondition()
        {
            // Both must hold: the cooldown at 10 or more, and funcIsLimitedForRecall returning
            // false. The delegate is called here, so it must not be null.
            if (curCooltime >= MAX_COOLTIME && !funcIsLimitedForRecall()) return true;

            return false;
        }

        public bool isReady() 
        {
            // Always returns false; the value only climbs to the cap for CheckCondition to read.
            if (curCooltime < MAX_COOLTIME) curCooltime += Time.deltaTime;

            return false;
        }

        /// <summary>
        /// Spawns five identical mobs with spawn id 4 in repeated blocks. Each one is hidden from
        /// the player and given its own random target point.
        /// </summary>
        public void ReCallMonster() 
        {
            GameObject mob = MonsterCreatureManager.Spawn(4, funcGetMuzzlePoint());
            mob.GetComponent<MonsterController>().isPlayerInSight = false;
            // Target is the muzzle plus x in [-8, -3] and y in [-3, 3]. Example: muzzle (10, 2)
            // with draws -5 and 1 gives (5, 3), always to the left of the muzzle.
            mob.GetComponent<MonsterController>().refCollector.v_locatedPoint = funcGetMuzzlePoint() + new Vector2(UnityEngine.Random.Range(-8.0f, -3.0f), UnityEngine.Random.Range(-3.0f, 3.0f));
            listForAllMobs.Add(mob);

            mob = MonsterCreatureManager.Spawn(4, funcGetMuzzlePoint());
            mob.GetComponent<MonsterController>().isPlayerInSight = false;
            mob.GetComponent<MonsterController>().refCollector.v_locatedPoint = funcGetMuzzlePoint() + new Vector2(UnityEngine.Random.Range(-8.0f, -3.0f), UnityEngine.Random.Range(-3.0f, 3.0f));
            listForAllMobs.Add(mob);

            mob = MonsterCreatureManager.Spawn(4, funcGetMuzzlePoint());
            mob.GetComponent<MonsterController>().isPlayerInSight = false;
            mob.GetComponent<MonsterController>().refCollector.v_locatedPoint = funcGetMuzzlePoint() + new Vector2(UnityEngine.Random.Range(-8.0f, -3.0f), UnityEngine.Random.Range(-3.0f, 3.0f));
            listForAllMobs.Add(mob);

            mob = MonsterCreatureManager.Spawn(4, funcGetMuzzlePoint());
            mob.GetComponent<MonsterController>().isPlayerInSight = false;
            mob.GetComponent<MonsterController>().refCollector.v_locatedPoint = funcGetMuzzlePoint() + new Vector2(UnityEngine.Random.Range(-8.0f, -3.0f), UnityEngine.Random.Range(-3.0f, 3.0f));
            listForAllMobs.Add(mob);

            mob = MonsterCreatureManager.Spawn(4, funcGetMuzzlePoint());
            mob.GetComponent<MonsterController>().isPlayerInSight = false;
            mob.GetComponent<MonsterController>().refCollector.v_locatedPoint = funcGetMuzzlePoint() + new Vector2(UnityEngine.Random.Range(-8.0f, -3.0f), UnityEngine.Random.Range(-3.0f, 3.0f));
            listForAllMobs.Add(mob);
        }

        void RunDuringDestroy() 
        {
            this.damageBoxAvailableFunc = null;
            this.reInitialzationFunc = null;
            this.animFunc = null;
            this.funcIsLoopOverAnim = null;
            this.funcIsLoopingAnim = null;
            this.funcStopAttackAnim = null;
            this.funcPlayAttackAnim = null;
            this.funcIsLimitedForRecall = null;
            this.funcGetMuzzlePoint = null;
            listForAllMobs.Clear();
            listForAllMobs = null;
            waitLoopOverAttack = null;
            waitLoopingIdle = null;
        }
    }
}
