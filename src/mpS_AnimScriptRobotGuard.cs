/*
 * Animates the Guard's destruction. Awake registers initialization and per-update handlers on the
 * controller's collector. Initialization caches the Animator and adds three handlers: the death
 * check, a lambda that sets IsDestroy at death start, and the after-death stiffness step.
 */
using UnityEngine;

/// <summary>
/// 몬스터 Guard에 부착되는 애니메이션 스크립트입니다.
/// </summary>

public class mpS_AnimScriptRobotGuard : MonoBehaviour
{
    public MonsterController mobController;

    private Animator mobAnimator;
    private MobAllRefObjectsCollect refInforms;

    #region Animator Parameter / Clip
    private const string PARAMETER_BOOLTYPE_01 = "IsDestroy";

    private const string CLIP_DEATH = "ClipShieldGuardDestroy";
    #endregion

    void Awake()
    {
        mobController.refCollector.funcsRunInitialz += TransferFuncsForInitialzation;
        mobController.refCollector.funcsRunUpdate += TransferFuncsForUpdate;
    }

    void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        refInforms = mobController.refCollector;

        refInforms.funcsIsLoopOverDeathClip += IsDeathAnimOver;
        refInforms.funcsRunWhenDeathStart += () => { mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true); };
        refInforms.funcsRunAfterDeath += RunAssignStiff;
    }
    #region Animation Function For Condition
    bool IsDeathAnimOver()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            // Uses a 0.9 threshold instead of 0.99, so the death counts as over at 90 percent of
            // the clip; IsDestroy is cleared at that moment for the next cycle.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
                return true;
            }
        }
        return false;
    }

    #endregion

    void TransferFuncsForUpdate()
    {
    }

    void RunAssignStiff()
    {
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
    }
}
