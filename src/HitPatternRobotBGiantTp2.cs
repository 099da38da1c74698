/*
 * Drives a ground-slam pattern that spreads shock waves outward along the floor. The routine stops
 * movement, plays the chop animation and waits until the muzzle object is active. It then fires a
 * shock wave at the muzzle and, every 0.1 seconds, one more at each side offset from 1 to
 * maxPivotCount − 1 units wherever CheckSideSpace finds a floor point. At maxPivotCount units it
 * places a shield on each valid side, waits for the chop clip to finish, stops it, waits for the
 * idle loop and sets p_mainRoutineCode to 0. isReady, CheckCondition and isSuccess share the
 * 8-second cooldown latch.
 */
using System.Collections;
using UnityEngine;

    internal class HitPatternRobotBGiantTp2 : MobAttackCollect, IMobAttackCollect
    {
        private float Shock_DAMAGE = 40;
        
        private float Shield_DAMAGE = 3;
        
        private float MAX_COOLTIME = 8f;
        
        private float KnockBack_Power = 5f;
        
        /// <summary>
        /// With 4, shock waves can appear at 0, ±1, ±2 and ±3 units and shields at ±4. That is at
        /// most seven waves and two shields per attack.
        /// </summary>
        private int maxPivotCount = 4; // 최대로 균열을 얼마나 만들것이냐 조정
        
        private float curDelayTime; // 공격 쿨타임만 따로 계산할 변수
        
        private bool delayWaitOver; // 공격 쿨타임이 지났는지 검사용 변수
        
        public UnionFactorRead.UnionDelegateVoid funcStopAtckAnim;
        
        public UnionFactorRead.UnionDelegateVoid funcPlayAtckAnim;
        
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAtckAnim;
        
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingIdleAnim;
        
        public UnionFactorRead.UnionDelegateBool funcIsActiveMuzzleObj;
        
        public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;
        
        private CustomWaitUntil waitForLoopIdle = new CustomWaitUntil(); // 공격후 루프되는 Idle 체크용
       
        private CustomWaitUntil waitForAttackOver = new CustomWaitUntil(); // 공격 애니메이션 끝남여부 체크용
        
        private CustomWaitUntil waitForActiveMuzzleObj = new CustomWaitUntil(); // 총구 오브젝트 활성화 여부 체크용
        
        /// <summary>
        /// Spaces each outward step 0.1 seconds apart, including the step before the shields.
        /// </summary>
        private CustomWaitForSeconds attackdelay = new CustomWaitForSeconds(); // 충격파 생성 간격
        
        #region 시작/종료 시퀀스

        // 객체 생성(생성자) - 패턴의 기능을 수행하는 데 필요한 초기 정보들을 전달받음
        public HitPatternRobotBGiantTp2(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            attackRoutine = AttackRun(); //코루틴 할당 이후 원하는 타이밍에 실행
            
            CustomWaitForSeconds.AssighDelayTime(attackdelay, 0.1f);
            
            CustomWaitUntil.AssighCondition(waitForLoopIdle, () => funcIsLoopingIdleAnim("ClipBGiantRobotIdle"));
            
            CustomWaitUntil.AssighCondition(waitForAttackOver, () => funcIsLoopOverAtckAnim("ClipBGiantRobotChop"));
            
            CustomWaitUntil.AssighCondition(waitForActiveMuzzleObj, () => funcIsActiveMuzzleObj());
            
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }
        
        // 패턴의 동작 수행 루틴
        public IEnumerator AttackRun()
        {
            while (true)
            {
                refInforms.p_moveState = MobMoveStateGroup.Stop; // 몬스터 이동 방식 조정
                
                funcPlayAtckAnim(); //몬스터 애니메이터 클립 변경
                
                // The first shock wave is timed to the muzzle object becoming active, not to a
                // fixed delay.
                yield return waitForActiveMuzzleObj;
                
                RunShockWave(Vector2.zero); 
                
                bool leftSpaceCheck;
                
                bool rightSpaceCheck;
                
                // Starts at 1 because offset 0 was already fired above, and stops before
                // maxPivotCount because that offset is used for the shields.
                for (int i = 1; i < maxPivotCount; i ++)
                {
                    yield return attackdelay;
                    
                    // Each offset is checked on its own. A failed check skips only that position,
                    // so ground farther out can still get a wave.
                    leftSpaceCheck = CheckSideSpace(Vector2.left * i);
                    
                    rightSpaceCheck = CheckSideSpace(Vector2.right * i);
                    
                    if (leftSpaceCheck)
                    {
                        RunShockWave(Vector2.left * i);
                    }
                    
                    if (rightSpaceCheck)
                    {
                        RunShockWave(Vector2.right * i);
                    }
                }
                
                // Shields use the same floor check at the outermost offset; a side without a floor
                // point there gets no shield.
                yield return attackdelay;
                
                leftSpaceCheck = CheckSideSpace(Vector2.left * maxPivotCount);
                    
                rightSpaceCheck = CheckSideSpace(Vector2.right * maxPivotCount);
                
                if (leftSpaceCheck)
                {
                    PlaceShield(Vector2.left * maxPivotCount);
                }
                
                if (rightSpaceCheck)
                {
                    PlaceShield(Vector2.right * maxPivotCount);
                }
                
                // Waits for the chop clip even after all waves and shields are placed, so the
                // robot stays stopped until the animation ends.
                yield return waitForAttackOver;
                
                funcStopAtckAnim();
                
                yield return waitForLoopIdle;
                
                refInforms.p_mainRoutineCode = 0; // 원래 강제 Idle 상태로 전환(공격패턴 끊김 방지 코드)
                
                yield return null;
            }
        }

        // 현재 패턴 진행이 완료되었을때 수행됨
        public bool isSuccess()
        {        
            refInforms.p_moveState = MobMoveStateGroup.General; // 몬스터 이동 방식 조정
            
            delayWaitOver = false;
            
            curDelayTime = 0;   // 쿨타임 재계산 초기화
            
            return true;
        }

        // 공격 조건을 점검하는 함수
        public bool CheckCondition()
        {
            if (!refInforms.p_enableTrack)
            {
                return false;
            }

            if (refInforms.getNormToPlayer >= 6f)
            {
                return false;
            }

            if (!delayWaitOver)
            {
                return false;
            }
            
            return true;
        }

        // 공격 조건이 갖춰졌을때, 바로 공격을 수행하지 못하고 조건을 계속 반복 체크하는 함수(ex: 쿨타임 체크)
        public bool isReady()
        {
            // Accumulates only until past 8 seconds, then keeps returning true with delayWaitOver
            // latched until isSuccess clears it.
            if (MAX_COOLTIME < curDelayTime)
            {
                delayWaitOver = true;
                return true;
            }
            else
            {
                curDelayTime += Time.deltaTime;
                return false;
            }
        }

        /// <summary>
        /// The offset is added to the muzzle point, so offsets are measured in world units from the
        /// muzzle. Damage scales with basicPower: 40 × 1.2 = 48.
        /// </summary>
        void RunShockWave(Vector2 vector)
        {
            StrMobExtrnPrjc tpStruc = new StrMobExtrnPrjc();
            
            tpStruc.code = (int)MonsterPrjctManager.MonsterSpecificPrjc.Spe_Robot_G_ServoBurn_ShockWave;
            tpStruc.damage = Shock_DAMAGE * refInforms.getMobStat.basicPower;
            // Knockback always points straight up, with power 5.
            tpStruc.dirForPunch = Vector2.up;
            tpStruc.punchPower = KnockBack_Power;
            tpStruc.startPoint = funcGetMuzzlePoint() + vector;
            tpStruc.duration = 0.5f;
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
        }
        
        /// <summary>
        /// A low-damage, long-lived object: 3 × basicPower damage for 5.8 seconds, placed at the
        /// outer offset.
        /// </summary>
        void PlaceShield(Vector2 vector)
        {
            StrMobExtrnPrjc tpStruc = new StrMobExtrnPrjc();
            
            tpStruc.code = (int)MonsterPrjctManager.MonsterSpecificPrjc.Spe_Robot_G_ServoBurn_Shield;
            tpStruc.damage = Shield_DAMAGE * refInforms.getMobStat.basicPower;
            tpStruc.startPoint = funcGetMuzzlePoint() + vector;
            tpStruc.duration = 5.8f;
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
        }

        bool CheckSideSpace(Vector2 _vector)
        {
            // The mask combines the two layers because shift binds tighter than |. Unity's
            // Object-to-bool conversion makes the cast true when a collider is found at the point.
            bool flow1 = (bool)(Physics2D.OverlapPoint(
                funcGetMuzzlePoint() + _vector,
                1 << (int)UnionFactorRead.getLayerNumberInforms.forGround | 1 << (int)UnionFactorRead.getLayerNumberInforms.flatform));
            
            bool flow2 = (bool)(Physics2D.OverlapPoint(
                funcGetMuzzlePoint() + (_vector + Vector2.up * 0.5f),
                1 << (int)UnionFactorRead.getLayerNumberInforms.forGround | 1 << (int)UnionFactorRead.getLayerNumberInforms.flatform));
            
            // True only when there is solid ground at the point and open space half a unit above
            // it. A wall fills both points and fails; a gap has nothing at the point and fails.
            if (flow1 && !flow2)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Also clears attackdelay and the three waits, so the routine cannot be resumed after
        /// destroy.
        /// </summary>
        void RunDuringDestroy()
        {
            damageBoxAvailableFunc = null;
            
            reInitialzationFunc = null;
            
            animFunc = null;
            
            funcPlayAtckAnim = null;

            funcStopAtckAnim = null;
            
            funcIsActiveMuzzleObj = null;
            
            funcIsLoopingIdleAnim = null;
            
            funcIsLoopOverAtckAnim = null;
            
            funcGetMuzzlePoint = null;

            waitForActiveMuzzleObj = null;
            
            waitForAttackOver = null;
            
            waitForLoopIdle = null;

            attackdelay = null;
        }
        
        #endregion
    }
