/*
 * Drives the punch drone's Animator and effect objects for a MonsterController. The same deferred
 * two-step setup saves the Animator's controller and caches the main module of the muzzle effect's
 * particle system. It gives the type-1 hit pattern a toggle for the alarm effect object, and the
 * type-2 pattern a muzzle getter and shock on/off calls. Activating the shock aims the muzzle
 * object and particle rotation toward the player. Death start, the death-clip check and the enable
 * restore are registered on the refCollector.
 */
using UnityEngine;

public class mAnimScriptDronePunch : MonoBehaviour
{
    #region NECESSARY ELEMENTS
    public MonsterController mobController;
    #endregion
    #region NON-NECESSARY ELEMENTS
    [SerializeField]
    private GameObject effectObj;
    [SerializeField]
    private GameObject muzzleObjForAtck;
    [SerializeField]
    private GameObject muzzleEfcObjForAtck;
    #endregion
    #region COMMON SETTINGS
    private RuntimeAnimatorController runtimeAnimator;
    #endregion
    #region ASSIGNED REF_OBJECTS
    private MobAllRefObjectsCollect refInforms;
    #endregion
    #region ANIM SETTINGS
    private Animator mobAnimator;
    #endregion
    #region GENERAL SETTINGS
    /// <summary>
    /// ParticleSystem modules write through to their system. Setting startRotation on this cached
    /// copy later still changes the particle system on muzzleEfcObjForAtck.
    /// </summary>
    private ParticleSystem.MainModule module;
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    private int curIndex;
    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    const string CLIP_DEATH = "ClipDeathDronePunch";
    #endregion

    #region UNITY MESSAGE METHODS
    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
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
        mobAnimator = transform.GetComponent<Animator>();
        mobController = transform.parent.GetComponent<MonsterController>();
        refInforms = transform.parent.GetComponent<MonsterController>().refCollector;
        module = muzzleEfcObjForAtck.GetComponent<ParticleSystem>().main;
        runtimeAnimator = mobAnimator.runtimeAnimatorController;

        for (int _ = 0; _ < mobController.mobActions.Length; _++)
        {
            // An action may match only one branch. Type 1 gets only the alarm toggle, while type 2
            // gets the muzzle and shock calls.
            if (mobController.mobActions[_] is HitPatternDronePunchTp1)
            {
                (mobController.mobActions[_] as HitPatternDronePunchTp1).funcSetAlarmEfectObj = SetAlarmEffectObject;
            }
            else if (mobController.mobActions[_] is HitPatternDronePunchTp2)
            {
                var _m = (mobController.mobActions[_] as HitPatternDronePunchTp2);
                _m.funcGetMuzzlePoint = GetMuzzlePointForAtck;
                _m.funcActiveShockEfc = ActiveShock;
                _m.funcDeActiveShockEfc = DeActiveShock;
            }
        }

        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathClip;
        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        // Moves the dispatcher to step 1, so the next update call removes it.
        curIndex++;
    }
    private void TransferFuncsForUpdate()
    {
        mobController.refCollector.funcsRunUpdate -= TransferFuncsCombined;
    }
    #endregion

    #region COMMON FUNCS TO USE SCRIPTS
    private void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }
    private bool IsLoopOverDeathClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // Clears the death flag, then detaches the controller. TransferFuncsForEnable puts
                // the saved controller back on the next enable.
                StopDeathAnim();
                mobAnimator.runtimeAnimatorController = null;
                return true;
            }
        }
        return false;
    }
    private void PlayDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    private void StopDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
    }
    private Vector2 GetMuzzlePointForAtck() => muzzleObjForAtck.transform.position;
    private void SetAlarmEffectObject(bool _set) => effectObj.SetActive(_set);
    private void ActiveShock()
    {
        // Unit vector from the muzzle to the player. Vector2.Angle gives 0 to 180 degrees, so _t
        // falls between 180 and 360. For example, a player straight above gives direction (0,1),
        // angle 90 and _t 270.
        var _ = (UnionFactorRead.getPlayerPosition - GetMuzzlePointForAtck()).normalized;
        var _t = 180 + Vector2.Angle(_, Vector2.right);
        // The sign of y picks the rotation direction. Continuing the example, y > 0 gives a Z
        // rotation of 270.
        muzzleObjForAtck.transform.eulerAngles = new Vector3(0, 0, _t * Mathf.Sign(_.y));
        // Particle start rotation is in radians, and the sign of x also flips it. In the example,
        // x = 0 and Mathf.Sign(0) returns 1, giving 270 * 1 * -1 = -270 degrees, about -4.71
        // radians.
        module.startRotation = _t * Mathf.Sign(_.y) * -Mathf.Sign(_.x) * Mathf.Deg2Rad;
        // Enabled only after both the aim and the particle rotation are set.
        muzzleObjForAtck.SetActive(true);
    }
    private void DeActiveShock() => muzzleObjForAtck.SetActive(false);
    #endregion
}
