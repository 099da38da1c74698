/*
 * Drives a stationary charge attack with a 6-second cooldown. The routine stops movement, plays
 * the charge animation, waits for that clip's loop to be over and stops it. It then waits for the
 * idle clip to loop, restores General movement and sets p_mainRoutineCode to 0. Cooldown state is
 * split across two fields: isReady advances curDelayTime and latches delayWaitOver, CheckCondition
 * requires that latch, and isSuccess clears both. FireBullet sprays ten projectiles from the
 * muzzle toward the facing side at randomized angles.
 */
using System;
using System.Collections;
using UnityEngine;

    internal class HitPatternRobotBGiantTp1 : MobAttackCollect, IMobAttackCollect
    {
        /// <summary>
        /// Scaled by basicPower at fire time; with basicPower 1.5 each projectile deals 15.
        /// </summary>
        public const float PROJECTILE_DAMAGE = 10;
        
        public const float MAX_COOLTIME = 6f;
        
        public const float PROJECTILE_SPEED = 7;
        
        private float curDelayTime; // 공격 쿨타임만 따로 계산할 변수
        
        private bool delayWaitOver; // 공격 쿨타임이 지났는지 검사용 변수
        
        public UnionFactorRead.UnionDelegateVoid funcStopAtckAnim;
        
        public UnionFactorRead.UnionDelegateVoid funcPlayAtckAnim;
        
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAtckAnim;
        
        public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingIdleAnim;
        
        public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;
        
        private CustomWaitUntil waitForLoopIdle = new CustomWaitUntil(); // 공격후  루프되는 Idle 체크용
       
        private CustomWaitUntil waitForAttackOver = new CustomWaitUntil(); // 공격 애니메이션 끝남여부 체크용
        
        #region 시작/종료 시퀀스

        // 객체 생성(생성자) - 패턴의 기능을 수행하는 데 필요한 초기 정보들을 전달받음
        public HitPatternRobotBGiantTp1(MobAllRefObjectsCollect _ref) : base(_ref)
        {
            attackRoutine = AttackRun(); //코루틴 할당 이후 원하는 타이밍에 실행
            
            // The lambdas read the delegate fields when the wait is checked, so they may be
            // assigned after construction but before the routine runs.
            CustomWaitUntil.AssighCondition(waitForAttackOver, () => funcIsLoopOverAtckAnim("ClipBGiantRobotCharge"));
            
            CustomWaitUntil.AssighCondition(waitForLoopIdle, () => funcIsLoopingIdleAnim("ClipBGiantRobotIdle"));
            
            refInforms.funcsRunOnDestroy += RunDuringDestroy;
        }
        
        // 패턴의 동작 수행 루틴
        public IEnumerator AttackRun()
        {
            while (true)
            {
                refInforms.p_moveState = MobMoveStateGroup.Stop; // 몬스터 이동 방식 조정
                
                funcPlayAtckAnim(); //몬스터 애니메이터 클립 변경
                
                yield return waitForAttackOver; // 공격 애니메이션 끝남여부 검사
                
                // The animation is stopped before waiting for idle, so the routine waits until
                // idle actually loops before giving control back.
                funcStopAtckAnim();
                
                yield return waitForLoopIdle;
                
                refInforms.p_moveState = MobMoveStateGroup.General; // 몬스터 이동 상태 정상화
                
                refInforms.p_mainRoutineCode = 0; // 원래 강제 Idle 상태로 전환(공격패턴 끊김 방지 코드)
                
                yield return null;
            }
        }

        // 현재 패턴 진행이 완료되었을때 수행됨
        public bool isSuccess()
        {   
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

            if (refInforms.getNormToPlayer >= 8)
            {
                return false;
            }

            // delayWaitOver is set only by isReady and cleared only by isSuccess, so after each
            // attack this blocks until isReady has again seen more than 6 seconds.
            if (!delayWaitOver)
            {
                return false;
            }
            
            return true;
        }

        // 공격 조건이 갖춰졌을때, 바로 공격을 수행하지 못하고 조건을 계속 반복 체크하는 함수(ex: 쿨타임 체크)
        public bool isReady()
        {
            // Time is added only while the cooldown is still running. Once past 6 seconds the
            // clock stops growing and every later call keeps returning true with the latch set. At
            // 60 frames per second that takes about 361 calls.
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
        
        // 몬스터를 제어하고 관리하는 매니저를 경유해서 투사체를 발사하는 함수
        public void FireBullet() // 몬스터 생성 매니져를 경유해서 투사체를 발사하는 함수
        {
            // The horizontal part is ±1 by facing sign and the vertical part is random in ±1.5
            // before normalizing. Facing -1 with a vertical draw of 1.5 gives about (-0.555,
            // 0.832).
            Vector2 dirForShot = (Vector2.right * refInforms.getSignForRotationY) + (Vector2.up * UnityEngine.Random.Range(-1.5f, 1.5f));
            
            Vector2 dirNormalized = dirForShot.normalized;

            // These bound the vertical part for the other nine shots. After normalizing, they span
            // about -0.62 to 0.77 in y, so the spread leans upward.
            float minDegree = -0.8f;
            float maxDegree = 1.2f;
            
            // One struct is reused for all ten shots. After the first shot, only targetPoint and
            // Speed change, so damage, start point, scale and duration stay as set here.
            StrMobExtrnPrjc tpStruc = new StrMobExtrnPrjc();
            
            tpStruc.code = (int)MonsterPrjctManager.MonsterSpecificPrjc.Spe_Robot_A_ServoBurn;
            tpStruc.damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower;
            tpStruc.Speed = PROJECTILE_SPEED;
            tpStruc.startPoint = funcGetMuzzlePoint();
            tpStruc.targetPoint = funcGetMuzzlePoint() + dirNormalized;
            // All ten projectiles use this 0.75 scale.
            tpStruc.scale = new Vector3(0.75f, 0.75f, 1);
            tpStruc.duration = 7f;
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);


            dirForShot = (Vector2.right * refInforms.getSignForRotationY) + (Vector2.up * UnityEngine.Random.Range(minDegree, maxDegree));
            
            tpStruc.targetPoint = (funcGetMuzzlePoint() + dirForShot.normalized);

            // Each of the nine shots gets a random factor between 0.8 and 1.5, so speeds land
            // roughly between 5.6 and 10.5.
            tpStruc.Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(1.5f, 0.8f);
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
            
            
            dirForShot = (Vector2.right * refInforms.getSignForRotationY) + (Vector2.up * UnityEngine.Random.Range(minDegree, maxDegree));
            
            tpStruc.targetPoint = (funcGetMuzzlePoint() + dirForShot.normalized);

            tpStruc.Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(1.5f, 0.8f);
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
            
            
            dirForShot = (Vector2.right * refInforms.getSignForRotationY) + (Vector2.up * UnityEngine.Random.Range(minDegree, maxDegree));
            
            tpStruc.targetPoint = (funcGetMuzzlePoint() + dirForShot.normalized);

            tpStruc.Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(1.5f, 0.8f);
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
            
            
            dirForShot = (Vector2.right * refInforms.getSignForRotationY) + (Vector2.up * UnityEngine.Random.Range(minDegree, maxDegree));
            
            tpStruc.targetPoint = (funcGetMuzzlePoint() + dirForShot.normalized);

            tpStruc.Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(1.5f, 0.8f);
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
            
            
            dirForShot = (Vector2.right * refInforms.getSignForRotationY) + (Vector2.up * UnityEngine.Random.Range(minDegree, maxDegree));
            
            tpStruc.targetPoint = (funcGetMuzzlePoint() + dirForShot.normalized);

            tpStruc.Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(1.5f, 0.8f);
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
            
            
            dirForShot = (Vector2.right * refInforms.getSignForRotationY) + (Vector2.up * UnityEngine.Random.Range(minDegree, maxDegree));
            
            tpStruc.targetPoint = (funcGetMuzzlePoint() + dirForShot.normalized);

            tpStruc.Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(1.5f, 0.8f);
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
            
            
            dirForShot = (Vector2.right * refInforms.getSignForRotationY) + (Vector2.up * UnityEngine.Random.Range(minDegree, maxDegree));
            
            tpStruc.targetPoint = (funcGetMuzzlePoint() + dirForShot.normalized);

            tpStruc.Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(1.5f, 0.8f);
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
            
            
            dirForShot = (Vector2.right * refInforms.getSignForRotationY) + (Vector2.up * UnityEngine.Random.Range(minDegree, maxDegree));
            
            tpStruc.targetPoint = (funcGetMuzzlePoint() + dirForShot.normalized);

            tpStruc.Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(1.5f, 0.8f);
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
            
            
            dirForShot = (Vector2.right * refInforms.getSignForRotationY) + (Vector2.up * UnityEngine.Random.Range(minDegree, maxDegree));
            
            tpStruc.targetPoint = (funcGetMuzzlePoint() + dirForShot.normalized);

            tpStruc.Speed = PROJECTILE_SPEED * UnityEngine.Random.Range(1.5f, 0.8f);
            
            MonsterPrjctManager.ShotPrjc(tpStruc.code, tpStruc);
        }
        
        /// <summary>
        /// Clears every delegate and wait the routine uses. AttackRun and FireBullet cannot run
        /// after this.
        /// </summary>
        void RunDuringDestroy()
        {
            damageBoxAvailableFunc = null;
            
            reInitialzationFunc = null;
            
            animFunc = null;
            
            funcStopAtckAnim = null;
            
            funcPlayAtckAnim = null;
            
            funcIsLoopOverAtckAnim = null;
            
            funcIsLoopingIdleAnim = null;
            
            funcGetMuzzlePoint = null;

            waitForLoopIdle = null;
            
            waitForAttackOver = null;
        }
        
        #endregion
    }
