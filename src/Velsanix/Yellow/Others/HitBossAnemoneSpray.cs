/*
 * Runs a boss spray attack that always plays the same clip. It loops through play, wait until the
 * spray clip finishes, stop, wait for idle, and reset the main routine code to 0. The coroutine is
 * built once in the constructor and shares nothing with the cooldown methods except the routine
 * code it hands back. curCooltime grows by frame time in isReady up to 7 seconds, CheckCondition
 * fires at that cap, and isSuccess drops it back to a random partial value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Velsanix.Yellow.Others
{
    class HitBossAnemoneSpray : MobAttackCollect, IMobAttackCollect
    {
        const float TICK_DAMAGE = 80.0f;
        const float TICK_DELAY = 1.0f;
        const float MAX_COOLTIME = 7.0f;

        /// <summary>
        /// Fixed at 3; this attack makes no side-based or random clip choice.
        /// </summary>
        int attackClipNumber = 3;

        float curCooltime = 0.0f;

        CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
        CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();

        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAnim = null;
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingAnim = null;
        public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim = null;
        public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim = null;

        public HitBossAnemoneSpray(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            this.attackRoutine = this.AttackRun();
            CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return this.funcIsLoopOverAnim("ClipAnemoneSpray"); });
            CustomWaitUntil.AssighCondition(waitLoopingIdle, () => { return this.funcIsLoopingAnim("ClipAnemoneIdle"); });
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }

        public IEnumerator AttackRun()
        {
            while (true)
            {
                funcPlayAttackAnim(attackClipNumber);

                yield return waitLoopOverAttack;
                funcStopAttackAnim();
                yield return waitLoopingIdle;

                refInforms.p_mainRoutineCode = 0;
                yield return null;
            }
        }

        public bool isSuccess()
        {
            // The restart value is random, from 0.1 to 3.3 seconds, so the next cast waits 3.7 to
            // 6.9 seconds of frame time.
            curCooltime = UnityEngine.Random.Range(0.1f, 3.3f);
            return true;
        }

        public bool CheckCondition()
        {
            if (curCooltime >= MAX_COOLTIME) return true;

            return false;
        }

        /// <summary>
        /// Returns the 80 held in TICK_DAMAGE, paired with the 1-second TICK_DELAY from
        /// GetTickDelay.
        /// </summary>
        public float GetDamage()
        {
            return TICK_DAMAGE;
        }

        public float GetTickDelay()
        {
            return TICK_DELAY;
        }

        public bool isReady()
        {
            // Always returns false; the capped increment is the only effect, and CheckCondition
            // reads the result.
            if (curCooltime < MAX_COOLTIME) curCooltime += Time.deltaTime;

            return false;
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
