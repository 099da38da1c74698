/*
 * Runs a boss projectile burst. The coroutine plays the attack clip and waits until the clip is
 * looping. It then fires 20 projectiles, each after a 0.06-second wait, waits for the clip to
 * finish, stops it, waits for idle and resets the main routine code. Each shot is built in Shot
 * with a randomized speed and a target point slightly left of and mostly above the muzzle. The
 * cooldown only fires while the mob is tracking; isSuccess restarts it at a random value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Velsanix.Yellow.Others
{
    class HitBossScrapTumorShotTp1 : MobAttackCollect, IMobAttackCollect
    {
        const float PROJECTILE_DAMAGE = 40.0f;
        const float MAX_COOLTIME = 8.0f;
        const float PROJECTILE_SPEED = 8.0f;
        const float HAND_POJECTILE_DMG = 60.0f;

        int attacClipNumber = 2;

        float curCooltime = 0.0f;

        CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
        /// <summary>
        /// Used to start firing once the clip is in its loop, before the end-of-loop wait.
        /// </summary>
        CustomWaitUntil waitLoopingAttack = new CustomWaitUntil();
        CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();
        CustomWaitForSeconds delay = new CustomWaitForSeconds();

        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAnim = null;
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingAnim = null;
        public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim = null;
        public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim = null;
        public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint = null;

        public HitBossScrapTumorShotTp1(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            this.attackRoutine = this.AttackRun();
            CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return this.funcIsLoopOverAnim("ClipScrapTumorScreamTp2"); });
            CustomWaitUntil.AssighCondition(waitLoopingAttack, () => { return this.funcIsLoopingAnim("ClipScrapTumorScreamTp2"); });
            CustomWaitUntil.AssighCondition(waitLoopingIdle, () => { return this.funcIsLoopingAnim("ClipScrapTumorIdle"); });
            // 0.06 seconds per shot, so 20 shots take about 1.2 seconds of game time before the
            // end-of-loop wait.
            CustomWaitForSeconds.AssighDelayTime(delay, 0.06f);
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }

        public IEnumerator AttackRun()
        {
            while (true)
            {
                funcPlayAttackAnim(attacClipNumber);
                
                // Firing waits for the looping phase so the burst lines up with the clip rather
                // than starting at the play call.
                yield return waitLoopingAttack;
                // The delay comes before each shot, so the first projectile leaves 0.06 seconds
                // after the loop begins.
                for (int i = 0; i < 20; i++)
                {
                    yield return delay;
                    this.Shot();
                }

                yield return waitLoopOverAttack;
                funcStopAttackAnim();
                yield return waitLoopingIdle;
                refInforms.p_mainRoutineCode = 0;
                yield return null;
            }
        }

        public bool isSuccess()
        {
            // The restart value is random, from 0 to 6.4, so the next burst needs 1.6 to 8 seconds
            // of isReady calls.
            curCooltime = UnityEngine.Random.Range(0.0f, 6.4f);
            return true;
        }

        public bool CheckCondition()
        {
            // The cooldown keeps counting while tracking is off, but a cast can only start while
            // p_enableTrack is true.
            if (refInforms.p_enableTrack && curCooltime >= MAX_COOLTIME) return true;

            return false;
        }

        public bool isReady()
        {
            if (curCooltime < MAX_COOLTIME) curCooltime += Time.deltaTime;

            return false;
        }

        public void EmptyFunc() { }

        public float GetDamageForHand()
        {
            // Scales the fixed 60 by the mob's basicPower; for example, basicPower 1.5 gives 90.
            return HAND_POJECTILE_DMG * refInforms.getMobStat.basicPower;
        }

        private void Shot() 
        {
            // Speed is 8 times a factor from 0.6 to 1.2, so 4.8 to 9.6. The target offset is 0.1
            // to 0.6 left and -0.2 to 1.0 up from the muzzle.
            StrMobExtrnPrjc prjc = new StrMobExtrnPrjc
            {
                code = 16100602,
                damage = PROJECTILE_DAMAGE,
                Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(0.6f, 1.2f),
                startPoint = funcGetMuzzlePoint(),
                targetPoint = funcGetMuzzlePoint() + Vector2.left * UnityEngine.Random.Range(0.1f, 0.6f) + Vector2.up * UnityEngine.Random.Range(-0.2f, 1.0f),
                duration = 10
            };
            MonsterPrjctManager.ShotPrjc(prjc.code, prjc);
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

            waitLoopOverAttack = null;
            waitLoopingIdle = null;
            waitLoopingAttack = null;
        }

    }
}
