/*
 * Runs a scrap monster's intro and death animation through its MonsterController's delegates. The
 * first update call caches the Animator, the reference collector and the animator's controller,
 * then registers the death and enable callbacks. After that, update calls wait until the player is
 * close, start the intro and unsubscribe. When the death clip ends, the controller is removed from
 * the Animator; on enable, it is restored and the update subscription returns.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class AnimCtrlrScrapPartial : MonoBehaviour
{
    public MonsterController mobController;

    private Animator mobAnimator;
    private MobAllRefObjectsCollect refInforms;
    /// <summary>
    /// Cached so TransferFuncsForEnable can restore it after IsLoopOverDeathAnim sets the
    /// controller to null.
    /// </summary>
    private RuntimeAnimatorController runtimeAnimator;

    private const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    private const string PARAMETER_BOOLTYPE_02 = "readyForIntro";

    private const string Clip_Death = "ClipDeathScrapPartial";

    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    private int curIndex = 0;


    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsForInitialzation()
    {
        mobAnimator  = transform.GetComponent<Animator>();
        refInforms   = mobController.refCollector;
        runtimeAnimator = mobAnimator.runtimeAnimatorController;

#region COMBINE_FUNCS
                refInforms.funcsRunWhenDeathStart    += PlayDeathAnim;
                refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
                mobController.refCollector.funcsRunEnable  += TransferFuncsForEnable;
        
        curIndex++;
#endregion
    }

    private void TransferFuncsCombined() { funcsTransferToCtrlr[curIndex](); }
    private void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
        // Removing before adding keeps exactly one subscription, whether or not the intro already
        // unsubscribed. curIndex stays 1, so initialization does not run again.
        mobController.refCollector.funcsRunUpdate  -= TransferFuncsCombined;
        mobController.refCollector.funcsRunUpdate  += TransferFuncsCombined;
    }

    private void TransferFuncsForUpdate()
    {
        // Within 10 units of the player the intro starts once; unsubscribing stops further
        // updates from this script until the object is enabled again.
        if(refInforms.getNormToPlayer < 10f )
        {
            mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
            mobController.refCollector.funcsRunUpdate  -= TransferFuncsCombined;
        }
    }

    private void PlayDeathAnim() { mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true); }

    private bool IsLoopOverDeathAnim()
    {
        if( mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death) )
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f )
            {
                mobAnimator.SetBool( PARAMETER_BOOLTYPE_01, false );
                // Clearing the controller stops all animation on this object until the next enable
                // restores it.
                mobAnimator.runtimeAnimatorController = null;
                return true;
            }
        }

        return false;
    }
}
