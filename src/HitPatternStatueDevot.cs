/*
 * Makes a channelled attack. After the attack animation reaches its loop, a damage box is placed
 * on the player's position and activated. A line is then drawn each physics step from the mob to
 * the player until the box's clip is nearly finished or the mob is hurt. The box is created once
 * as an inactive child and calls back through funcRunPerFixedUpdate, which is set to
 * FixedUpdateLine. Hooks registered in the constructor set isHitted on hurt, hide the box on death
 * and clear references on destroy.
 */
using System.Collections;
using UnityEngine;

// 파괴된 상, 헌신
class HitPatternStatueDevot : MobAttackCollect, IMobAttackCollect
{
    private GameObject dmgBox;
    private DmgBoxHndlrStatueDevot scriptDmgBox;
    public UnionFactorRead.UnionDelegateBool<string> funcCheckIsAnimOver;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateVector2 funcGetVectorLineStartPoint;
    public LineRenderer lineRenderer;

    CustomWaitUntil waitUntilIdle = new CustomWaitUntil();
    CustomWaitUntil waitUntilRoopStart = new CustomWaitUntil();

    private float DAMAGE = 65f;
    private float MAX_COOLTIME = 2f;
    private float curDelayTime;

    /// <summary>
    /// StartHurt sets this through funcsRunWhenHurtStart, and the channel loop reads it to stop
    /// early.
    /// </summary>
    private bool isHitted = false;

    private float curseTime = 3f;
    public HitPatternStatueDevot(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitUntilIdle, () =>
        {
            return funcCheckIsAnimOver("ClipStatueDevotAtckIdle");
        });

        CustomWaitUntil.AssighCondition(waitUntilRoopStart, () =>
        {
            return funcCheckIsAnimOver("ClipStatueDevotAtckRoop");
        });

        dmgBox = GameObject.Instantiate(UnionFactorRead.dmgObjMobDictionary[UnionFactorRead.getMobDmgClone.dmgObStatueDevotTp1.AssetGUID], refInforms.getMobObject.transform);
        dmgBox.SetActive(false);
        scriptDmgBox = dmgBox.GetComponent<DmgBoxHndlrStatueDevot>();
        scriptDmgBox.funcRunPerFixedUpdate = FixedUpdateLine;

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
        refInforms.funcsRunWhenHurtStart += StartHurt;
        refInforms.funcsRunWhenDeathStart += StartDuringDeath;
    } // 생성자

    public IEnumerator AttackRun()
    {
        // This is computed once, when the enumerator first runs, so later changes to basicPower do
        // not reach the box. For example, 65 * 1.2 gives 78.
        scriptDmgBox.setCurDamage = DAMAGE * refInforms.getMobStat.basicPower;

        while (true)
        {
            animFunc();

            // Puts both ends of the line on the start point, so no old segment shows before the
            // box is active.
            InitLine();

            yield return waitUntilRoopStart;

            // Cleared again here, so a hurt event during the wind-up does not end the channel
            // straight away.
            isHitted = false;

            // 대미지박스 활성화
            dmgBox.transform.position = UnionFactorRead.player.transform.position;
            dmgBox.SetActive(true);

            // 집중하기 공격을 하는 도중 피격되지 않으면 유지
            curseTime = scriptDmgBox.GetClipNormTime();
            // Leaves when the box clip's normalized time reaches 0.99 or a hurt event arrives. At
            // 0.5 with no hit it keeps waiting one frame at a time.
            while (curseTime < 0.99f && !isHitted)
            {
                curseTime = scriptDmgBox.GetClipNormTime();
                yield return null;
            }


            funcStopAttackAnim();
            dmgBox.SetActive(false);

            // 대기 시간 이후 종료
            yield return waitUntilIdle;

            refInforms.p_mainRoutineCode = 0;
            yield return null;

        }
    }

    public bool isSuccess()
    {
        // Also clears any hit recorded between attacks.
        isHitted = false;
        curDelayTime = 0f;
        return true;
    }

    public bool CheckCondition()
    {
        if (!refInforms.p_enableTrack)
        {
            return false;
        }

        if (curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 10f)
        {
            return true;
        }

        return false;
    }

    public bool isReady()
    {
        curDelayTime += Time.deltaTime;

        if (curDelayTime > MAX_COOLTIME)
        {
            return true;
        }

        return false;
    }

    private void StartDuringDeath()
    {
        // If death interrupts the channel, this hides the box, which would otherwise stay active.
        if (dmgBox.activeSelf)
        {
            dmgBox.SetActive(false);
        }
    }

    private void StartHurt()
    {
        isHitted = true;
    }

    private void FixedUpdateLine()
    {
        lineRenderer.SetPosition(0, funcGetVectorLineStartPoint());
        // Runs on each fixed step of the box, so the end point follows the player while the start
        // follows funcGetVectorLineStartPoint.
        lineRenderer.SetPosition(1, UnionFactorRead.player.transform.position);
    }

    private void InitLine()
    {
        lineRenderer.SetPosition(0, funcGetVectorLineStartPoint());
        lineRenderer.SetPosition(1, funcGetVectorLineStartPoint());
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        dmgBox = null;
        funcCheckIsAnimOver = null;
        lineRenderer = null;
    }
}
