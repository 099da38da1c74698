/*
 * Connects the pot monster's Animator, muzzle object and effect sound to the parent
 * MonsterController's attack patterns and death flow. The update dispatcher runs setup on its
 * first call and unsubscribes itself on its second, so no per-frame work remains afterwards. Setup
 * gives each of three pot attack types the muzzle-position getter, adds sound playback for the
 * boil type, and registers enable, death-start and death-over handlers. When the death clip ends,
 * the Animator's controller is cleared; enable puts it back.
 */
using UnityEngine;

public class mAnimScriptPotUnion : MonoBehaviour
{
    public MonsterController mobController;

    [SerializeField] private GameObject muzzleObjForAtck;
    [SerializeField] private AudioSourceController scriptForEfcSound;

    private MobAllRefObjectsCollect refInforms;

    private Animator mobAnimator;

    private RuntimeAnimatorController runtimeAnimator;

    private int curIndex;

    //Ready Character Animation Paramters Key Words
    private const string PARAMETER_BOOLTYPE_01 = "readyForDeath";

    //Ready Character Animation Clip Key Words
    private const string CLIP_DEATH = "ClipPotDeath";


    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }

    private void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        // Replaces the inspector-assigned controller with the parent's; Awake already needed the
        // inspector value to subscribe.
        mobController = transform.parent.GetComponent<MonsterController>();
        refInforms = transform.parent.GetComponent<MonsterController>().refCollector;
        // Cached so enable can restore it after the death check clears it.
        runtimeAnimator = mobAnimator.runtimeAnimatorController;

        for (int i = 0; i < mobController.mobActions.Length; i++)
        {
            if (mobController.mobActions[i] is HitPatternPotOverHeat)
            {
                (mobController.mobActions[i] as HitPatternPotOverHeat).funcGetMuzzlePoint = GetMuzzlePointForAtck;
            }
            else if (mobController.mobActions[i] is HitPatternPotOverCooked)
            {
                (mobController.mobActions[i] as HitPatternPotOverCooked).funcGetMuzzlePoint = GetMuzzlePointForAtck;
            }
            else if (mobController.mobActions[i] is HitPatternPotOverBoil)
            {
                HitPatternPotOverBoil temp = mobController.mobActions[i] as HitPatternPotOverBoil; 
                temp.funcGetMuzzlePoint = GetMuzzlePointForAtck;
                temp.funcPlayEfcSound = PlayEfcSound;
            }
        }

        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathClip;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        curIndex++;
    }

    private void TransferFuncsForUpdate()
    {
        // Removing itself during the delegate's own invocation does not affect the current call;
        // from the next update on, the dispatcher no longer runs.
        mobController.refCollector.funcsRunUpdate -= TransferFuncsCombined;
    }

    private void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }

    private bool IsLoopOverDeathClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            // 0.99 holds the check until the clip has essentially finished, e.g. 0.995 passes and
            // 0.98 does not.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {             
                StopDeathAnim();
                SettingStiff();
                // Cleared only after the stiff is assigned with this object's SpriteRenderer;
                // TransferFuncsForEnable reassigns the cached controller.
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

    private Vector2 GetMuzzlePointForAtck()
    {
        // The z of the world position is dropped by the implicit Vector3-to-Vector2 conversion.
        return muzzleObjForAtck.transform.position;
    }

    private void PlayEfcSound()
    {
        scriptForEfcSound.PlayAudio(true);
    }

    private void SettingStiff()
    {
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
    }
}
