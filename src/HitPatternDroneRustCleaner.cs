/*
 * Runs a close-range laser sweep. Once tracking is on, getNormToPlayer is below 5 and the 2-second
 * cooldown has passed, the routine plays the attack animation, halves p_speedFigures and waits for
 * the animation to loop. After a further 0.8-second wait it spawns four warning effects at
 * 90-degree steps from one random angle and keeps them on the drone for 4 seconds of accumulated
 * frame time. Partway into that window it fires four laser projectiles with the same angles, which
 * also follow the drone. It then stops the animation and sets p_mainRoutineCode to 0; isSuccess
 * restores speed and movement state.
 */
using UnityEngine;

    internal class HitPatternDroneRustCleaner:MobAttackCollect, IMobAttackCollect
    {
        /// <summary>
        /// Used only through GetDamageDegree, scaled by basicPower: 3.3 × 2 = 6.6.
        /// </summary>
        public const float DAMAGE = 3.3f;
        public const float MAX_COOLTIME = 2f;
        
        /// <summary>
        /// The lasers carry this value unscaled, so each laser deals 8 whatever basicPower is.
        /// </summary>
        public const float TICK_DAMAGE = 8;
        
        /// <summary>
        /// Passed to every laser as its punchPower.
        /// </summary>
        public const float HIT_DELAY = 0.07f;

        private float curDelayTime;
        
        /// <summary>
        /// One base angle shared by the warnings and the lasers, so each laser lines up with the
        /// warning shown for it.
        /// </summary>
        private float randomRotationZ;

        /// <summary>
        /// Makes sure the four lasers spawn only once per cycle. It is cleared at the start of
        /// every cycle and again in isSuccess.
        /// </summary>
        private bool isHitOnce;
        
        public UnionFactorRead.UnionDelegateVoid funcPlayAttackAnim;
        
        public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
        
        public UnionFactorRead.UnionDelegateVoid<bool> funcControlMoveAccess;
        
        public UnionFactorRead.UnionDelegateBool isLoopingIdleAnim;
        
        public UnionFactorRead.UnionDelegateBool isLoopingAttackAnim;

        private CustomWaitUntil waitForLoopAttack = new CustomWaitUntil();
        
        private CustomWaitForSeconds delayLineAttack = new CustomWaitForSeconds();
        

        public HitPatternDroneRustCleaner(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            CustomWaitUntil.AssighCondition(waitForLoopAttack, () => isLoopingAttackAnim());
            
            CustomWaitForSeconds.AssighDelayTime(delayLineAttack, 0.8f);

            attackRoutine = AttackRun();
            
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }

        public System.Collections.IEnumerator AttackRun()
        {
            while (true)
            {
                funcPlayAttackAnim();
                
                // Halved speed stays in effect for the whole attack until isSuccess sets it back
                // to 1.
                refInforms.p_speedFigures = 0.5f;

                yield return waitForLoopAttack;

                // cycleTime only starts growing inside the loop below, after the 0.8-second delay,
                // so the 4-second window begins when the warnings appear.
                float cycleTime = 0;

                isHitOnce = false;
                
                yield return delayLineAttack;

                // The integer overload is used here, so the angle is a whole degree from 0 to 359.
                randomRotationZ = Random.Range(0, 360);

                // A fresh struct is built for each effect so that no field carries over between
                // them. Only the rotation differs: base, +90, +180 and +270.
                StrMobExtrnEfc tp = new StrMobExtrnEfc();
                tp.point = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                tp.code = (int)MonsterEffectManager.MonsterSpecificEffect.Spe_DroneRustCleaner_Atck;
                tp.duration = 0.8f;
                tp.rotation = new Vector3(0,0,randomRotationZ);

                // The returned objects are kept so the loop below can move them with the drone
                // every frame.
                GameObject warningTp1 = MonsterEffectManager.RunExternalEfc(tp.code, tp);
                
                tp = new StrMobExtrnEfc();
                tp.point = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                tp.code = (int)MonsterEffectManager.MonsterSpecificEffect.Spe_DroneRustCleaner_Atck;
                tp.duration = 0.8f;
                tp.rotation = new Vector3(0,0,randomRotationZ + 90);
                
                GameObject warningTp2 = MonsterEffectManager.RunExternalEfc(tp.code, tp);
                
                tp = new StrMobExtrnEfc();
                tp.point = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                tp.code = (int)MonsterEffectManager.MonsterSpecificEffect.Spe_DroneRustCleaner_Atck;
                tp.duration = 0.8f;
                tp.rotation = new Vector3(0,0,randomRotationZ + 180);
                
                GameObject warningTp3 = MonsterEffectManager.RunExternalEfc(tp.code, tp);
                
                tp = new StrMobExtrnEfc();
                tp.point = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                tp.code = (int)MonsterEffectManager.MonsterSpecificEffect.Spe_DroneRustCleaner_Atck;
                tp.duration = 0.8f;
                tp.rotation = new Vector3(0,0,randomRotationZ + 270);
                
                GameObject warningTp4 = MonsterEffectManager.RunExternalEfc(tp.code, tp);

                GameObject laserTp1 = null;
                
                GameObject laserTp2 = null;
                
                GameObject laserTp3 = null;
                
                GameObject laserTp4 = null;
                
                // Runs once per frame until 4 seconds of deltaTime have been summed. Each pass
                // first snaps all four warnings to the drone's current collider-offset point.
                while (cycleTime < 4f)
                {
                    warningTp1.transform.position = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                    warningTp2.transform.position = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                    warningTp3.transform.position = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                    warningTp4.transform.position = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                    
                    cycleTime += Time.deltaTime;

                    // The first frame at or past 0.8 seconds spawns the lasers; at 60 frames per
                    // second that is about the 48th frame of the window.
                    if (!isHitOnce && cycleTime >= 0.8f)
                    {
                        isHitOnce = true;
                        
                        // No startPoint is set here. The else branch moves the lasers onto the
                        // drone from the next frame on.
                        StrMobExtrnPrjc prjcTp = new StrMobExtrnPrjc();
                        prjcTp.code = (int)MonsterPrjctManager.MonsterSpecificPrjc.Spe_DroneRustCleaner_Atck;
                        prjcTp.damage = TICK_DAMAGE;
                        prjcTp.duration = 0.8f;
                        prjcTp.punchPower = HIT_DELAY;
                        prjcTp.rotation = new Vector3(0, 0, randomRotationZ);

                        laserTp1 = MonsterPrjctManager.ShotPrjc(prjcTp.code, prjcTp);

                        prjcTp = new StrMobExtrnPrjc();
                        prjcTp.code = (int)MonsterPrjctManager.MonsterSpecificPrjc.Spe_DroneRustCleaner_Atck;
                        prjcTp.damage = TICK_DAMAGE;
                        prjcTp.duration = 0.8f;
                        prjcTp.punchPower = HIT_DELAY;
                        prjcTp.rotation = new Vector3(0, 0, randomRotationZ + 90);

                        laserTp2 = MonsterPrjctManager.ShotPrjc(prjcTp.code, prjcTp);
                        
                        prjcTp = new StrMobExtrnPrjc();
                        prjcTp.code = (int)MonsterPrjctManager.MonsterSpecificPrjc.Spe_DroneRustCleaner_Atck;
                        prjcTp.damage = TICK_DAMAGE;
                        prjcTp.duration = 0.8f;
                        prjcTp.punchPower = HIT_DELAY;
                        prjcTp.rotation = new Vector3(0, 0, randomRotationZ + 180);

                        laserTp3 = MonsterPrjctManager.ShotPrjc(prjcTp.code, prjcTp);
                        
                        prjcTp = new StrMobExtrnPrjc();
                        prjcTp.code = (int)MonsterPrjctManager.MonsterSpecificPrjc.Spe_DroneRustCleaner_Atck;
                        prjcTp.damage = TICK_DAMAGE;
                        prjcTp.duration = 0.8f;
                        prjcTp.punchPower = HIT_DELAY;
                        prjcTp.rotation = new Vector3(0, 0, randomRotationZ + 270);

                        laserTp4 = MonsterPrjctManager.ShotPrjc(prjcTp.code, prjcTp);
                    }
                    else if (cycleTime >= 0.8f && laserTp1 != null)
                    {
                        laserTp1.transform.position = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                        laserTp2.transform.position = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                        laserTp3.transform.position = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                        laserTp4.transform.position = (refInforms.getCurPosition + refInforms.getMonsterCollider.offset);
                    }

                    // Yielding one frame per pass is what makes the deltaTime sum track real time.
                    yield return null;
                }

                funcStopAttackAnim();
                
                // Ends the pattern, then yields one more frame before the local laser references
                // are dropped and the outer loop restarts.
                refInforms.p_mainRoutineCode = 0;
                
                yield return null;

                laserTp1 = null;
                laserTp2 = null;
                laserTp3 = null;
                laserTp4 = null;
                
            }
        }


        /// <summary>
        /// Undoes the attack's speed change and movement state, restarts the 2-second cooldown and
        /// clears the hit flag for the next run.
        /// </summary>
        public bool isSuccess()
        {
            refInforms.p_speedFigures = 1;
            refInforms.p_moveState = MobMoveStateGroup.General;
            curDelayTime = 0;
            isHitOnce = false;
            return true;
        }

        public bool CheckCondition()
        {
            if (!refInforms.p_enableTrack)
            {
                return false;
            }

            if (!CheckDistanceToPlayer())
            {
                return false;
            }

            // This passes at a cooldown of 2 or more, while isReady returns true only above 2. At
            // exactly 2.0 they disagree.
            if (MAX_COOLTIME >  curDelayTime)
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

        bool CheckDistanceToPlayer()
        {
            // Strict comparison: a reading of exactly 5 is out of range.
            if (refInforms.getNormToPlayer < 5)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Returns the base damage scaled by the mob's basicPower.
        /// </summary>
        public float GetDamageDegree()
        {
            return DAMAGE * refInforms.getMobStat.basicPower;
        }

        /// <summary>
        /// Clears the references the routine calls. After this, AttackRun can no longer be resumed
        /// without hitting null delegates.
        /// </summary>
        void RunDuringDestroy()
        {
            damageBoxAvailableFunc = null;
            
            reInitialzationFunc = null;
            
            animFunc = null;

            waitForLoopAttack = null;

            funcPlayAttackAnim = null;
            
            funcStopAttackAnim = null;

            funcControlMoveAccess = null;
            
            isLoopingIdleAnim = null;
            
            isLoopingAttackAnim = null;
        }
    }
