/*
 * Runs a grab attack as an endless coroutine. It halts movement, plays attack animation 4, waits
 * for the hand to turn active, spawns a catch projectile there, and waits for the clip to end
 * before zeroing the main routine code. While that projectile is held, a per-update hook keeps it
 * on the hand. isSuccess drops the projectile and reseeds the cooldown that isReady refills and
 * CheckCondition tests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitEliteGuardianCatch : MobAttackCollect, IMobAttackCollect
{
    float DAMAGE = 40;
    float MAX_COOLTIME = 3.5f;

    float curCooltime;

    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverClip;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateBool funcGetIsHandActive;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;     //총구 위치 받아오기
    public UnionFactorRead.UnionDelegateVector2 funcGetHandPoint;     //손 위치 받아오기
    /// <summary>
    /// Projectile returned by PlaceBoxForCatch. It is non-null only between the grab and isSuccess,
    /// and while set it is moved to the hand every update.
    /// </summary>
    GameObject refCatchObject;

    public int attackAnimNumber = 4; //0번은 근접, 1번은 기관총, 2번은 스톰프, 3번은 산탄, 4번. 그라비티, 5. 풀스타일

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    CustomWaitUntil waitGrabActive = new CustomWaitUntil();

    public HitEliteGuardianCatch(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack,() => { 
            return funcIsLoopOverClip("ClipEliteGuardianAtckTp4"); 
        });
        CustomWaitUntil.AssighCondition(waitGrabActive,() => { 
            return funcGetIsHandActive(); 
        });
        refInforms.funcsRunUpdate += SetPointPerUpdate;

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() //해당 몬스터의 그라비티 공격 동작은 범용 루틴을 탈피하여 개별 분리된다. 이에 독립된 코루틴을 생성하여 진행한다.
    {
        while (true)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;    //이동과 공격이 분리됨
            funcPlayAttackAnim(attackAnimNumber);               //공격 시전 신호
            // The box is placed only once the hand reports active, so it spawns at the grabbing
            // moment rather than at animation start.
            yield return waitGrabActive;
            PlaceBoxForCatch();
            yield return waitLoopOverAttack;
            funcStopAttackAnim();                                   //그라비티 관련 애니메이션 종료
            refInforms.p_mainRoutineCode = 0;                       //이하 공통 코드(총괄 루틴 텀 돌입 및 이동 상태 보정) (각 공격마다 업데이트)
            yield return null;
        }
    }

    public bool isSuccess()
    {
        refCatchObject = null;
        refInforms.p_moveState = MobMoveStateGroup.General;  //이동 상태 복원
        // Seeding with 0 to 1.5 instead of 0 makes the next wait 2 to 3.5 seconds; a roll of 1.0
        // leaves 2.5 seconds for isReady to accumulate.
        curCooltime = UnityEngine.Random.Range(0f, 1.5f);
        return true;
    }

    public bool CheckCondition()
    {
        if(curCooltime >= MAX_COOLTIME && refInforms.getNormXToTarget < 5){return true;}
        else{return false;}
    }
    public bool isReady()
    {
        if(curCooltime < MAX_COOLTIME)
        {
            // Stops adding at the cap and always returns false, leaving the decision to
            // CheckCondition.
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    public void ShotBullet()
    {
        // Each shot calls GetBulletInform separately, so each of the eight gets its own random
        // spread; all are built before any is fired.
        StrMobExtrnPrjc param1 = GetBulletInform();
        StrMobExtrnPrjc param2 = GetBulletInform();
        StrMobExtrnPrjc param3 = GetBulletInform();
        StrMobExtrnPrjc param4 = GetBulletInform();
        StrMobExtrnPrjc param5 = GetBulletInform();
        StrMobExtrnPrjc param6 = GetBulletInform();
        StrMobExtrnPrjc param7 = GetBulletInform();
        StrMobExtrnPrjc param8 = GetBulletInform();

        MonsterPrjctManager.ShotPrjc(param1.code, param1);
        MonsterPrjctManager.ShotPrjc(param2.code, param2);
        MonsterPrjctManager.ShotPrjc(param3.code, param3);
        MonsterPrjctManager.ShotPrjc(param4.code, param4);
        MonsterPrjctManager.ShotPrjc(param5.code, param5);
        MonsterPrjctManager.ShotPrjc(param6.code, param6);
        MonsterPrjctManager.ShotPrjc(param7.code, param7);
        MonsterPrjctManager.ShotPrjc(param8.code, param8);
    }

    private void PlaceBoxForCatch()
    {
        StrMobExtrnPrjc strBullet = new StrMobExtrnPrjc();

        strBullet.code = 16110104;
        strBullet.startPoint = funcGetHandPoint();
        strBullet.duration = 2;

        refCatchObject = MonsterPrjctManager.ShotPrjc(strBullet.code, strBullet);
    }

    private void SetPointPerUpdate()
    {
        if(refCatchObject != null)
        {
            // Assumes the spawned object carries DmgBoxHndlrGuardianTp1, and writes the current
            // hand point into that component's bullet data each update.
            refCatchObject.GetComponent<DmgBoxHndlrGuardianTp1>().strBullet.startPoint = funcGetHandPoint();
        }
    }
    private Vector2 getDirVectorSpread()
    {
        // The base direction runs from muzzle to hand, then each axis is jittered by up to 1 unit
        // before normalizing: (2,0) with jitter (0.5,-1) gives (2.5,-1), about (0.93,-0.37).
        Vector2 vectorResult = funcGetHandPoint() - funcGetMuzzlePoint();
        vectorResult.x += UnityEngine.Random.Range(-1f,1f);
        vectorResult.y += UnityEngine.Random.Range(-1f,1f);
        return vectorResult.normalized;
    }

    private StrMobExtrnPrjc GetBulletInform()
    {
        StrMobExtrnPrjc strBullet = new StrMobExtrnPrjc();
        strBullet.code = 16110103;
        strBullet.duration = 4;
        strBullet.startPoint = funcGetMuzzlePoint();
        // Aims at a point one unit from the muzzle along the spread direction, so the target point
        // carries only direction.
        strBullet.targetPoint = funcGetMuzzlePoint() + getDirVectorSpread();
        strBullet.Speed = 10;
        strBullet.damage = DAMAGE;

        return strBullet;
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
        waitGrabActive = null;
        funcGetIsHandActive = null;
        funcGetHandPoint = null;
        refCatchObject = null;
    }
}
