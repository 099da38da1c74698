/*
 * Drives the Animator for the monster owned by mobCtrlr through callbacks on its reference
 * collector. The first funcsRunUpdate call runs setup, which caches the Animator and its
 * controller, hands attack delegates to each HitPatternStatueArm action and registers enable and
 * death callbacks. Every later call runs the empty update slot. The bools readyForAttack and
 * readyForDeath start the clips, and clip ends are read from the base layer's normalized time.
 * Finishing death detaches the controller, and the funcsRunEnable callback reattaches the cached
 * one.
 */
using UnityEngine;

public class mAnimScriptStatueArm : MonoBehaviour
{
    public MonsterController mobCtrlr;

    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    const string PARAMETER_BOOLTYPE_02 = "readyForAttack";
    public const string CLIP_ATTACK = "ClipAttackStatueArm";
    public const string CLIP_DEATH = "ClipDeathStatueArm";

    Animator mobAnimtr;
    MobAllRefObjectsCollect refInforms;
    RuntimeAnimatorController runtimeAnimtr;
    [SerializeField] GameObject muzzleObj;

    UnionFactorRead.UnionDelegateVoid funcEnableForAtckPrjc;

    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        // Awake makes only this subscription; the rest of setup waits for the first update call,
        // which runs slot 0.
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    int curIndex;
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    void TransferFuncsForInitialzation()
    {
        refInforms = mobCtrlr.refCollector;

        mobAnimtr = GetComponent<Animator>();
        // Cached so TransferFuncsForEnable can put the controller back after StopDeathAnim sets it
        // to null.
        runtimeAnimtr = mobAnimtr.runtimeAnimatorController;

        for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
        {
            if (mobCtrlr.mobActions[i] is HitPatternStatueArm)
            {
                var monAct = mobCtrlr.mobActions[i] as HitPatternStatueArm;

                monAct.animFunc = PlayAttackAnim;

                monAct.funcCheckLoopAttack = IsLoopOverAttack;
                monAct.funcStopAttackAnim = StopAttackAnim;

                monAct.funcGetMuzzlePoint = GetMuzzlePoint;
                funcEnableForAtckPrjc = monAct.FireBullet;
            }
        }

        refInforms.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        // Moves dispatch to slot 1 so setup runs once; a further increment would index past the
        // two-slot array.
        curIndex++;
    }

    void TransferFuncsForUpdate()
    {

    }

    void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }

    void TransferFuncsForEnable()
    {
        mobAnimtr.runtimeAnimatorController = runtimeAnimtr;
    }

    void StopAttackAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);
    }

    void PlayAttackAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);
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

    bool IsLoopOverAttack(string _clipName)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
        {
            // normalizedTime counts completed plays in its integer part, so 0.995 (end of the
            // first play) and 1.2 (into a loop) return true, while 0.5 does not.
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                return true;
        }

        return false;
    }

    bool IsLoopStartAttack(string _clipName)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
            return true;

        return false;
    }

    bool IsLoopingOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // Detaches the controller and clears readyForDeath before reporting the end;
                // TransferFuncsForEnable later restores runtimeAnimtr.
                StopDeathAnim();
                return true;
            }
        }

        return false;
    }

    Vector2 GetMuzzlePoint()
    {
        return muzzleObj.transform.position;
    }

    /// <summary>
    /// Calls the FireBullet delegate stored in setup, which stays null until a HitPatternStatueArm
    /// has been found.
    /// </summary>
    void FuncEventFireBullet()
    {
        funcEnableForAtckPrjc();
    }
}
