/*
 * Drives the airborne turret's Animator and sprite for a MonsterController. Unlike the
 * dispatcher-based scripts, setup subscribes itself to the update delegate and removes itself at
 * its end, so it runs once. It saves the Animator's controller and takes the fire method from
 * HitPatternTurretGeneral. In return, it gives that pattern the attack start, the attack-end check
 * and the muzzle getter. Death, after-death and enable hooks on the refCollector handle the death
 * clip, restore the sprite colour and put the controller back.
 */
using UnityEngine;

public class mAnimScriptTurretInAir : MonoBehaviour
{   
    #region NECESSARY ELEMENTS
    public MonsterController mobController;
    #endregion
    #region NON-NECESSARY ELEMENS
    [SerializeField]
    private GameObject objectFormuzzle;
    #endregion
    #region ANIM SETTINGS
    private Animator mobAnimator;
    #endregion
    #region ASSIGNED REF_OBJECTS
    private MobAllRefObjectsCollect refInforms;
    private SpriteRenderer sprite;
    #endregion
    #region COMMON SETTINGS
    private RuntimeAnimatorController runtimeAnimator;
    #endregion
    #region GENERAL SETTINGS
    /// <summary>
    /// Starts as a no-op, so the fire animation event does nothing if no HitPatternTurretGeneral
    /// was found.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid FuncFireBullet = () => { };
    const string PARAMETER_BOOLTYPE_01 = "readyForAttack";
    const string PARAMETER_BOOLTYPE_02 = "IsDeath";
    const string CLIP_ATTACK = "InAirTurretAttackClip";
    const string CLIP_DEATH = "InAirTurretDeathClip";
    #endregion

    #region UNITY MESSAGE METHODS
    private void Awake()
    {
        // Setup runs on the controller's first update call rather than in Awake.
        mobController.refCollector.funcsRunUpdate += TransferFuncsForInitialzation;
    }
    #endregion

    #region FUNCS TO ISET SCRIPT MAIN FUNCTION
    private void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        // The sprite is kept only so its colour can be reset after death.
        sprite = transform.GetComponent<SpriteRenderer>();
        refInforms = mobController.refCollector;
        runtimeAnimator = mobAnimator.runtimeAnimatorController;
        for (int _ = 0; _ < mobController.mobActions.Length; _++)
        {
            if (mobController.mobActions[_] is HitPatternTurretGeneral)
            {
                var m = (mobController.mobActions[_] as HitPatternTurretGeneral);
                FuncFireBullet = m.damageBoxAvailableFunc;
                m.IsAttackAnimOver = IsLoopOverAttackAnim;
                m.playAttackAnim = PlayAttackAnim;
                m.funcGetMuuzlePoint = GetMuzzlePoint;


            }
        }

        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refInforms.funcsRunAfterDeath += ReturnSpriteOriginAlpha;
        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        // The removal does not affect the invocation in progress. Setup does not run again on
        // later updates.
        mobController.refCollector.funcsRunUpdate -= TransferFuncsForInitialzation;
    }
    #endregion
    #region COMMON FUNCS TO USE SCRIPTS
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
    private Vector2 GetMuzzlePoint() => (Vector2)objectFormuzzle.transform.position;
    private bool IsLoopOverAttackAnim()
    {
        // Uses a 0.98 threshold, lower than the 0.99 in the other scripts, and checks progress
        // before the state name. It clears readyForAttack itself when the attack clip ends.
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
    private bool IsLoopOverDeathAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.98f)
        {
            // Clears IsDeath and detaches the controller. TransferFuncsForEnable restores the
            // saved controller on the next enable.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
                mobAnimator.runtimeAnimatorController = null;
                return true;
            }
        }
        return false;
    }
    private void ReturnSpriteOriginAlpha()
    {
        // Color.white removes any tint and restores full alpha, undoing colour changes made while
        // dying.
        sprite.color = Color.white;
    }
    #endregion
    #region  ANIM STATE CHANING BY EVENT CALL METHODS
    /// <summary>
    /// Called by an animation event on the attack clip. It fires through the hit pattern's
    /// damage-box function, or does nothing if that was never assigned.
    /// </summary>
    void FuncEventWhenBulletIsFired() => FuncFireBullet();
    #endregion
}
