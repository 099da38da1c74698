/*
 * Handles only the death animation of a statue monster. The collector's first update call caches
 * the Animator and registers the enable, death-start and death-check hooks. The second call
 * unsubscribes the dispatcher, so no per-frame work follows. When the death clip passes 0.99
 * normalized time, a stiff is assigned and the controller is detached until enable restores it.
 */
using UnityEngine;

public class mAnimScriptStatueSon : MonoBehaviour
{
    public MonsterController mobCtrlr;
    Animator mobAnimtr;
    MobAllRefObjectsCollect refInforms;
    RuntimeAnimatorController runtimeAnimtr;

    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    int curIndex;

    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";

    public const string CLIP_DEATH = "ClipDeathStatueSon";
    public const string CLIP_IDLE = "ClipDeathStatueSon";
    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }
    void TransferFuncsForInitialzation()
    {
        {
            refInforms = mobCtrlr.refCollector;
            mobAnimtr = GetComponent<Animator>();
            runtimeAnimtr = mobAnimtr.runtimeAnimatorController;

            refInforms.funcsRunEnable += TransferFuncsForEnable;

            refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
            refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
            curIndex++;
        }
    }
    /// <summary>
    /// Runs once, on the second update, and removes this script from the collector's update list.
    /// </summary>
    void TransferFuncsForUpdate()
    {
        mobCtrlr.refCollector.funcsRunUpdate -= TransferFuncsCombined;
    }
    void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }
    void TransferFuncsForEnable()
    {
        mobAnimtr.runtimeAnimatorController = runtimeAnimtr;
    }
    void PlayDeathAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    void StopDeathAnim()
    {
        mobAnimtr.runtimeAnimatorController = null;
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
    }
    bool IsLoopingOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            {
                if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                {
                    // There is no ground check here; the stiff is assigned before StopDeathAnim
                    // detaches the controller.
                    SettingStiff();
                    StopDeathAnim();
                    return true;
                }

            }
        }
        return false;
    }
    void SettingStiff()
    {
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
    }




}
