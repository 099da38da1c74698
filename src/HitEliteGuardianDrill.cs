using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drill attack for the elite guardian: it stops movement, fires once each time the muzzle flag
/// switches on, and aims the gun at the player every frame.
/// </summary>
internal class HitEliteGuardianDrill : MobAttackCollect, IMobAttackCollect
{
    float DAMAGE = 35f;
    float MAX_COOLTIME = 5f;

    float curCooltime;

    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;      //드릴 공격 전용 애니메이션 실행
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverClip;    //애니메이터의 해당 클립에 대한 종료 시점 제출
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingClip;     //애니메이터의 해당 클립에 대한 반복 시점 제출
    public UnionFactorRead.UnionDelegateVoid<Vector3> funcSetRotationForGun;    //총기 회전 체크
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;            //드릴 공격 전용 애니메이션 종료(스테이트 복귀)
    public UnionFactorRead.UnionDelegateBool funcGetIsMuzzleActive;         //애니메이터의 MuzzleActive 변수 반환 요청
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;         //총구 위치 받아오기
    bool onceEnablePerActive;                                               //1회성 발사 체크 요구
    bool enableMuzzleRotation;                                              //총구 회전 가능 체크(드릴 공격 동작 시작 시)
    bool stopCurAttack;                                                     //공격을 중간에 취소해야할 상황일 때 전달되는 변수(현재 각도 계산후 90도 리턴시)
    /// <summary>
    /// Returns 1 when the mob faces 180 degrees on y and -1 otherwise; the Walk attack uses the
    /// opposite sign.
    /// </summary>
    float getCurViewDir{get{return refInforms.getMobObject.transform.eulerAngles.y==180?1:-1;}}

    public int attackAnimNumber = 1; //0번은 근접, 1번은 기관총, 2번은 스톰프, 3번은 산탄, 4번. 그라비티, 5. 풀스타일

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();         //드릴 공격 시키면 실행되는 블락 루틴(공격 끊는 시점 = 클립 최종 완료)
    CustomWaitUntil waitLoopingAttack = new CustomWaitUntil();          //드릴 공격 시키면 실행되는 블락 루틴(공격 체크 시점 = 클립 반복구간 진입)

    public HitEliteGuardianDrill(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        // Ends the attack when the clip finishes, or earlier when aiming sets stopCurAttack.
        CustomWaitUntil.AssighCondition(waitLoopOverAttack,() => {
            return funcIsLoopOverClip("ClipEliteGuardianAtckTp1") || stopCurAttack;
        });
        CustomWaitUntil.AssighCondition(waitLoopingAttack,() => { 
            return funcIsLoopingClip("ClipEliteGuardianAtckTp1"); 
        });
        // These run every frame, not only during the attack, so the muzzle flag alone decides when
        // a shot is fired.
        refInforms.funcsRunUpdate += ShotBullet;                    //중간에 총알 생성 함수 추가
        refInforms.funcsRunUpdate += UpdateRotationMuzzle;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() //해당 몬스터의 드릴 공격 동작은 범용 루틴을 탈피하여 개별 분리된다. 이에 독립된 코루틴을 생성하여 진행한다.
    {
        while (true)
        {
            // Movement is only set back to General in isSuccess, so the boss stays stopped until
            // that runs.
            refInforms.p_moveState = MobMoveStateGroup.Stop;    //이동과 공격이 분리됨
            funcPlayAttackAnim(attackAnimNumber);
            yield return waitLoopingAttack;                         //해당 어택 애니메이션의 1루프가 끝났을 때 발사 개시(이후는 총알 업데이트에서 관리)
            enableMuzzleRotation = true;
            yield return waitLoopOverAttack;                        //손을 때는 시점에 클립 종료
            // Clear the cancel flag before the next cycle; otherwise the next wait would end at
            // once.
            stopCurAttack = false;
            enableMuzzleRotation = false;                           //총구 회전 중단
            funcStopAttackAnim();                                   //드릴 관련 애니메이션 종료
            refInforms.p_mainRoutineCode = 0;                       //이하 공통 코드(총괄 루틴 텀 돌입 및 이동 상태 보정) (각 공격마다 업데이트)
            yield return null;
        }
    }

    /// <summary>
    /// Resets the gun rotation and movement and starts the cooldown from 0.
    /// </summary>
    public bool isSuccess()
    {
        funcSetRotationForGun(Vector3.zero);
        refInforms.p_moveState = MobMoveStateGroup.General;  //이동 상태 복원
        curCooltime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        // Fires only when the player is more than 4 units away along x, so the drill is a ranged
        // option.
        if(curCooltime >= MAX_COOLTIME && refInforms.getNormXToTarget > 4){ return true;}
        else{return false;}
    }
    /// <summary>
    /// Counts up the cooldown until it reaches the limit; it never signals readiness itself.
    /// </summary>
    public bool isReady()
    {
        if(curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    private void ShotBullet()
    {
        // Edge trigger: one shot per rising edge of the muzzle flag, however many frames it stays
        // on.
        if(funcGetIsMuzzleActive() && !onceEnablePerActive)//이전 프레임에 드릴 애니메이션 반복구간에 진입하지 않았고, 현재 프레임에 진입했다면 총알 시전
        {
            StrMobExtrnPrjc strBullet = new StrMobExtrnPrjc();

            strBullet.code = 16110101;
            strBullet.startPoint = funcGetMuzzlePoint();
            strBullet.targetPoint = UnionFactorRead.getPlayerPosition;
            strBullet.duration = 1;
            strBullet.damage = DAMAGE;

            MonsterPrjctManager.ShotPrjc(strBullet.code, strBullet);
            
            onceEnablePerActive = true;                             //1회성 발사

        }else if (!funcGetIsMuzzleActive() && onceEnablePerActive)  //이전 프레임에 드릴 애니메이션 반복구간에 진입했고, 현재 프레임에 빠져나왔다면 1회성 발사 체크 요구 해제
        {
            onceEnablePerActive = false;
        }
    }
    private void UpdateRotationMuzzle()
    {
        if(enableMuzzleRotation)
        {
            Vector2 curDirVector = (UnionFactorRead.getPlayerPosition - funcGetMuzzlePoint()).normalized;
            // The angle is capped at 90; at exactly 90 the player is behind or straight above or
            // below, so the attack is cancelled.
            float curAngle = Mathf.Min(Mathf.Abs(Vector2.Angle(Vector2.right * getCurViewDir, curDirVector)), 90f);

            // Also cancels when the player is within 1 unit of the muzzle, where the direction is
            // unreliable.
            if(curAngle == 90 || (funcGetMuzzlePoint() - UnionFactorRead.getPlayerPosition).sqrMagnitude < 1f){
                stopCurAttack = true;
            }else{
                // The angle from Vector2.Angle has no sign, so the sign of the y direction sets
                // whether the gun turns up or down.
                funcSetRotationForGun(new Vector3(0,0, -curAngle * Mathf.Sign(curDirVector.y)));
            }
        }
        
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        funcStopAttackAnim = null;
        funcPlayAttackAnim = null;
        funcIsLoopOverClip = null;
        funcGetMuzzlePoint = null;
        funcGetIsMuzzleActive = null;
        waitLoopOverAttack = null;
        funcSetRotationForGun = null;
        funcIsLoopingClip = null;
    }
}
