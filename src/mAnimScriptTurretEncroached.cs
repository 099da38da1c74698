/*
 * Wires the encroached turret's Animator into its controller once. Awake subscribes the
 * initializer to refCollector.funcsRunUpdate, and the initializer unsubscribes itself as its last
 * step, so it runs on the first update tick only. It gives each HitPatternTurretEncroach a
 * muzzle-position getter and registers death and enable hooks. The death check hands the object to
 * MonsterStiffManager and removes the controller until the enable hook restores it.
 */
using UnityEngine;

public class mAnimScriptTurretEncroached : MonoBehaviour
{
    public MonsterController mobController;
    private Animator mobAnimator;
    private MobAllRefObjectsCollect refInforms;
    private RuntimeAnimatorController runtimeAnimator;

    [SerializeField]
    private GameObject objectForMuzzle;

    #region Parameter Constant Setting
    private const string PARAMETER_BOOLTYPE_01 = "readyForAttack";
    private const string PARAMETER_BOOLTYPE_02 = "IsDeath";
    #endregion
    #region AnimClip Const Setting
    private const string CLIP_ATTACK = "EncroachedTurretAttackClip";
    private const string CLIP_DEATH = "EncroachedTurretDeathClip";
    #endregion

    private void Awake()
    {
        // mobController must be assigned before Awake, since refCollector is read here.
        mobController.refCollector.funcsRunUpdate += TransferFuncsForInitialzation;
    }

    private void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        refInforms = mobController.refCollector;
        runtimeAnimator = mobAnimator.runtimeAnimatorController;
        // Every matching action receives the getter, not just the first one.
        for (int i = 0; i < mobController.mobActions.Length; i++)
        {
            if (mobController.mobActions[i] is HitPatternTurretEncroach)
            {
                (mobController.mobActions[i] as HitPatternTurretEncroach).funcGetMuzzlePoint = GetPointForMuzzle;
            }
        }

        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        // A multicast delegate invokes a fixed snapshot of its handlers, so the current call
        // finishes normally. Later ticks no longer run this method.
        mobController.refCollector.funcsRunUpdate -= TransferFuncsForInitialzation;
    }

    private void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }

    private void PlayAttackAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    private void PlayDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
    }

    private Vector2 GetPointForMuzzle()
    {
        // The conversion to Vector2 drops z, leaving the muzzle object's world x and y.
        return objectForMuzzle.transform.position;
    }

    
    /// <summary>
    /// Both conditions must hold: past 98% of a pass and in the attack state. It then clears
    /// readyForAttack.
    /// </summary>
    private bool IsLoopOverAttackAnim()
    {
        if(mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.98f)
        {
            if(mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK))
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Past 98% of the death clip, it clears IsDeath, registers the stiff body, and then removes
    /// the controller.
    /// </summary>
    private bool IsLoopOverDeathAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.98f)
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
                RunAssignStiff();
                mobAnimator.runtimeAnimatorController = null;
                return true;
            }
        }
        return false;
    }

    private void RunAssignStiff()
    {
        // Passes this object and its own SpriteRenderer to the stiff manager.
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
    }
}
