/*
 * Plays a dust cell's death. Awake caches the Animator and its controller, registers death-start,
 * death-progress and enable callbacks on the controller's reference collector, and publishes the
 * SpriteRenderer there. While dying, each progress check pushes the body and spins it, and it
 * reports done after 1.5 seconds of accumulated frame time.
 */
using UnityEngine;

public class mAnimScriptDustCell : MonoBehaviour
{
    
    public MonsterController MobController;

    private Animator mobAnimator;
    
    private RuntimeAnimatorController runtimeAnimator;

    private float dyingdelay;

    // bool Parameter
    private const string PARAMETER_BOOLTYPE_01 = "IsDeath";

    private const string CLIP_DEATH = "ClipDeathCellDust";
    
    private void Awake()
    {
        mobAnimator = transform.GetComponent<Animator>();
        runtimeAnimator = mobAnimator.runtimeAnimatorController;
        MobController.refCollector.funcsIsLoopOverDeathClip += WaitDelayTime;
        MobController.refCollector.funcsRunWhenDeathStart += PlayDeathAnim;
        MobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        MobController.refCollector.mobSprite = transform.GetComponent<SpriteRenderer>();
    }

    private void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }

    private void PlayDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    private bool WaitDelayTime()
    {
        
        // The timer grows by frame time on each call, and the Z angle is set to 100 times it:
        // after 0.5 s the angle is 50, and at the 1.5 s cutoff it is about 150.
        dyingdelay += Time.deltaTime;
        // The velocity is reassigned on every call, so the body keeps moving at twice the stored
        // punch direction for the whole death.
        MobController.refCollector.getMobRigid.velocity = 2 * MobController.refCollector.v_curDirPunch;
        MobController.refCollector.getMobObject.transform.eulerAngles = new Vector3(
            MobController.refCollector.getMobObject.transform.eulerAngles.x, 
            MobController.refCollector.getMobObject.transform.eulerAngles.y,
            100 * dyingdelay);
        if (dyingdelay > 1.5f)
        {
            // Clearing the controller, rotation and timer together lets the cell be reused;
            // TransferFuncsForEnable restores the cached controller.
            mobAnimator.runtimeAnimatorController = default(RuntimeAnimatorController);
            mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
            MobController.refCollector.getMobObject.transform.eulerAngles = Vector3.zero;
            dyingdelay = 0f;
            return true;
        }
        
        return false;
    }
}
