/*
 * Runs a second projectile burst with the same play, wait, fire, wait and reset cycle as a 20-shot
 * volley at 0.06-second spacing. Each shot's target is the muzzle plus a direction that
 * GetDirForShot derives from a random first-quadrant unit vector. Unlike the cooldown gate alone,
 * curCooltime here only advances while the mob is tracking, so time spent not tracking does not
 * count toward the 14-second cooldown. isSuccess restarts it at a random fraction of that
 * cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Velsanix.Yellow.Others
{
    class HitBossScrapTumorShotTp2 : MobAttackCollect, IMobAttackCollect
    {
        /// <summary>
        /// Plain fields rather than constants, and this class only reads them.
        /// </summary>
        float PROJECTILE_DAMAGE = 40.0f;
        float MAX_COOLTIME = 14.0f;
        float PROJECTILE_SPEED = 8.0f;

        int attacClipNumber = 3;

        float curCooltime = 0.0f;

        CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
        CustomWaitUntil waitLoopingAttack = new CustomWaitUntil();
        CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();
        CustomWaitForSeconds delay = new CustomWaitForSeconds();

        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAnim = null;
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingAnim = null;
        public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim = null;
        public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim = null;
        public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint = null;

        public HitBossScrapTumorShotTp2(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            this.attackRoutine = this.AttackRun();
            CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return this.funcIsLoopOverAnim("ClipScrapTumorScreamTp3"); });
            CustomWaitUntil.AssighCondition(waitLoopingAttack, () => { return this.funcIsLoopingAnim("ClipScrapTumorScreamTp3"); });
            CustomWaitUntil.AssighCondition(waitLoopingIdle, () => { return this.funcIsLoopingAnim("ClipScrapTumorIdle"); });
            CustomWaitForSeconds.AssighDelayTime(delay, 0.06f);
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }

        public IEnumerator AttackRun()
        {
            while (true)
            {
                funcPlayAttackAnim(attacClipNumber);

                // Shots begin only once the clip is looping, and the end-of-loop wait follows the
                // whole volley.
                yield return waitLoopingAttack;
                // Twenty iterations with the delay first give about 1.2 seconds of firing.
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
            // Random from 0 to 4.2 (14 × 0.3), so the next burst needs 9.8 to 14 seconds of
            // tracked frame time.
            curCooltime = UnityEngine.Random.Range(0.0f, MAX_COOLTIME * 0.3f);
            return true;
        }

        public bool CheckCondition()
        {
            if (curCooltime >= MAX_COOLTIME) return true;

            return false;
        }

        public bool isReady()
        {
            // The cooldown only accrues while p_enableTrack is true; for example, 5 seconds out of
            // tracking add nothing.
            if (refInforms.p_enableTrack && curCooltime < MAX_COOLTIME) curCooltime += Time.deltaTime;

            return false;
        }

        public void EmptyFunc() { }

        private void Shot()
        {
            StrMobExtrnPrjc prjc = new StrMobExtrnPrjc
            {
                code = 16100602,
                damage = PROJECTILE_DAMAGE,
                Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(0.8f, 1.2f),
                startPoint = funcGetMuzzlePoint(),
                targetPoint = funcGetMuzzlePoint() + GetDirForShot(),
                duration = 10
            };
            MonsterPrjctManager.ShotPrjc(prjc.code, prjc);
        }

        Vector2 GetDirForShot()
        {
            // Both components are drawn from 0 to 1 before normalizing, giving a unit vector in
            // the first quadrant. If both draws are 0, Unity's normalized returns the zero vector.
            Vector2 dir = new Vector2(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f)).normalized;
            // The result of this transform is used directly as the offset from the muzzle to each
            // projectile's target point.
            dir = DmgAreaCombineHandler.ReturnLinearTransform(new Vector2(-1.0f, 1.0f), Vector2.one, dir);

            return dir;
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
