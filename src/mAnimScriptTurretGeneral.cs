/*
 * Wires the general turret's Animator into its controller once. Awake subscribes the initializer
 * to refCollector.funcsRunUpdate, and the initializer unsubscribes itself at the end. For each
 * HitPatternTurretGeneral it exchanges delegates: the attack gets the attack start, end check and
 * muzzle getter, and this script keeps the attack's damage-box function as FuncFireBullet. An
 * animation event fires that function on the shot frame. The death check registers the stiff body
 * and removes the controller until the enable hook restores it.
 */
using UnityEngine;

public class mAnimScriptTurretGeneral : MonoBehaviour
{
    public MonsterController mobController;
    private Animator mobAnimator;
    private MobAllRefObjectsCollect refInforms;
    private MobMoveCollect mobMove;
    private RuntimeAnimatorController runtimeAnimator;

    [SerializeField]
    private GameObject objectFormuzzle;

    #region Parameter Constant Setting
    private const string PARAMETER_BOOLTYPE_01 = "readyForAttack";
    private const string PARAMETER_BOOLTYPE_02 = "IsDeath";
    #endregion
    #region AnimClip Const Setting
    private const string CLIP_ATTACK = "GeneralTurretAttackClip";
    private const string CLIP_DEATH = "GeneralTurretDeathClip";
    #endregion

    private void Awake()
    {
        mobController.refCollector.funcsRunUpdate += TransferFuncsForInitialzation;
    }

    private void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        refInforms = mobController.refCollector;
        mobMove = refInforms.getMobMove;
        runtimeAnimator = mobAnimator.runtimeAnimatorController;
        // With several matching attacks, each receives the hooks, but FuncFireBullet ends up
        // holding the last one's function.
        for (int i = 0; i < mobController.mobActions.Length; i++)
        {
            if (mobController.mobActions[i] is HitPatternTurretGeneral)
            {
                HitPatternTurretGeneral tmpHit = mobController.mobActions[i] as HitPatternTurretGeneral;
                FuncFireBullet = tmpHit.damageBoxAvailableFunc;
                tmpHit.IsAttackAnimOver = IsLoopOverAttackAnim;
                tmpHit.playAttackAnim = PlayAttackAnim;
                tmpHit.funcGetMuuzlePoint = GetMuzzlePoint;
            }
        }
        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        // The current invocation completes, because multicast delegates run a snapshot. From the
        // next tick on, initialization no longer runs.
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
    private Vector2 GetMuzzlePoint()
    {
        // The conversion to Vector2 drops z, leaving the muzzle object's world x and y.
        return objectFormuzzle.transform.position;
    }
    /// <summary>
    /// Past 98% of a pass in the attack state, it clears readyForAttack and reports the attack as
    /// finished.
    /// </summary>
    private bool IsLoopOverAttackAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.98f)
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK))
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Here the stiff body is registered before IsDeath is cleared and the controller is removed.
    /// </summary>
    private bool IsLoopOverDeathAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.98f)
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
            {
                RunAssignStiff();
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
                mobAnimator.runtimeAnimatorController = null;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts as an empty lambda, so the fire event does nothing until initialization captures an
    /// attack's damage-box function.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid FuncFireBullet = () => { };

    /// <summary>
    /// Animation event placed on the firing frame; it runs whatever FuncFireBullet currently holds.
    /// </summary>
    private void FuncEventWhenBulletIsFired()
    {
        FuncFireBullet();
    }

    private void RunAssignStiff()
    {
        // Passes this object and its own SpriteRenderer to the stiff manager.
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
    }
}
