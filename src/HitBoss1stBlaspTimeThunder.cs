/*
 * Drives a thunder attack on a ten-second cooldown whose animation, 1, 2 or 3, is picked from the
 * target's horizontal offset. isReady charges curCooltime, CheckCondition requires the full charge
 * and funcCheckIsRight, and isSuccess resets it. Each AttackRun pass selects the animation, plays
 * it, waits for its loop, stops it and returns the main routine code to 0. InitiazForAtck binds
 * that wait and configures every thunder object on the boss bullet panel.
 */
using System.Collections;
using UnityEngine;

internal class HitBoss1stBlaspTimeThunder : MobAttackCollect, IMobAttackCollect
{
    private const float DAMAGE = 60f;
    private const float MAX_COOLTIME = 10.0f;
    private const float KNOCKBACK_POWER = 3f;

    private float curCooltime = 0.0f;

    // 외부 참조자
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckIsRight;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    private GameObject[] objectsProjectile;

    private Transform pathPanelBullet;
    private Transform pathForStorage;
    private BulletPannelBlasp scriptPanel;

    /// <summary>
    /// Starts at 1, but SelectAttackType overwrites it before every animation is played.
    /// </summary>
    public int attackAnimNumber = 1;

    /// <summary>
    /// Holds one slot per panel thunder object. InitiazForAtck indexes it by the thunders array,
    /// whose length must stay within these five slots.
    /// </summary>
    public UnionFactorRead.UnionDelegateVoid[] funcsDisableBullet = new UnionFactorRead.UnionDelegateVoid[5];

    private CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();

    public HitBoss1stBlaspTimeThunder(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        refInforms.funcsRunInitialz += InitiazForAtck;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // 공격 분기 설정
            SelectAttackType();

            // 애니메이션 실행
            funcAttackAnim(attackAnimNumber);
            // Resumes only when funcIsLoopAnim reports true for the number chosen in this pass.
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
        if (curCooltime >= MAX_COOLTIME && funcCheckIsRight())
        {
            return true;
        }
        else { return false; }
    }

    public bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
            curCooltime += Time.deltaTime;

        return false;
    }

    private void InitiazForAtck()
    {
        // Bound first, so the wait already has its condition even if a lookup below throws.
        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => funcIsLoopAnim(attackAnimNumber));

        pathPanelBullet = GameObject.Find("BulletPannelForBoss").transform;
        pathForStorage = GameObject.Find("AllMobprojectiles").transform;
        scriptPanel = pathPanelBullet.GetComponent<BulletPannelBlasp>();

        objectsProjectile = new GameObject[scriptPanel.thunders.Length];

        // The loop length comes from the panel's thunders array, and each thunder's DisableBullet
        // callback is stored under the same index.
        for (int i = 0; i < objectsProjectile.Length; i++)
        {
            objectsProjectile[i] = scriptPanel.thunders[i];
            funcsDisableBullet[i] =
                objectsProjectile[i].GetComponent<BulletBoxBlaspThunder>().DisableBullet;

            // 충돌체 속성 변경
            objectsProjectile[i].GetComponent<IdamageBox>().damage = DAMAGE;
            objectsProjectile[i].GetComponent<IdamageBox>().knockBack = KNOCKBACK_POWER;
        }
    }

    private void SelectAttackType()
    {
        Vector2 dirHit = refInforms.getCurTargetPosition - refInforms.getCurPosition;
        Vector2 xvector = Vector2.down * 5f;

        // With xvector at (0, -5), this reduces to 5 * dirHit.x.
        float resultDot = (xvector.x * dirHit.y) - (dirHit.x * xvector.y);  // z값이 바로 도출됨. cross 공식.
        float anlge = Mathf.Abs(resultDot);  // 스칼라 크기 도출

        // Horizontal offsets under 2.4 units give magnitudes below 12 and pick 3. An offset of 4
        // gives 20 and picks 1, and -4 gives -20 and picks 2.
        if (anlge < 12f) { attackAnimNumber = 3; }
        else
        {
            if (resultDot >= 0) { attackAnimNumber = 1; }
            if (resultDot < 0) { attackAnimNumber = 2; }
        }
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
        objectsProjectile = null;
        pathPanelBullet = null;
        pathForStorage = null;
        scriptPanel = null;
    }
}
