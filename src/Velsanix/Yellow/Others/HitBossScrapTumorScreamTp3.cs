/*
 * Runs a boss scream that summons a mixed group at one of two side points. AttackRun first fixes
 * two spawn points one unit below and five units to either side of the muzzle. Each ReCallMonster
 * call spawns one tracking mob, recorded in listForAllMobs, and two mobs that see the player at
 * once, all at one randomly chosen point. When the scream clip ends, recorded mobs are set to see
 * the player and switched to general movement, the list is cleared, and the cycle waits for idle
 * and resets the main routine code. A 30-second cooldown and an external recall limit gate each
 * cast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Velsanix.Yellow.Others
{
    class HitBossScrapTumorScreamTp3 : MobAttackCollect, IMobAttackCollect
    {
        float MAX_COOLTIME = 30.0f;

        int attacClipNumber = 3;

        float curCooltime = 0.0f;
        /// <summary>
        /// These points stay at Vector2.zero until AttackRun is first advanced. ReCallMonster
        /// called before that places mobs at the origin.
        /// </summary>
        Vector2 spawnPointTp1;
        Vector2 spawnPointTp2;

        CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
        CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();
        List<GameObject> listForAllMobs = new List<GameObject>();

        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAnim = null;
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingAnim = null;
        public UnionFactorRead.UnionDelegateBool funcIsLimitedForRecall = null;
        public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim = null;
        public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim = null;
        public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint = null;

        public HitBossScrapTumorScreamTp3(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            this.attackRoutine = this.AttackRun();
            CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return this.funcIsLoopOverAnim("ClipScrapTumorScreamTp3"); });
            CustomWaitUntil.AssighCondition(waitLoopingIdle, () => { return this.funcIsLoopingAnim("ClipScrapTumorIdle"); });
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }

        public IEnumerator AttackRun()
        {
            // An iterator body does not run at construction, so these lines run on the first
            // resume, when funcGetMuzzlePoint must already be set. They are not recomputed later,
            // even if the muzzle moves.
            spawnPointTp1 = funcGetMuzzlePoint() + Vector2.down + Vector2.right * 5.0f;
            spawnPointTp2 = funcGetMuzzlePoint() + Vector2.down + Vector2.left * 5.0f;
            while (true)
            {
                funcPlayAttackAnim(attacClipNumber);

                yield return waitLoopOverAttack;
                // Only the mobs added to the list, which are the spawn-id-6 ones, are changed
                // here; the others were set to see the player when spawned.
                for (int i = 0; i < listForAllMobs.Count; i++)
                {
                    listForAllMobs[i].GetComponent<MonsterController>().isPlayerInSight = true;
                    // Moves recorded mobs out of Track, the state ReCallMonster gave them.
                    listForAllMobs[i].GetComponent<MonsterController>().refCollector.p_moveState = MobMoveStateGroup.General;
                }
                
                funcStopAttackAnim();
                listForAllMobs.Clear();
                yield return waitLoopingIdle;

                refInforms.p_mainRoutineCode = 0;
                yield return null;
            }
        }

        public bool isSuccess()
        {
            // A full reset to zero, so casts are at least 30 seconds of isReady calls apart.
            curCooltime = 0.0f;
            return true;
        }

        public bool CheckCondition()
        {
            // Needs both the full 30-second cooldown and funcIsLimitedForRecall returning false.
            if (curCooltime >= MAX_COOLTIME && !funcIsLimitedForRecall()) return true;

            return false;
        }

        public bool isReady()
        {
            if (curCooltime < MAX_COOLTIME) curCooltime += Time.deltaTime;

            return false;
        }

        public void ReCallMonster()
        {
            // A float draw in [-0.1, 0.1] picks the left point when positive and the right point
            // otherwise, roughly evenly. All three mobs of this call share the chosen point.
            Vector2 pos = UnityEngine.Random.Range(-0.1f, 0.1f) > 0.0f ? spawnPointTp2 : spawnPointTp1;
            // Spawned at the muzzle, then moved to pos by setting its transform.
            GameObject mob = MonsterCreatureManager.Spawn(6, funcGetMuzzlePoint());
            mob.GetComponent<MonsterController>().refCollector.p_moveState = MobMoveStateGroup.Track;
            mob.transform.position = pos;

            listForAllMobs.Add(mob);

            // These two spawn-id-4 mobs are not added to listForAllMobs, so the coroutine never
            // changes them after this.
            mob = MonsterCreatureManager.Spawn(4, funcGetMuzzlePoint());
            mob.GetComponent<MonsterController>().isPlayerInSight = true;
            mob.transform.position = pos;

            mob = MonsterCreatureManager.Spawn(4, funcGetMuzzlePoint());
            mob.GetComponent<MonsterController>().isPlayerInSight = true;
            mob.transform.position = pos;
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
