/*
 * Fires an aimed shot pattern that first classifies where the target sits vertically. The routine
 * stops movement and sorts the direction to the target into type 0, 1 or 2. For types 0 and 1 it
 * plays the matching attack animation and waits for it to finish; type 2 plays nothing. Either way
 * it then sets p_mainRoutineCode to 0. FireBullet aims from the muzzle through a point that
 * SetupStandardPoint bends upward off the muzzle–target midpoint, and the shot always goes to the
 * facing side and never downward. curDelayTime carries the 0.5-second cooldown between isReady,
 * CheckCondition and isSuccess.
 */
using System;
using UnityEngine;

    internal class HitPatternRobotBGeneral : MobAttackCollect, IMobAttackCollect
    {
        private float PROJECTILE_DAMAGE = 15;
        private float MAX_COOLTIME = 0.5f;
        private float PROJECTILE_SPEED = 10f;

        /// <summary>
        /// Scratch direction written by both RunAttackQuarter and FireBullet; each overwrites it
        /// before reading.
        /// </summary>
        Vector2 dirForShot;
        
        private float curDelayTime;
        
        /// <summary>
        /// Set by RunAttackQuarter on every cycle and read right after it to pick the animation.
        /// </summary>
        private int AtckType;

        public UnionFactorRead.UnionDelegateBool IsAttackAnimOver;
        
        public UnionFactorRead.UnionDelegateBool IsIdleAnimLooping;
        
        public UnionFactorRead.UnionDelegateVoid<int> playAttackAnim;
        
        public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;
        
        private CustomWaitUntil waitUntilIdleAnimLoop = new CustomWaitUntil();
        private CustomWaitUntil waitUntilAttackAnimOver = new CustomWaitUntil();
       
        public HitPatternRobotBGeneral(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            attackRoutine = AttackRun();
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }

        public System.Collections.IEnumerator AttackRun()
        {
            // These conditions are bound when the routine first advances, not in the constructor,
            // so the delegate fields only need to be set before that.
            CustomWaitUntil.AssighCondition(waitUntilIdleAnimLoop, () => IsIdleAnimLooping());
            CustomWaitUntil.AssighCondition(waitUntilAttackAnimOver, () => IsAttackAnimOver());
            
            while (true)
            {
                refInforms.p_moveState = MobMoveStateGroup.Stop;
                
                RunAttackQuarter();
                
                // Type 2 skips the animation and the wait, so the pattern ends on the same frame
                // it started.
                if(AtckType < 2) 
                {
                    playAttackAnim(AtckType);
                    
                    yield return waitUntilAttackAnimOver;
                }
                
                refInforms.p_mainRoutineCode = 0;
                
                yield return null;
            }
        }

        public bool isSuccess()
        {
            refInforms.p_moveState = MobMoveStateGroup.General;
            
            curDelayTime = 0;
            
            return true;
        }

        public bool CheckCondition()
        {
            if (!refInforms.p_enableTrack)
            {
                return false;
            }

            if (MAX_COOLTIME >= curDelayTime)
            {
                return false;
            }
            
            if (8f <= refInforms.getNormToTaget)
            {
                return false;
            }

            // Mathf.Sign returns 1 for zero, so a target straight above or below counts as being
            // on the positive side. The robot must face the target's side to attack.
            if (refInforms.getSignForRotationY != Mathf.Sign(refInforms.getDirTarget.x))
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

        public void FireBullet()
        {
            Vector2 dirTarget = (SetupStandardPoint() - funcGetMuzzlePoint());
                
            dirForShot = dirTarget.normalized;

            // Mirrors the shot onto the facing side. With facing sign +1, a direction of (-0.6,
            // -0.8) becomes (0.6, 0.8).
            dirForShot.x = Mathf.Abs(dirForShot.x) * refInforms.getSignForRotationY;
            // Taking the absolute value keeps the vertical part at zero or above, so shots never
            // aim down.
            dirForShot.y = Mathf.Abs(dirForShot.y);
            
            StrMobExtrnPrjc tpStruc = new StrMobExtrnPrjc();
            
            tpStruc.code = (int)MonsterPrjctManager.MonsterSpecificPrjc.Spe_Robot_A_ServoBurn;
            tpStruc.damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower;
            tpStruc.Speed = PROJECTILE_SPEED;
            // Start point jitters up or down by at most 0.08; targetPoint is the muzzle plus the
            // unit direction.
            tpStruc.startPoint = funcGetMuzzlePoint() + Vector2.up * UnityEngine.Random.Range(-0.08f, 0.08f);
            tpStruc.targetPoint = funcGetMuzzlePoint() + dirForShot;
            tpStruc.scale = Vector3.one;
            tpStruc.duration = 7f;
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
        }

        void RunAttackQuarter()
        {

            // Only the y component drives the classification; x is forced to the facing sign but
            // not tested.
            dirForShot = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

            dirForShot.x = Mathf.Abs(dirForShot.x) * refInforms.getSignForRotationY;

            // Type 0 covers y strictly between -0.1 and 0.3, meaning a roughly level target.
            if (Mathf.Abs(dirForShot.y) < 0.3f && dirForShot.y > -0.1f)
            {
                AtckType = 0;
                
                return;
            }

            // Type 1 covers y from 0.3 to 0.8 inclusive. A target 3 right and 1 up gives y ≈
            // 0.316, so it falls here. Any y of -0.1 or less, or above 0.8, falls through to type
            // 2.
            if (dirForShot.y >= 0.3f && dirForShot.y <= 0.8f)
            {
                AtckType = 1;
                
                return;
            }
            
            AtckType = 2;
        }

        Vector2 SetupStandardPoint()
        {
            // Begins at the midpoint between the target and the muzzle.
            Vector2 atckStandardPoint = Vector2.Lerp(refInforms.getCurTargetPosition, funcGetMuzzlePoint(), 0.5f);

            Vector2 dirTarget = (refInforms.getCurTargetPosition - funcGetMuzzlePoint()).normalized;

            // Mathf.Lerp clamps its factor, so the sideways push grows with distance up to 10
            // units and then stays at 1. A target 5 units away gives 0.5; one 20 units away gives
            // 1.
            float distance = Mathf.Lerp(0, 1f, Vector2.Distance(refInforms.getCurTargetPosition, funcGetMuzzlePoint()) / 10f);

            // Guards the slope division below. A perfectly horizontal or vertical direction
            // returns the unbent midpoint.
            if (dirTarget.x == 0 || dirTarget.y == 0)
            {
                return atckStandardPoint;
            }

            float richTp = dirTarget.y / dirTarget.x;

            Vector2 q1 = new Vector2(-dirTarget.y, dirTarget.x);
            Vector2 q4 = new Vector2(dirTarget.y, -dirTarget.x);

            // With a unit direction these reduce to q1Tp = 1/dir.x and q4Tp = -1/dir.x. The branch
            // therefore picks q1 when the target is to the right and q4 when it is to the left. In
            // both cases the chosen perpendicular has a positive y, so the aim point is pushed
            // upward.
            float q1Tp = q1.y - richTp * q1.x;
            float q4Tp = q4.y - richTp * q4.x;

            // For dir (0.6, 0.8): q1Tp = 0.6 + 1.0667 ≈ 1.667 > 0, so the midpoint moves by (-0.8,
            // 0.6) × distance.
            if (Mathf.Sign(q1Tp) > 0)
            {
                atckStandardPoint.x += q1.x * distance;

                atckStandardPoint.y += q1.y * distance;
            }
            else if (Mathf.Sign(q4Tp) > 0)
            {
                atckStandardPoint.x += q4.x * distance;

                atckStandardPoint.y += q4.y * distance;
            }
            
            return atckStandardPoint;
        }
        
        void RunDuringDestroy()
        {
            damageBoxAvailableFunc = null;
            
            reInitialzationFunc = null;
            
            animFunc = null;
            
            IsAttackAnimOver = null;
            
            IsIdleAnimLooping = null;
            
            playAttackAnim = null;
            
            funcGetMuzzlePoint = null;

            waitUntilIdleAnimLoop = null;
            
            waitUntilAttackAnimOver = null;
        }
    }
