/*
 * Runs one boss melee attack as a repeating cast cycle gated by a cooldown. isReady adds frame
 * time to curCooltime, CheckCondition reports when it reaches 6 seconds, and isSuccess restarts it
 * at a small random value. A coroutine built once in the constructor picks a clip from the
 * player's side, plays it, waits for it to finish and for the idle clip to loop, then sets the
 * mob's main routine code to 0. The animation delegates are public fields left null here; they
 * must be set before the coroutine is first advanced, and they are cleared again on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Velsanix.Yellow.Others
{
    class HitBossAnemoneChop : MobAttackCollect, IMobAttackCollect
    {
        const float DAMAGE = 130.0f;
        const float KNOCKBACK_POWER = 8.0f;
        const float MAX_COOLTIME = 6.0f;
        const float TICK_DAMAGE = 1.0f;
        const float TICK_DELAY = 50.0f;

        int attackClipNumber = 1;

        /// <summary>
        /// Shared by isReady, CheckCondition and isSuccess; it climbs toward MAX_COOLTIME and is
        /// held there until a cast resets it.
        /// </summary>
        float curCooltime = 0.0f;

        CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
        CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();

        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAnim = null;
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingAnim = null;
        public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim = null;
        public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim = null;

        public HitBossAnemoneChop(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            this.attackRoutine = this.AttackRun();
            // The conditions call the delegates each time they are polled, so the delegates may be
            // assigned after construction but must not be null once the coroutine reaches a wait.
            CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return this.funcIsLoopOverAnim("ClipAnemoneChopTp1") || this.funcIsLoopOverAnim("ClipAnemoneChopTp2"); });
            CustomWaitUntil.AssighCondition(waitLoopingIdle, () => { return this.funcIsLoopingAnim("ClipAnemoneIdle"); });
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }

        /// <summary>
        /// Only one enumerator is created, so each resume continues from the last yield instead of
        /// restarting, and the loop never exits on its own.
        /// </summary>
        public IEnumerator AttackRun()
        {
            while (true)
            {
                DecideAnimClip();
                funcPlayAttackAnim(attackClipNumber);

                yield return waitLoopOverAttack;
                funcStopAttackAnim();
                yield return waitLoopingIdle;

                // Zeroing the routine code before the one-frame yield means the next resume begins
                // a fresh cast at DecideAnimClip.
                refInforms.p_mainRoutineCode = 0;
                yield return null;
            }
        }

        public bool isSuccess()
        {
            // The cooldown restarts at a random 0.1 to 1.5 seconds rather than zero, so the next
            // cast needs 4.5 to 5.9 more seconds of isReady calls.
            curCooltime = UnityEngine.Random.Range(0.1f, 1.5f); 
            return true; 
        }

        public bool CheckCondition() 
        {
            if (curCooltime >= MAX_COOLTIME) return true; 

            return false;
        }

        public bool isReady()
        {
            // Always returns false; only CheckCondition reports that the cooldown is done. The cap
            // stops the value from growing while the attack is waiting to be chosen.
            if (curCooltime < MAX_COOLTIME) curCooltime += Time.deltaTime;

            return false;
        }

        public float GetDamage() 
        {
            return DAMAGE;
        }

        public float GetKnockBackPower()
        {
            return KNOCKBACK_POWER;
        }

        public float GetTickDamage() 
        {
            return TICK_DAMAGE;
        }

        public float GetTickDelay() 
        {
            return TICK_DELAY;
        }

        void DecideAnimClip() 
        {
            // A player strictly to the right selects clip 2, and an equal or smaller x selects
            // clip 1. For example, player x 4 and mob x 1 give 3 > 0, so clip 2 is used.
            if ((UnionFactorRead.getPlayerPosition.x - refInforms.getCurPosition.x) > 0.0f) 
            {
                attackClipNumber = 2;
                return;
            }
            attackClipNumber = 1;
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
        }
    }
}
