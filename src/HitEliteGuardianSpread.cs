using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spread attack: after the loop is reached and the muzzle lights up, it fires every 0.1 s until
/// the muzzle goes dark.
/// </summary>
internal class HitEliteGuardianSpread : MobAttackCollect, IMobAttackCollect
{
    float DAMAGE = 55f;
    float MAX_COOLTIME = 6f;

    float curCooltime;

    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;      //산탄 공격 전용 애니메이션 실행
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;            //산탄 공격 전용 애니메이션 종료(스테이트 복귀)
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverClip;    //애니메이터의 해당 클립에 대한 종료 시점 제출
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingClip;     //애니메이터의 해당 클립에 대한 반복 시점 제출
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;         //총구 위치 받아오기
    public UnionFactorRead.UnionDelegateVector2 funcGetHandPoint;           //조준(손) 위치 받아오기
    public UnionFactorRead.UnionDelegateBool funcGetIsMuzzleActive;         //애니메이터의 MuzzleActive 변수 반환 요청

    public int attackAnimNumber = 3; //0번은 근접, 1번은 기관총, 2번은 스톰프, 3번은 산탄, 4번. 그라비티, 5. 풀스타일

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    CustomWaitUntil waitLoopingAttack = new CustomWaitUntil();
    CustomWaitUntil waitUntilMuzzleActive = new CustomWaitUntil();

    /// <summary>
    /// One shared wait object is reused every shot so no new wait is created each 0.1 s.
    /// </summary>
    CustomWaitForSeconds zeroPointOne = new CustomWaitForSeconds();

    public HitEliteGuardianSpread(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitLoopOverAttack,() => {
            return funcIsLoopOverClip("ClipEliteGuardianAtckTp3");
        });
        CustomWaitUntil.AssighCondition(waitLoopingAttack,() => 
        { 
            return funcIsLoopingClip("ClipEliteGuardianAtckTp3"); 
        });
        CustomWaitUntil.AssighCondition(waitUntilMuzzleActive,() =>
        {
            return funcGetIsMuzzleActive();
        });
        CustomWaitForSeconds.AssighDelayTime(zeroPointOne,0.1f);

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() //해당 몬스터의 산탄 공격 동작은 범용 루틴을 탈피하여 개별 분리된다. 이에 독립된 코루틴을 생성하여 진행한다.
    {
        while (true)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;    //이동과 공격이 분리됨
            funcPlayAttackAnim(attackAnimNumber);               //공격 시전 신호
            // Both waits must pass in order; no bullet fires before the muzzle flag is true.
            yield return waitLoopingAttack;                         //해당 어택 애니메이션의 1루프가 끝났을 때 발사 개시(이후는 총알 업데이트에서 관리)
            yield return waitUntilMuzzleActive;                     //위 조건이 충족되고, 총구 발광 상태가 되면 총알 발사 시전(발광하기전에는 아예 총알 발사X)
            // Checked again after each 0.1 s wait; a muzzle active for 0.5 s gives about five
            // shots.
            while(funcGetIsMuzzleActive())                          //안에서 조건 체크하지 않고 바로 실행하는 이유는 조건 체크에 필요한 함수를 루프 중에도 간섭하지 않게 하기 위함.
            {
                ShotBullet();
                yield return zeroPointOne;
            }
            yield return waitLoopOverAttack;
            funcStopAttackAnim();                                   //산탄 관련 애니메이션 종료
            refInforms.p_mainRoutineCode = 0;                       //이하 공통 코드(총괄 루틴 텀 돌입 및 이동 상태 보정) (각 공격마다 업데이트)
            yield return null;
        }
    }

    public bool isSuccess()
    {
        refInforms.p_moveState = MobMoveStateGroup.General;  //이동 상태 복원
        // A random start between 0 and 2.5 gives a wait of 3.5 to 6 seconds before the next spread
        // attack.
        curCooltime = UnityEngine.Random.Range(0f,2.5f);
        return true;
    }

    public bool CheckCondition()
    {
        // Used only at close range, less than 3.5 units along x.
        if(curCooltime >= MAX_COOLTIME && refInforms.getNormXToTarget < 3.5f){return true;}
        else{return false;}
    }
    public bool isReady()
    {
        if(curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    /// <summary>
    /// Aims along the line from hand to muzzle, so the shot follows the gun arm's pose, with speed
    /// random in 8 to 9.5.
    /// </summary>
    private void ShotBullet()
    {
        StrMobExtrnPrjc strBullet = new StrMobExtrnPrjc();

        Vector2 curDirVector = funcGetMuzzlePoint() - funcGetHandPoint();

        strBullet.code = 16110103;
        strBullet.Speed = UnityEngine.Random.Range(8f, 9.5f);
        strBullet.startPoint = funcGetMuzzlePoint();
        // The target is one unit past the muzzle, so only the direction matters and the distance
        // to the player does not.
        strBullet.targetPoint = funcGetMuzzlePoint() + curDirVector.normalized;
        strBullet.duration = 4;
        strBullet.damage = DAMAGE;

        MonsterPrjctManager.ShotPrjc(strBullet.code, strBullet);
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        
        funcStopAttackAnim = null;
        funcPlayAttackAnim = null;
        funcIsLoopOverClip = null;
        funcIsLoopingClip = null;
        funcGetMuzzlePoint = null;
        funcGetHandPoint = null;
        funcGetIsMuzzleActive = null;
        zeroPointOne = null;
        waitLoopOverAttack = null;
        waitLoopingAttack = null;
        waitUntilMuzzleActive = null;
    }
}
