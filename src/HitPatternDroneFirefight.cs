/*
 * Runs a ranged drone attack. When tracking is on, getNormToPlayer is below 8 and the cooldown has
 * passed, the routine plays the attack clip and waits for it to loop. It then fires one jittered
 * projectile per 0.1-second wait for as long as the target stays in range. After that it stops the
 * clip, waits for the idle clip to loop and sets p_mainRoutineCode to 0. curDelayTime is the
 * shared cooldown state: isReady adds frame time to it, CheckCondition reads it and isSuccess
 * zeroes it.
 */
using System;
using UnityEngine;

    internal class HitPatternDroneFirefight:MobAttackCollect, IMobAttackCollect
    {
        private float PROJECTILE_DAMAGE = 2;
        private float PROJECTILE_SPEED = 3.4f;
        private float MAX_COOLTIME = 3f;

        /// <summary>
        /// Cooldown clock in seconds. CheckCondition passes only once it is strictly above
        /// MAX_COOLTIME, which at 60 frames per second takes about 181 isReady calls.
        /// </summary>
        private float curDelayTime;
        
        public UnionFactorRead.UnionDelegateVoid funcPlayAtckClip;
        public UnionFactorRead.UnionDelegateVoid funcStopAtckClip;
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopIdle;
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopAtck;
        public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;

        private CustomWaitUntil waitUntilAtck = new CustomWaitUntil();
        private CustomWaitUntil waitUntildle = new CustomWaitUntil();
        private CustomWaitForSeconds delayTest = new CustomWaitForSeconds();
        
        public HitPatternDroneFirefight(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            // The lambdas read the delegate fields each time a wait is checked, not now, so the
            // delegates may be assigned after construction but must be set before the routine
            // runs.
            CustomWaitUntil.AssighCondition(waitUntilAtck, () => funcIsLoopAtck("ClipDroneFirefightAtck"));
            CustomWaitUntil.AssighCondition(waitUntildle, () => funcIsLoopIdle("ClipDroneFirefightIdle"));
            CustomWaitForSeconds.AssighDelayTime(delayTest, 0.1f);
            // Creating the iterator runs none of AttackRun's body; it starts only when
            // attackRoutine is advanced.
            attackRoutine = AttackRun();
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }

       public System.Collections.IEnumerator AttackRun()
        {
            while (true)
            {
                funcPlayAtckClip();

                yield return waitUntilAtck;
                
                // Range is rechecked after every shot, so once getNormToPlayer reaches 8 the
                // volley ends at the next 0.1-second step.
                while (refInforms.getNormToPlayer < 8)
                {
                    FireBullet();
                    yield return delayTest;
                }
                
                funcStopAtckClip();
                
                yield return waitUntildle;
                
                refInforms.p_mainRoutineCode = 0;
                
                yield return null;
            }
            
        }


        public bool isSuccess()
        {
            curDelayTime = 0;
            return true;
        }

        public bool CheckCondition()
        {
            if (!refInforms.p_enableTrack)
            {
                return false;
            }

            // A reading of exactly 8, or a cooldown of exactly 3, still blocks the attack.
            if (refInforms.getNormToPlayer >= 8 || MAX_COOLTIME >= curDelayTime)
            {
                return false;
            }

            return true;
        }

        public bool isReady()
        {
            curDelayTime += Time.deltaTime;

            if (MAX_COOLTIME < curDelayTime)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        void FireBullet()
        {
            Vector2 playerPoint = refInforms.getCurTargetPosition + new Vector2(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(-0.3f, 0.3f));
            StrMobExtrnPrjc tpStruc = new StrMobExtrnPrjc();
            
            tpStruc.code = (int)MonsterPrjctManager.MonsterSpecificPrjc.Spe_DroneFirefight_Atck;
            tpStruc.damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower;
            // Adds the drone's own speed: 3.4 plus a velocity magnitude of 2 gives 5.4. Damage
            // scales the same way, so 2 × basicPower 1.5 = 3.
            tpStruc.Speed = PROJECTILE_SPEED + refInforms.getMobRigid.velocity.magnitude;
            tpStruc.startPoint = funcGetMuzzlePoint();
            // targetPoint receives a unit direction from the muzzle, not a world position.
            tpStruc.targetPoint = ((playerPoint - funcGetMuzzlePoint()).normalized);
            tpStruc.duration = 1.1f;
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
        }
        
        /// <summary>
        /// After this the routine and FireBullet cannot run, because they invoke these delegates
        /// without null checks.
        /// </summary>
        void RunDuringDestroy()
        {
            damageBoxAvailableFunc = null;
            
            reInitialzationFunc = null;
            
            animFunc = null;
            
            funcPlayAtckClip = null;
            funcStopAtckClip = null;
            funcIsLoopIdle = null;
            funcIsLoopAtck = null;
            funcGetMuzzlePoint = null;

            waitUntilAtck = null;
            waitUntildle = null;
        }
    }
