/*
 * Drives a drone enemy's Animator through callbacks registered on the controller's shared
 * reference collector. Awake hooks initialization and enable callbacks. Initialization caches the
 * Animator and its controller, gives each HitPatternDroneGeneral action the muzzle-position
 * getter, and registers death playback and a death-finished check. When the death clip is nearly
 * done, the controller is cleared; the enable callback puts the cached one back.
 */
using UnityEngine;

public class mAnimScriptDroneGeneral : MonoBehaviour
{

    /// <summary>
    /// Must be assigned before Awake, because Awake reads its refCollector right away.
    /// </summary>
    public MonsterController mobController;

    [SerializeField]
    private GameObject muzzleObject;

    private Animator mobAnimator;

    private MobAllRefObjectsCollect refInforms;

    private RuntimeAnimatorController runtimeAnimator;

    // ----------------------------------------------------------
    private void Awake()
    {
        // TransferFuncs
        mobController.refCollector.funcsRunInitialz += TransferFuncsForInitialzation;
        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
    }

    // TransferFuncs
    private void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        refInforms = mobController.refCollector;
        // Cached so TransferFuncsForEnable can restore it after IsLoopOverDeathAnim has cleared
        // the Animator's controller.
        runtimeAnimator = mobAnimator.runtimeAnimatorController;
        for (int i = 0; i != mobController.mobActions.Length; i++)
        {
            if (mobController.mobActions[i] is HitPatternDroneGeneral)
            {
                (mobController.mobActions[i] as HitPatternDroneGeneral).funcGetPointForMuzzle = GetPointForMuzzle;
            }
        }

        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
    }

    private Vector2 GetPointForMuzzle()
    {
        return muzzleObject.transform.position;
    }

    private void PlayDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    private bool IsLoopOverDeathAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            // A normalizedTime above 0.99 counts the death clip as finished just before its end,
            // so the check returns true within one call of completion.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
                // Leaves the Animator with no controller until the enable callback reassigns
                // runtimeAnimator.
                mobAnimator.runtimeAnimatorController = default(RuntimeAnimatorController);
                return true;
            }
        }

        return false;
    }

    private void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }

    private const string PARAMETER_BOOLTYPE_01 = "IsDeath";

    private const string Clip_Death = "SecurityDroneDeathClip";
}
