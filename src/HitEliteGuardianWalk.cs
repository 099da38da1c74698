/*
 * Runs a stomp attack in a loop. It plays attack animation 2, waits until the animator reports
 * number 1 or more than 3 seconds pass, then stops the animation and zeroes the main routine code.
 * CheckCondition opens the attack only while the walk clip loops and the 3-second cooldown is
 * full. isSuccess resets both the cooldown and the exit timer, and ShotBullet fires one projectile
 * along the muzzle's current rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitEliteGuardianWalk : MobAttackCollect, IMobAttackCollect
{
    float DAMAGE = 60;
    float MAX_COOLTIME = 3;

    float curCooltime;
    /// <summary>
    /// Exit timer for checkExitAtck. Only isSuccess resets it, so a leftover value above 3 ends the
    /// next wait at once.
    /// </summary>
    float curEnableTime;

    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingClip;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;     //총구 위치 받아오기
    public UnionFactorRead.UnionDelegateVector3 funcGetMuzzleRotation;     //총구 회전 받아오기
    public UnionFactorRead.UnionDelegateFloat getAnimNumber;
    /// <summary>
    /// Mirror factor for x: -1 when the mob's y rotation is exactly 180, otherwise 1.
    /// </summary>
    float getCurViewDir{get{return refInforms.getMobObject.transform.eulerAngles.y==180?-1:1;}}

    public int attackAnimNumber = 2; //0번은 근접, 1번은 기관총, 2번은 스톰프, 3번은 산탄, 4번. 그라비티, 5. 풀스타일

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();

    public HitEliteGuardianWalk(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack,() => { 
            return checkExitAtck();
        });
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() //보스 엘리트 가디언은 새치기가 가능하므로 공격 함수 루틴 연결을 강제 실행시킨다.
    {
        while (true)
        {
            funcAttackAnim(attackAnimNumber);
            yield return waitLoopOverAttack;                        //애니메이션 번호가 1이 되거나, 3초 이상 지나면, 루프가 끝나도 애니메이션을 강제 종료시킨다.
            funcStopAttackAnim();                                   //스톰프 관련 애니메이션 종료
            refInforms.p_mainRoutineCode = 0;                       //이하 공통 코드(총괄 루틴 텀 돌입 및 이동 상태 보정) (각 공격마다 업데이트)
            yield return null;
        }
    }

    public bool isSuccess()
    {
        curEnableTime = 0;
        curCooltime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        if(funcIsLoopingClip("ClipEliteGuardianWalk") && curCooltime >= MAX_COOLTIME){return true;}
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

    public void ShotBullet()
    {
        // Turns the muzzle's z angle into a unit vector with x mirrored by facing: 30 degrees
        // while facing 180 gives (-0.87, 0.5), so the target is one unit away.
        Vector2 curDir = new Vector2(Mathf.Cos(funcGetMuzzleRotation().z * Mathf.Deg2Rad) * getCurViewDir, Mathf.Sin(funcGetMuzzleRotation().z * Mathf.Deg2Rad));
        StrMobExtrnPrjc strBullet = new StrMobExtrnPrjc();

        strBullet.code = 16110102;
        strBullet.startPoint = funcGetMuzzlePoint();
        strBullet.targetPoint = funcGetMuzzlePoint() + curDir;
        strBullet.duration = 3;
        strBullet.damage = DAMAGE;

        MonsterPrjctManager.ShotPrjc(strBullet.code, strBullet);
    }

    private bool checkExitAtck()
    {
        if(getAnimNumber() == 1 || curEnableTime > 3)
        {
            return true;
        }
        // The timer advances only while the wait polls this check, by one frame's delta per call.
        curEnableTime += Time.deltaTime;
        return false;
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        funcStopAttackAnim = null;
        funcAttackAnim = null;
        funcIsLoopingClip = null;
        waitLoopOverAttack = null;
        funcGetMuzzlePoint = null;
        funcGetMuzzleRotation = null;
        getAnimNumber = null;
    }
}
