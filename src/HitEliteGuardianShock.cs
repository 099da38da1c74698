using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ground shockwave; RunShock knocks the player back with force 18 when within 5.5 units.
/// </summary>
internal class HitEliteGuardianShock : MobAttackCollect, IMobAttackCollect
{
    float MAX_COOLTIME = 4;

    float curCooltime;

    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverClip;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingClip;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateBool funcGetIsHandActive;
    public UnionFactorRead.UnionDelegateBool funcIsActiveTurn;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;     //총구 위치 받아오기
    public UnionFactorRead.UnionDelegateVector2 funcGetHandPoint;     //손 위치 받아오기

    public int attackAnimNumber = 5; //0번은 근접, 1번은 기관총, 2번은 스톰프, 3번은 산탄, 4번. 그라비티, 5. 풀스타일

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    CustomWaitUntil waitLoopingAttack = new CustomWaitUntil();

    public HitEliteGuardianShock(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitLoopOverAttack,() => { 
            return funcIsLoopOverClip("ClipEliteGuardianAtckTp5"); 
        });
        CustomWaitUntil.AssighCondition(waitLoopingAttack,() => { 
            return funcIsLoopingClip("ClipEliteGuardianIdle"); 
        });
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() //해당 몬스터의 충격파 공격 동작은 범용 루틴을 탈피하여 개별 분리된다. 이에 독립된 코루틴을 생성하여 진행한다.
    {
        while (true)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;    //이동과 공격이 분리됨
            // The check is repeated when the attack starts; if the player has moved beyond 2.5
            // units, no animation plays and the cooldown gets 2 extra seconds.
            if(refInforms.getNormXToTarget > 2.5f)              //거리가 너무 멀면 쿨타임 2초 지급후 재선정
            {
                curCooltime += 2;
            }else
            {
                funcPlayAttackAnim(attackAnimNumber);               //공격 시전 신호
                yield return waitLoopOverAttack;
                funcStopAttackAnim();                                   //충격파 관련 애니메이션 종료
            }
            refInforms.p_mainRoutineCode = 0;                       //이하 공통 코드(총괄 루틴 텀 돌입 및 이동 상태 보정) (각 공격마다 업데이트)
            yield return null;
        }
    }

    public bool isSuccess()
    {
        refInforms.p_moveState = MobMoveStateGroup.General;  //이동 상태 복원
        // A far attempt (+2 in AttackRun) keeps its 2 seconds.
        curCooltime = curCooltime >= MAX_COOLTIME + 2 ? 2 : 0;
        return true;
    }

    public bool CheckCondition()
    {
        // Requires tracking, ground contact, no turn and a player less than 4.5 units away along x.
        if(curCooltime >= MAX_COOLTIME && refInforms.p_enableTrack && IsStandOnGround() && !funcIsActiveTurn() && refInforms.getNormXToTarget < 4.5f){return true;}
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

    public void RunShock()
    {
        if(Vector2.Distance(refInforms.getCurPosition, UnionFactorRead.getPlayerPosition) < 5.5f)
        {
            Vector2 directionVector = UnionFactorRead.getPlayerPosition - refInforms.getCurPosition;
            // Vertical push is always upward and halved, so the player is thrown up and away even
            // when standing below.
            directionVector.y = Mathf.Abs(directionVector.y) * 0.5f;
            Vector2 directionNormalized = directionVector.normalized;
            UnionFactorRead.player.GetComponent<HitSensor>().KnockBack(directionNormalized, 18);
        }
    }

    private bool IsStandOnGround()      //해당 몬스터는 땅에 붙어 있을 때만 거대 충격파를 발동한다.
    {
        // Casts 0.1 units down from the leg point, checking only the ground layer.
        return Physics2D.Raycast(refInforms.getPositionCalibrateToLeg, Vector2.down, 0.1f, 1<<UnionFactorRead.getLayerNumberInforms.forGround);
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
        waitLoopOverAttack = null;
        waitLoopingAttack = null;
        funcGetIsHandActive = null;
        funcGetHandPoint = null;
        funcIsLoopingClip = null;
        funcIsActiveTurn = null;
    }
}
