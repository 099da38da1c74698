using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chop attack with one of two clips: one heavy hit box with damage 100 and knockback 13, set once when the
/// pattern is built.
/// </summary>
internal class HitBoss2stBlaspChop : MobAttackCollect, IMobAttackCollect
{
    float DAMAGE = 100;
    float MAX_COOLTIME = 18;
    float KNOCKBACK_POWER = 13;
    float curCooltime;
    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    public int attackAnimNumber;
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    GameObject dmgBox;

    Transform pathPanelBullet;
    BulletPannelBlasp scriptPanel;

    public HitBoss2stBlaspChop(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        
        pathPanelBullet = GameObject.Find("BulletPannelForBoss").transform;
        scriptPanel = pathPanelBullet.GetComponent<BulletPannelBlasp>();

        dmgBox = scriptPanel.chopObject;

        dmgBox.GetComponent<IdamageBox>().damage = DAMAGE;
        dmgBox.GetComponent<IdamageBox>().knockBack = KNOCKBACK_POWER;

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => {
            return funcIsLoopAnim(attackAnimNumber);
        });

        //재귀를 대비해서 함수 저장해놓자.
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public System.Collections.IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();
            // The clip must start before the wait, since the wait polls that clip's loop state.
            funcAttackAnim(attackAnimNumber);             //this code is setting and getting next animtion data. so plz run it before wait until.
            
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
        // Clip 9 or 10; the upper bound is excluded.
        attackAnimNumber = UnityEngine.Random.Range(9, 11);
    }

    /// <summary>
    /// Nulls every delegate and wait so the destroyed mob holds no references; any later call to
    /// AttackRun would throw.
    /// </summary>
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

        //super custom
        pathPanelBullet = null;
        scriptPanel = null;
    }
}
