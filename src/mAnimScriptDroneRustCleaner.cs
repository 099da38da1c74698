/*
 * Connects the drone's Animator to the parent MonsterController, whose motion and hit-pattern
 * objects call back into this script. Awake subscribes a dispatcher to the controller's update
 * delegate. The dispatcher's first run does one-time setup: it hands loading, attack and
 * clip-state callbacks to the motion and hit pattern, and registers enable, death-start and
 * death-over handlers. Every later run does the update step. Shields are reset and shown on enable
 * and removed from mob stats when death starts, and death only completes once the death clip ends
 * and every shield is inactive.
 */
using UnityEngine;

public class mAnimScriptDroneRustCleaner : MonoBehaviour
{
    public MonsterController mobController;

    [SerializeField] private GameObject[] shieldObjs;
    [SerializeField] private DamageBoxHandlerRustDrone scriptForDmgBox;
    [SerializeField] private AudioSourceController scriptForShotEfcSound;

    private RuntimeAnimatorController runtimeAnimator;
    private Animator mobAnimator;
    private MobAllRefObjectsCollect refInforms;
    private MotionsDroneRustCleaner motion;
    private HitPatternDroneRustCleaner cleanAttack;

    //Ready Character Animation Paramters Key Words
    private const string PARAMETER_BOOLTYPE_01 = "readyForLoading";
    private const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
    private const string PARAMETER_BOOLTYPE_03 = "readyForAttack";

    //Ready Character Animation Clip Key Words
    private const string CLIP_LOADING = "ClipLoadingRustDrone";
    private const string CLIP_IDLE = "ClipIdleRustDrone";
    private const string CLIP_ATTACK = "ClipAttackRustDrone";
    private const string CLIP_DEATH = "ClipDeathRustDrone";

    /// <summary>
    /// Slot 0 is the one-time setup and slot 1 the per-update step; curIndex picks which one the
    /// dispatcher runs.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    /// <summary>
    /// Starts at 0 and is raised to 1 only at the very end of setup, so a setup that throws partway
    /// is attempted again on the next update.
    /// </summary>
    private int curIndex;

    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        // Uses the inspector-assigned mobController, so that field must be set before Awake; setup
        // later replaces it with the parent's controller.
        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }

    private void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        // Cached so TransferFuncsForEnable can put the controller back on the Animator.
        runtimeAnimator = mobAnimator.runtimeAnimatorController;

        mobController = transform.parent.GetComponent<MonsterController>();
        refInforms = transform.parent.GetComponent<MonsterController>().refCollector;

        // If the controller's mover is another type, motion stays null and no loading callback is
        // handed over.
        if (mobController.mobMove is MotionsDroneRustCleaner)
        {
            motion = mobController.mobMove as MotionsDroneRustCleaner;
            motion.funcLoadingAnimRun = PlayLoadingAnim;
        }
        // Every matching action receives the same callbacks; if several match, cleanAttack and the
        // damage box value come from the last one.
        for (int i = 0; i < mobController.mobActions.Length; i++)
        {
            if (mobController.mobActions[i] is HitPatternDroneRustCleaner)
            {
                cleanAttack = mobController.mobActions[i] as HitPatternDroneRustCleaner;
                cleanAttack.funcPlayAttackAnim = PlayAttackAnim;
                cleanAttack.funcStopAttackAnim = PlayStopAnim;
                cleanAttack.isLoopingAttackAnim = IsLoopingAttackAnim;
                cleanAttack.isLoopingIdleAnim = IsLoopingIdleAnim;
                // The damage box takes the pattern's damage value once, here during setup.
                scriptForDmgBox.damage = cleanAttack.GetDamageDegree();
            }
        }

        refInforms.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsDeathAnimOver;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        curIndex++;
    }

    private void TransferFuncsForUpdate()
    {
        scriptForShotEfcSound.SetCurrentPoint((Vector2)transform.position);

        // The result is discarded; this runs for its side effect of clearing readyForLoading once
        // the loading clip is almost done.
        IsLoopingLoadingAnim();
    }

    private void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
        for(int i = 0; i < shieldObjs.Length; i++)
        {
            // Each shield must carry a MonsterController on its own object; its stats are
            // reinitialised before it is reactivated.
            MobLevelStatCollect.MobLevelStatInitialzation(shieldObjs[i].transform.GetComponent<MonsterController>().refCollector.getMobStat);
            shieldObjs[i].SetActive(true);
        }
    }

    //ClipLoading 
    private void PlayLoadingAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    private void PlayAttackAnim()
    {
        scriptForShotEfcSound.PlayAudio(false);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, true);
    }

    //ClipAttack
    private void PlayStopAnim()
    {
        scriptForShotEfcSound.StopAudio();
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, false);
    }

    //ClipDeath
    private void PlayDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
        for (int i = 0; i < shieldObjs.Length; i++)
        {
            MobLevelStatCollect.RemoveMob(shieldObjs[i]);
        }
    }

    private void StopDeathAnim()
    {
        scriptForShotEfcSound.StopAudio();
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
    }

    //IsLooping
    private bool IsLoopingIdleAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_IDLE))
            return true;
        return false;
    }

    private bool IsLoopingAttackAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK))
            return true;
        return false;
    }

    private bool IsLoopingLoadingAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_LOADING))
        {
            // Above 0.99 counts as the clip's end, e.g. 0.995 passes and 0.98 does not; only then
            // is readyForLoading cleared and true returned.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
                return true;
            }
        }
        return false;
    }

    private bool IsDeathAnimOver()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            // While any shield is still active this returns false even after the clip has ended,
            // so the death stays pending and is checked again on each call.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f && IsDisableAllShields())
            {
                StopDeathAnim();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An empty shield array counts as all shields disabled.
    /// </summary>
    private bool IsDisableAllShields()
    {
        for (int i = 0; i < shieldObjs.Length; i++)
        {
            if (shieldObjs[i].activeSelf)
                return false;
        }
        return true;
    }


    /// <summary>
    /// Not called within this class; it relies on motion having been set during setup.
    /// </summary>
    private void FuncEventWhenLoadingAnim()
    {
        motion.SetRandomMovingPattern();
    }
}
