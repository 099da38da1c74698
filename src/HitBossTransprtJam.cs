/*
 * Fires repeated bursts of eleven scattered projectiles while a muzzle object stays active during
 * one of eight randomly picked clips of attack 3. AttackRun waits until the clip is looping and
 * the muzzle is active, shoots a burst every 0.15 seconds as long as funcIsActiveMuzzleOb holds,
 * then waits for the loop to end, stops the clip and sets p_mainRoutineCode to 0. The cooldown
 * starts at a random whole number and returns to zero on success, so later attacks need the full 5
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;

internal class HitBossTransprtJam : MobAttackCollect, IMobAttackCollect
{
    const float FIRE_DELAY = 0.15f;
    float PROJECTILE_DAMAGE = 20;
    float MAX_COOLTIME = 5f;
    float curCooltime;
    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    CustomWaitUntil waitLoopingAnim = new CustomWaitUntil();
    CustomWaitUntil waitActiveMuzzle = new CustomWaitUntil();
    CustomWaitForSeconds delay = new CustomWaitForSeconds();
    int attacClipNumber = 3;
    int typeClipNumber;
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopOverAnim;
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopingAnim;
    public UnionFactorRead.UnionDelegateVoid<int, int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateBool funcIsActiveMuzzleOb;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;

    public HitBossTransprtJam(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => {
            return funcIsLoopOverAnim(typeClipNumber);
        });

        CustomWaitUntil.AssighCondition(waitLoopingAnim, () => {
            return funcIsLoopingAnim(typeClipNumber);
        });

        CustomWaitUntil.AssighCondition(waitActiveMuzzle, () => {
            return funcIsActiveMuzzleOb();
        });

        CustomWaitForSeconds.AssighDelayTime(delay, FIRE_DELAY);
        // A whole number 0 to 8; any roll of 5 or more makes the first attack ready at once.
        curCooltime = UnityEngine.Random.Range(0, 9);
        
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public System.Collections.IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();
        
            funcAttackAnim(attacClipNumber, typeClipNumber);             //this code is setting and getting next animtion data. so plz run it before wait until.
            
            //If fire muzzle end, the attack animation will be released from looping.
            yield return waitLoopingAnim;
            // Both waits must pass before the first burst, so no shot leaves before the clip loops
            // and the muzzle is active.
            yield return waitActiveMuzzle;
            // The muzzle state is read again after each delay; once it turns off, firing stops at
            // the next check.
            while (funcIsActiveMuzzleOb())
            {
                ShotBullet();
                yield return delay;
            }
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
        // Resets to zero, so every later attack needs the full 5 seconds of charge.
        curCooltime = 0f;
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

    private void SelectAttackType()
    {
        // Type clips 17 to 24; the upper bound is excluded.
        typeClipNumber = UnityEngine.Random.Range(17, 25);
    }

    public void ShotBullet()
    {
        // Each of the eleven calls builds a fresh struct, so speed and scatter are rolled per
        // bullet.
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

        // Speed is 14 times 0.7 to 1, that is 9.8 to 14. The direction is the unit vector from the
        // mob toward the muzzle plus a random offset of up to 0.8 on each axis: muzzle (3,0) and
        // position (0,0) give (1,0), and an offset of (0.2,-0.5) makes (1.2,-0.5).
        return new StrMobExtrnPrjc(){
            damage = PROJECTILE_DAMAGE,
            code = 16100502,
            duration = 8f,
            Speed = 14f * UnityEngine.Random.Range(0.7f, 1f),
            startPoint = funcGetMuzzlePoint(),
            targetPoint = (funcGetMuzzlePoint() - refInforms.getCurPosition).normalized
                        + new Vector2(UnityEngine.Random.Range(-0.8f, 0.8f), UnityEngine.Random.Range(-0.8f, 0.8f))
        };
    }
    void RunDuringDestroy()
    {
        //null is records status freed.
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopOverAnim = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;
        waitLoopingAnim = null;
        waitActiveMuzzle = null;
    }
}
