/*
 * Runs a boss laser attack on a 9-second cooldown that grows with frame time and returns to zero
 * on each successful cast. A coroutine built once in the constructor picks one of two clips at
 * random and plays it. It waits until either laser clip has finished its loop, stops it, waits for
 * the idle clip to loop, then sets the mob's main routine code to 0. The delegate fields must be
 * assigned before that coroutine runs, and they are nulled when the mob is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Velsanix.Yellow.Others
{
    class HitBossAnemoneLaser : MobAttackCollect, IMobAttackCollect
    {
        float MAX_COOLTIME = 9.0f;

        int attackClipNumber = 1;

        float curCooltime = 0.0f;

        CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
        CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();

        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAnim = null;
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingAnim = null;
        public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim = null;
        public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim = null;

        public HitBossAnemoneLaser(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            this.attackRoutine = this.AttackRun();
            // Either clip counts as finished, so the wait works whichever of the two clips
            // DecideAnimClip chose.
            CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return this.funcIsLoopOverAnim("ClipAnemoneLaserTp1") || this.funcIsLoopOverAnim("ClipAnemoneLaserTp2"); });
            CustomWaitUntil.AssighCondition(waitLoopingIdle, () => { return this.funcIsLoopingAnim("ClipAnemoneIdle"); });
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }

        public IEnumerator AttackRun()
        {
            while (true)
            {
                DecideAnimClip();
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
            // This is a full reset, so every cast is followed by the whole 9 seconds of isReady
            // calls.
            curCooltime = 0.0f;
            return true;
        }

        public bool CheckCondition()
        {
            if (curCooltime >= MAX_COOLTIME) return true;

            return false;
        }

        public bool isReady()
        {
            // Always returns false; readiness is reported only through CheckCondition once
            // curCooltime reaches 9.
            if (curCooltime < MAX_COOLTIME) curCooltime += Time.deltaTime;

            return false;
        }

        void DecideAnimClip()
        {
            // Random.Range on floats draws from -1 to 1, so a positive draw (about half the time)
            // picks clip 4, and zero or negative picks clip 5.
            if (UnityEngine.Random.Range(-1.0f, 1.0f) > 0.0f)
            {
                attackClipNumber = 4;
                return;
            }
            attackClipNumber = 5;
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
