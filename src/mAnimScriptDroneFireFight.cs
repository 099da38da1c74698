/*
 * Drives the firefight drone's Animator and its shot sound for a MonsterController. The same
 * deferred two-step setup saves the Animator's controller and wires HitPatternDroneFirefight. It
 * gets attack start/stop, a clip-name check used for both idle and attack, and the muzzle getter.
 * Setup also registers the enable, death-start and death-clip hooks, plus a per-frame update that
 * keeps the shot sound at the muzzle. That update stays subscribed after the dispatcher removes
 * itself.
 */
using UnityEngine;

public class mAnimScriptDroneFireFight : MonoBehaviour
{
    #region NECESSARY ELEMENTS
    public MonsterController mobController;
    #endregion
    #region NON-NECESSARY ELEMENTS
    [SerializeField]
    private GameObject muzzleObj;
    [SerializeField]
    private AudioSourceController scriptForShotEfcSound;
    #endregion
    #region ASSIGNED REF_OBJECTS
    private MobAllRefObjectsCollect refInforms;
    #endregion
    #region ANIM SETTINGS
    private Animator mobAnimator;
    #endregion
    #region GENERAL SETTINGS
    const string PARAMETER_BOOLTYPE_01 = "readyForAtck";
    const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
    /// <summary>
    /// These state names are public. IsLoopingClip takes the name as an argument, so each check is
    /// told which clip it is about.
    /// </summary>
    public const string CLIP_ATTACK = "ClipDroneFirefightAtck";
    public const string CLIP_DEATH = "ClipDroneFirefightDeath";
    public const string CLIP_IDLE = "ClipDroneFirefightIdle";
    private RuntimeAnimatorController runtimeAnimator;
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    private int curIndex;
    #endregion

    #region UNITY MESSAGE METHODS
    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }
    #endregion

    #region FUNCS TO RUN MAIN SCIRPT FUNCTION
    private void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }
    private void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        refInforms = transform.parent.GetComponent<MonsterController>().refCollector;
        runtimeAnimator = mobAnimator.runtimeAnimatorController;

        for (int i = 0; i < mobController.mobActions.Length; i++)
        {
            if (mobController.mobActions[i] is HitPatternDroneFirefight)
            {
                HitPatternDroneFirefight _ = mobController.mobActions[i] as HitPatternDroneFirefight;
                _.funcPlayAtckClip = PlayAtckAnim;
                _.funcStopAtckClip = StopAtckAnim;
                // The idle and attack checks point at the same name-taking method. The state being
                // tested depends only on the name the caller passes.
                _.funcIsLoopIdle = IsLoopingClip;
                _.funcIsLoopAtck = IsLoopingClip;
                _.funcGetMuzzlePoint = GetMuzzlePoint;
            }
        }

        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathClip;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        // Registered directly on funcsRunUpdate, so it keeps running every update after
        // TransferFuncsForUpdate removes only the dispatcher.
        refInforms.funcsRunUpdate += UpdateEfcSoundPosition;
        curIndex++;
    }
    private void TransferFuncsForUpdate()
    {
        // The removal does not interrupt a delegate invocation already in progress. It applies
        // from the next update.
        mobController.refCollector.funcsRunUpdate -= TransferFuncsCombined;
    }
    #endregion
    #region COMMON FUNCS TO USE SCRIPTS
    private void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }
    private void PlayAtckAnim()
    {
        // The shot sound starts together with the attack flag. Both StopAtckAnim and PlayDeathAnim
        // stop it.
        scriptForShotEfcSound.PlayAudio(false);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    private void PlayDeathAnim()
    {
        scriptForShotEfcSound.StopAudio();
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
    }
    private void StopAtckAnim()
    {
        scriptForShotEfcSound.StopAudio();
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
    }
    private Vector2 GetMuzzlePoint() => muzzleObj.transform.position;
    /// <summary>
    /// True when the named state is current on layer 0 and past 99% of its length. For example,
    /// 0.98 gives false.
    /// </summary>
    private bool IsLoopOverClip(string _name)
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }
        return false;
    }
    private bool IsLoopingClip(string _name)
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// When the death clip ends, detaches the controller so the Animator stops.
    /// TransferFuncsForEnable restores the controller saved during setup. The death flag is not
    /// cleared here.
    /// </summary>
    private bool IsLoopOverDeathClip()
    {
        if (IsLoopOverClip(CLIP_DEATH))
        {
            mobAnimator.runtimeAnimatorController = null;
            return true;
        }
        return false;
    }
    private void UpdateEfcSoundPosition()
    {
        // Moves the sound source to the muzzle each frame, so the shot sound follows the drone.
        scriptForShotEfcSound.SetCurrentPoint(GetMuzzlePoint());
    }
    #endregion
}
