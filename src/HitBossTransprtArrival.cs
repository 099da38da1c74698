/*
 * Fires spreads of projectiles from up to five muzzles while one of eight randomly picked clips of
 * attack 2 plays. The wait condition calls CheckMuzzle on each poll, which runs ShotBullet once
 * for every muzzle that has become active, and the per-muzzle flags that hold this are cleared
 * only in isSuccess. The cooldown starts at a random whole number, charges in isReady and is reset
 * to a random value on success, so the gap between attacks varies.
 */
using System.Collections.Generic;
using UnityEngine;

internal class HitBossTransprtArrival : MobAttackCollect, IMobAttackCollect
{
    const float DAMAGE = 45;
    const float MAX_COOLTIME = 8;
    float curCooltime;
    int attacClipNumber = 2;
    int typeClipNumber;
    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    /// <summary>
    /// One flag per muzzle index 0 to 4; true means that muzzle has fired since the last isSuccess.
    /// </summary>
    bool[] onceEnableAtck = new bool[5];
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateVoid<int, int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateVector2<int> funcGetMuzzlePoint;
    public UnionFactorRead.UnionDelegateBool<int> funcIsAciveMuzzle;
    

    public HitBossTransprtArrival(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => {
            // CheckMuzzle always returns true and is evaluated first, so shooting happens on every
            // poll and the wait ends only on funcIsLoopAnim.
            return CheckMuzzle() && funcIsLoopAnim(typeClipNumber);
        });

        // The int overload gives 0 to 8, so a roll of 8 makes the attack ready at once against
        // MAX_COOLTIME 8.
        curCooltime = UnityEngine.Random.Range(0, 9);
        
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

            refInforms.p_mainRoutineCode = 0;

            yield return null;
        }
    }

    public bool isSuccess()
    {
        allFalse();
        // After success the next attack needs 8 minus a value in 0 to 5.5, so between 2.5 and 8
        // seconds of charge.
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
    /// <summary>
    /// Sends four projectiles of code 16100501 from the given muzzle: one along the mob's up axis,
    /// one along down, and two more up and down each pushed sideways by a random amount of the
    /// right axis between -0.5 and 0.5.
    /// </summary>
    public void ShotBullet(int index)
    {
        StrMobExtrnPrjc pData;
        pData = new StrMobExtrnPrjc(){
            damage = DAMAGE,
            code = 16100501,
            duration = 8f,
            Speed = 10f,
            startPoint = funcGetMuzzlePoint(index),
            targetPoint = refInforms.getMobObject.transform.up
        };

        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = new StrMobExtrnPrjc(){
            damage = DAMAGE,
            code = 16100501,
            duration = 8f,
            Speed = 10f,
            startPoint = funcGetMuzzlePoint(index),
            targetPoint = -refInforms.getMobObject.transform.up
        };
        MonsterPrjctManager.ShotPrjc(pData.code, pData);

        pData = new StrMobExtrnPrjc(){
            damage = DAMAGE,
            code = 16100501,
            duration = 8f,
            Speed = 10f,
            startPoint = funcGetMuzzlePoint(index),
            targetPoint = refInforms.getMobObject.transform.up + refInforms.getMobObject.transform.right * UnityEngine.Random.Range(-0.5f, 0.5f)
        };
        MonsterPrjctManager.ShotPrjc(pData.code, pData);
        
        pData = new StrMobExtrnPrjc(){
            damage = DAMAGE,
            code = 16100501,
            duration = 8f,
            Speed = 10f,
            startPoint = funcGetMuzzlePoint(index),
            targetPoint = -refInforms.getMobObject.transform.up + refInforms.getMobObject.transform.right * UnityEngine.Random.Range(-0.5f, 0.5f)
        };
        MonsterPrjctManager.ShotPrjc(pData.code, pData);
    }
    private void SelectAttackType()
    {
        attacClipNumber = 2;
        // Type clips 9 to 16; the int upper bound is excluded.
        typeClipNumber = UnityEngine.Random.Range(9, 17);
    }
    bool CheckMuzzle()
    {
        for(int i = 0; i < onceEnableAtck.Length; i++)
        {
            // Example: if muzzle 2 is active on two polls it fires only on the first, since its
            // flag is true by the second.
            if(onceEnableAtck[i] == false && funcIsAciveMuzzle(i) == true)
            {
                onceEnableAtck[i] = true;
                ShotBullet(i);
            }
        }

        return true;
    }

    void allFalse()
    {
        for(int i = 0; i < onceEnableAtck.Length; i++)
        {
            onceEnableAtck[i] = false;
        }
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
