/*
 * Plays one of eight randomly picked clips of attack 1 and waits until funcIsLoopAnim reports its
 * loop is over, then stops it and sets p_mainRoutineCode to 0. ShotBullet sends eleven scattered
 * projectiles from the muzzle point, but AttackRun does not call it. The cooldown has a short 3
 * second limit and a random reset, so this pattern can come back quickly.
 */
using System.Collections.Generic;
using UnityEngine;

internal class HitBossTransprtNonStop : MobAttackCollect, IMobAttackCollect
{
    float PROJECTILE_DAMAGE = 45;
    float MAX_COOLTIME = 3;
    /// <summary>
    /// Starts at 0, so the first attack needs the full 3 seconds of charge.
    /// </summary>
    float curCooltime;
    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    int attacClipNumber, typeClipNumber;
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateVoid<int, int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;

    public HitBossTransprtNonStop(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => {
            return funcIsLoopAnim(typeClipNumber);
        });

        //재귀를 대비해서 함수 저장해놓자.
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public System.Collections.IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();
            funcAttackAnim(attacClipNumber, typeClipNumber);             //this code is setting and getting next animtion data. so plz run it before wait until.
            
            yield return waitLoopOverAttack;
            funcStopAttackAnim();

            //마스터 라우틴 강제로 초기화

            refInforms.p_mainRoutineCode = 0;

            //end while and wait nextFrame
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // The reset value lies in 0 to 5.5 while MAX_COOLTIME is 3: a roll of 4.2 is already past
        // the limit and makes the attack ready at once, while 1.0 needs 2 more seconds.
        curCooltime = UnityEngine.Random.Range(0f, 5.5f);
        return true;
    }

    public bool CheckCondition()
    {
        if (curCooltime >= MAX_COOLTIME)
            return true;

        return false;
    }

    public bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }
    public void ShotBullet()
    {
        // Eleven bullets in one call, each from its own GetStrForBullet with fresh scatter.
        StrMobExtrnPrjc pData = GetStrForBullet();

        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = GetStrForBullet();
        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = GetStrForBullet();
        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = GetStrForBullet();
        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = GetStrForBullet();
        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = GetStrForBullet();
        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = GetStrForBullet();
        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = GetStrForBullet();
        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = GetStrForBullet();
        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = GetStrForBullet();
        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = GetStrForBullet();
        MonsterPrjctManager.ShotPrjc(pData.code, pData);
    }
    StrMobExtrnPrjc GetStrForBullet(){

        // Fixed speed 10 and damage 45. The direction is the normalized vector from the mob's
        // position to the muzzle plus up to 0.8 of random offset per axis, so the result is not
        // unit length and bullets spread around that outward line.
        return new StrMobExtrnPrjc(){
            damage = PROJECTILE_DAMAGE,
            code = 16100501,
            duration = 8f,
            Speed = 10f,
            startPoint = funcGetMuzzlePoint(),
            targetPoint = (funcGetMuzzlePoint() - refInforms.getCurPosition).normalized
                        + new Vector2(UnityEngine.Random.Range(-0.8f, 0.8f), UnityEngine.Random.Range(-0.8f, 0.8f))
        };
    }

    private void SelectAttackType()
    {
        attacClipNumber = 1;
        // Type clips 1 to 8; the upper bound is excluded.
        typeClipNumber = UnityEngine.Random.Range(1, 9);
    }

    void RunDuringDestroy()
    {
        //null is records status freed.
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopAnim = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;
    }
}
