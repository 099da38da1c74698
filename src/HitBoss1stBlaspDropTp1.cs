/*
 * Drives one boss attack on a cooldown. isReady charges curCooltime by the frame time, and
 * CheckCondition lets the attack start once the charge is full, funcCheckIsRight holds and the
 * target is far enough to the left; isSuccess then clears the charge. AttackRun loops forever: it
 * plays the chosen animation, waits for it to loop, stops it and resets the main routine code to
 * 0. InitiazForAtck is registered on refInforms.funcsRunInitialz; it sets the wreckage damage and
 * binds the wait condition.
 */
using System.Collections;
using UnityEngine;

internal class HitBoss1stBlaspDropTp1 : MobAttackCollect, IMobAttackCollect
{
    private const float DAMAGE = 30f;
    private const float MAX_COOLTIME = 10f;

    private float curCooltime = 0.0f;

    // 외부 참조자
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckIsRight;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    private GameObject wreckage;

    private Transform pathPanelBullet;
    private Transform pathForStorage;
    private BulletPannelBlasp scriptPanel;

    public int attackAnimNumber;

    private CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();

    public HitBoss1stBlaspDropTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        refInforms.funcsRunInitialz += InitiazForAtck;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // 애니메이션 실행
            funcAttackAnim(attackAnimNumber);
            yield return waitLoopOverAttack;

            // 애니메이션 멈추기
            funcStopAttackAnim();

            // 메인 루틴을 0으로 옮겨 원위치
            refInforms.p_mainRoutineCode = 0;

            yield return null;
        }
    }

    public bool isSuccess()
    {
        curCooltime = 0.0f;
        return true;
    }

    public bool CheckCondition()
    {
        // The distance check runs only after the other two pass, since && short-circuits, and it
        // also sets attackAnimNumber as a side effect.
        if (curCooltime >= MAX_COOLTIME && funcCheckIsRight() && CheckDistance())
        {
            return true;
        }
        else { return false; }
    }

    public bool isReady()
    {
        // Charging stops at the limit but can overshoot by one frame. For example, 9.99 plus a
        // 0.02 frame gives 10.01, which still satisfies CheckCondition.
        if (curCooltime < MAX_COOLTIME)
            curCooltime += Time.deltaTime;

        return false;
    }

    private bool CheckDistance()
    {
        Vector2 dirHit = refInforms.getCurTargetPosition - refInforms.getCurPosition;
        Vector2 xvector = Vector2.down * 5f;

        // With xvector fixed at (0, -5), this reduces to 5 * dirHit.x.
        float resultDot = (xvector.x * dirHit.y) - (dirHit.x * xvector.y);  // z값이 바로 도출됨. cross 공식.

        // An offset of -2 gives -10 and picks animation 4, while -1 gives -5 and fails, so the
        // target must be more than 1.2 units to the left.
        if(resultDot < -6f)
        {
            attackAnimNumber = 4;
            return true;
        }
        else { return false; }
    }

    private void InitiazForAtck()
    {
        pathPanelBullet = GameObject.Find("BulletPannelForBoss").transform;
        pathForStorage = GameObject.Find("AllMobprojectiles").transform;
        scriptPanel = pathPanelBullet.GetComponent<BulletPannelBlasp>();

        wreckage = scriptPanel.greatWrkg;

        wreckage.GetComponent<IdamageBox>().damage = DAMAGE;

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => funcIsLoopAnim(attackAnimNumber));
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopAnim = null;
        funcCheckIsRight = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;
    }
}
