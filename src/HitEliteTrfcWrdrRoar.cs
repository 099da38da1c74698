/*
 * Runs a ranged attack, animation 3 with clip Tp3, that needs the target more than 4 units away
 * and an 8 second cooldown. AttackRun plays the clip, waits for its loop to end, stops it, waits
 * for idle and writes 0 to p_mainRoutineCode, firing nothing itself. ShotBullet, public and not
 * called in this class, fires nine projectiles per call. GetStrPrjc builds each one fresh from the
 * muzzle delegate, the facing and the mob's power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 위험한 발표제를 시전하고 디버프 던지는 놈.
internal class HitEliteTrfcWrdrRoar : MobAttackCollect, IMobAttackCollect
{
    private float PROJECTILE_DMG = 35f;

    private float MAX_COOLTIME = 8f;
    
    public int attackAnimNumber = 3;

    /// <summary>
    /// Exact float compare: only a y rotation of exactly 180 gives 1, while 0, 179.9 or any other
    /// angle gives -1.
    /// </summary>
    private float getCurViewDir => refInforms.getMobObject.transform.eulerAngles.y == 180f ? 1 : -1;

    private float curCooltime;

    // 필요한 함수들
    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverClip;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;

    // 코루틴
    private CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    private CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();

    public HitEliteTrfcWrdrRoar(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => funcIsLoopOverClip("ClipEliteTrafficWrderAtckTp3"));
        CustomWaitUntil.AssighCondition(waitLoopingIdle, () => funcIsLoopingIdleAnim("ClipEliteTrafficWrderIdle"));

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // Atck 공격
            funcPlayAttackAnim(attackAnimNumber);

            yield return waitLoopOverAttack;

            funcStopAttackAnim();

            yield return waitLoopingIdle;

            // 마무리
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // 이동 가능하도록 설정
        refInforms.p_moveState = MobMoveStateGroup.General;
        // Reset to zero, so a full 8 seconds must be charged again.
        curCooltime = 0f;
        return true;
    }

    /// <summary>
    /// Unlike the close-range attacks, this one requires a distance above 4 units.
    /// </summary>
    public bool CheckCondition()
    {
        // 쿨타임 확보
        // 타겟이 유효한 상태일 것
        // 타겟과의 거리가 어느 정도 멀 것 
        if (curCooltime >= MAX_COOLTIME && refInforms.p_enableTrack && refInforms.getNormXToTarget > 4f)
            return true;
        return false;
    }

    public bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
            curCooltime += Time.deltaTime;
        return false;
    }

    // 이벤트 함수 : 탄환 발사
    public void ShotBullet()
    {
        // 좌에서 우로, 꽉 찬 발사체들이 노잼소년 너머로 마구 발사됨.
        // 한 발은 노잼소년보다 몇 십센티 위에서 발사되며, 직선성이 강하다.
        // 한 발 한 발, 노잼소년의 위아래 시야를 가두듯 왔다갔다 함.

        var _strPrjc = GetStrPrjc();
        // The nine calls differ only in their random speed and in any change of the muzzle point
        // between calls; funcGetMuzzlePoint must be set before this runs.
        MonsterPrjctManager.ShotPrjc(_strPrjc.code, _strPrjc);

        _strPrjc = GetStrPrjc();
        MonsterPrjctManager.ShotPrjc(_strPrjc.code, _strPrjc);

        _strPrjc = GetStrPrjc();
        MonsterPrjctManager.ShotPrjc(_strPrjc.code, _strPrjc);

        _strPrjc = GetStrPrjc();
        MonsterPrjctManager.ShotPrjc(_strPrjc.code, _strPrjc);

        _strPrjc = GetStrPrjc();
        MonsterPrjctManager.ShotPrjc(_strPrjc.code, _strPrjc);

        _strPrjc = GetStrPrjc();
        MonsterPrjctManager.ShotPrjc(_strPrjc.code, _strPrjc);

        _strPrjc = GetStrPrjc();
        MonsterPrjctManager.ShotPrjc(_strPrjc.code, _strPrjc);

        _strPrjc = GetStrPrjc();
        MonsterPrjctManager.ShotPrjc(_strPrjc.code, _strPrjc);

        _strPrjc = GetStrPrjc();
        MonsterPrjctManager.ShotPrjc(_strPrjc.code, _strPrjc);

    }

    /// <summary>
    /// The direction is (0.5 × facing, 1) normalized, so facing 1 gives about (0.447, 0.894), a
    /// steep upward shot. Damage is 35 plus 10 × basicPower, so basicPower 1 gives 45. The start
    /// sits one unit above the muzzle.
    /// </summary>
    private StrMobExtrnPrjc GetStrPrjc()
    {
        var projectile = new StrMobExtrnPrjc
        {
            code = 16110201,
            Speed = UnityEngine.Random.Range(8f, 9.5f),
            startPoint = funcGetMuzzlePoint() + Vector2.up,
            targetPoint = new Vector2(getCurViewDir * 0.5f, Vector2.up.y).normalized,
            duration = 4f,
            damage = PROJECTILE_DMG + 10f * refInforms.getMobStat.basicPower
        };

        return projectile;

    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcStopAttackAnim = null;
        funcPlayAttackAnim = null;
        funcIsLoopOverClip = null;
        funcIsLoopingIdleAnim = null;

        waitLoopOverAttack = null;
        waitLoopingIdle = null;

        // Besides the shared delegates and waits, this also drops the muzzle delegate.
        funcGetMuzzlePoint = null;
    }
}
