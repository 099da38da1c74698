/*
 * Runs a boss attack on a cooldown that isReady charges, CheckCondition tests and isSuccess
 * resets, then plays one of three randomly chosen clips until its loop ends. The constructor
 * writes fixed damage values into the thunder and laser hit boxes held by the boss bullet panel.
 * AttackRun itself only plays, waits and stops the clip, then sets p_mainRoutineCode to 0 and
 * yields a frame.
 */
using System.Collections.Generic;
using UnityEngine;

internal class HitBoss2stBlaspGather : MobAttackCollect, IMobAttackCollect
{
    private const float LASER_TICK_DAMAGE = 3.2f;
    private const float LASER_TICK_DELAY = 0.05f;
    private float curCooltime;
    float MainTickDmg = 24f;
    float LeftTickDmg = 3f;
    float RightTickDmg = 3f;
    float CenterTickDmg = 3f;
    float MAX_COOLTIME = 15;
    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    public int attackAnimNumber;
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    Transform pathPanelBullet;
    BulletPannelBlasp scriptPanel;
    GameObject mainTickDmgBox;
    GameObject leftTickDmgBox;
    GameObject rightTickDmgBox;
    GameObject centerTickDmgBox;

    public HitBoss2stBlaspGather(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // Creating the iterator runs none of its body, so the func delegates may be assigned after
        // construction but must be set before the routine is first stepped.
        attackRoutine = AttackRun();
        
        // Needs a GameObject named BulletPannelForBoss in the scene when this is built;
        // GameObject.Find returns null otherwise and .transform then throws.
        pathPanelBullet = GameObject.Find("BulletPannelForBoss").transform;
        scriptPanel = pathPanelBullet.GetComponent<BulletPannelBlasp>();

        mainTickDmgBox = scriptPanel.groundThunder;
        leftTickDmgBox = scriptPanel.grndLeftThunder;
        rightTickDmgBox = scriptPanel.grndRightThunder;
        centerTickDmgBox = scriptPanel.grndCenterThunder;

        // The ground thunder box gets 24 per hit, eight times the 3 given to each of the three
        // side boxes.
        mainTickDmgBox.transform.GetComponent<IdamageBox>().damage = MainTickDmg;
        leftTickDmgBox.GetComponent<IdamageBox>().damage = LeftTickDmg;
        rightTickDmgBox.GetComponent<IdamageBox>().damage = RightTickDmg;
        centerTickDmgBox.GetComponent<IdamageBox>().damage = CenterTickDmg;

        // Every laser object in the panel gets the same values; an empty objsForLaser array
        // changes nothing.
        for(int i = 0; i < scriptPanel.objsForLaser.Length; i++)
        {
            scriptPanel.objsForLaser[i].GetComponent<IdamageBox>().damage = LASER_TICK_DAMAGE;
            scriptPanel.objsForLaser[i].GetComponent<IdamageBox>().knockBack = LASER_TICK_DELAY;
        }

        // The lambda reads attackAnimNumber when it is polled, so it waits on whichever clip
        // SelectAttackType chose last.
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

    /// <summary>
    /// Adds frame time only until MAX_COOLTIME is reached and always returns false; CheckCondition
    /// is what reports readiness.
    /// </summary>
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
        // Example: rand 0.3 gives clip 7, 0.6 gives clip 6 and 0.9 gives clip 8, so clip 7 takes
        // about half of the picks and the other two about a quarter each.
        float rand = UnityEngine.Random.Range(0f, 1f);
        if (rand <= 0.5f)
        {
            attackAnimNumber = 7;
        }
        else
        if(rand > 0.75f)
        {
            attackAnimNumber = 8;
        }
        else
        {
            attackAnimNumber = 6;
        }

    }

    /// <summary>
    /// Registered on funcsRunOnDestroy in the constructor; it drops the delegates, waits and panel
    /// references held by this pattern.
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
