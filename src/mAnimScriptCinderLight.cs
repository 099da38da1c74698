/*
 * Drives the CinderLight monster's Animator for its MonsterController. Awake hooks a two-step
 * dispatcher into the controller's shared update delegate. On the first tick it finds the
 * Animator, hands the move script a setter for the animation number and a getter for walk speed,
 * and takes the hit pattern's damage-box method. On the second tick it unhooks itself. After that
 * the controller reaches this script only through delegates on its refCollector: enable, death
 * start and the per-frame death-clip check.
 */
using UnityEngine;

public class mAnimScriptCinderLight : MonoBehaviour
{
    #region NECESSARY ELEMENTS
    public MonsterController mobController;
    #endregion
    #region NON-NECESSARY ELEMENTS
    public float speedAcceelerateForWalkAnim;
    #endregion
    #region MOVE SETTINGS
    private MobMoveCollect mobMove;
    #endregion
    #region ANIM SETTINGS   
    private Animator MobAnimator;
    #endregion
    #region COMMON SETTINGS
    private RuntimeAnimatorController runtimeAnimator;
    #endregion
    #region GENERAL SETTINGS
    private UnionFactorRead.UnionDelegateVoid funcPlaceDmgBox;
    const string PARAMETER_INTTYPE_01 = "AnimNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    const string Clip_Death = "ClipDeathCinderLight";
    int curIndex;
    /// <summary>
    /// Dispatch table indexed by curIndex: 0 runs setup, 1 removes the dispatcher. curIndex never
    /// goes past 1, because step 1 stops the dispatcher from being called again.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    #endregion

    #region UNITY MESSAGE METHODS
    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        // Setup is deferred to the controller's first update call instead of being done in Awake.
        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }
    #endregion

    #region FUNCS TO RUN SCRIPT MAIN FUNCTION
    private void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }
    private void TransferFuncsForInitialzation()
    {
        MobAnimator = transform.GetComponent<Animator>();
        mobMove = mobController.refCollector.getMobMove;
        runtimeAnimator = MobAnimator.runtimeAnimatorController;
        // Only a MotionsCinderLight move script gets the animation-number setter and the
        // walk-speed getter. Any other move type is left unwired.
        if (mobMove is MotionsCinderLight)
        {
            var _ = mobMove as MotionsCinderLight;
            _.funcSetMainAnim = SetMainAnimNumber;
            _.speedAccerlate = GetSpeedForWalkClip;
        }
        mobController.refCollector.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        // If several actions are HitPatternCinderLight, the last one found supplies the damage-box
        // method. If none is found, funcPlaceDmgBox stays unassigned.
        for (int _zer0 = 0; _zer0 < mobController.mobActions.Length; _zer0++)
        {
            if (mobController.mobActions[_zer0] is HitPatternCinderLight)
            {
                var _ = mobController.mobActions[_zer0] as HitPatternCinderLight;
                funcPlaceDmgBox = _.PlaceDmgBox;
            }
        }
        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        mobController.refCollector.funcsRunWhenDeathStart += PlayDeathClip;
        // Moves the dispatcher to step 1, so the next update call unhooks it.
        curIndex++;
    }
    private void TransferFuncsForUpdate()
    {
        // A multicast delegate invocation already in progress still finishes. The removal takes
        // effect from the next update.
        mobController.refCollector.funcsRunUpdate -= TransferFuncsCombined;
    }
    #endregion
    #region COMMON FUNCS TO USE SCRIPTS
    private void TransferFuncsForEnable()
    {
        MobAnimator.runtimeAnimatorController = runtimeAnimator;
    }
    private void PlayDeathClip()
    {
        MobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    private void StopDeathClip()
    {
        MobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
    }
    private void SetMainAnimNumber(int _number)
    {
        MobAnimator.SetInteger(PARAMETER_INTTYPE_01, _number);
    }
    private float GetSpeedForWalkClip()
    {
        return speedAcceelerateForWalkAnim;
    }
    private bool IsLoopOverDeathAnim()
    {
        // Returns true only when layer 0 is in the death state and past 99% of it. For example,
        // normalizedTime 0.5 gives false and 0.995 gives true. At that point it clears the death
        // flag and detaches the controller, which freezes the Animator until
        // TransferFuncsForEnable puts the saved controller back.
        if (MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            if (MobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                StopDeathClip();
                MobAnimator.runtimeAnimatorController = null;
                return true;
            }
        }
        return false;
    }
    #endregion

    #region ANIM EVENT CALL METHODS
    /// <summary>
    /// Called by an animation event on the attack clip. It forwards to the hit pattern's
    /// PlaceDmgBox.
    /// </summary>
    void FuncEventPlaceDmgBox() => funcPlaceDmgBox();
    #endregion
}
