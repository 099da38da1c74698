/*
 * Drives the CinderMagma monster's Animator for its MonsterController. Setup uses the same
 * two-step dispatcher as the other mob animation scripts, but step 1 is not an unhook. The
 * dispatcher stays on the update delegate and, each tick, picks an animation number from the
 * rigidbody's horizontal speed and grounded state, then writes it to the Animator. Setup wires the
 * turn callbacks into MotionsCinderMagma, and the attack play/stop/progress checks plus the muzzle
 * getter into HitPatternCinderMagma. It also registers the hurt and death hooks on the
 * refCollector. Animation events fire the projectile and flip the facing when the turn clip ends.
 */
using UnityEngine;

public class mAnimScriptCinderMagma : MonoBehaviour
{
    #region NECESSARY ELEMENTS
    public MonsterController mobController;
    #endregion
    #region NON-NECESSARY ELEMENTS
    [SerializeField]
    private GameObject muzzleObj; // 공격오브젝트가 발사될 위치의 검사체 오브젝트
    #endregion
    #region MOVE SETTINGS
    private MotionsCinderMagma mobMove;
    #endregion
    #region ATTACK SETTINGS
    private MobAttackCollect mobAttackCollector;
    #endregion
    #region ANIM SETTINGS
    private Animator mobAnimator;
    /// <summary>
    /// Each index equals the AnimNumber value the Animator receives: 0 is standing still, 1 is
    /// moving and 2 is airborne. StateVarianceDetector relies on this order.
    /// </summary>
    private UnionFactorRead.UnionDelegateBool[] AnimStates = new UnionFactorRead.UnionDelegateBool[3];
    private int AnimNumber;
    #endregion
    #region COMMON SETTINGS
    private int curIndex;
    #endregion
    #region ASSIGNED REF OBJECTS
    private MobAllRefObjectsCollect refInforms;
    #endregion
    #region GENERAL SETTINGS
    private UnionFactorRead.UnionDelegateVoid funcPlaceDamageBox; //공격오브젝트 발사 트리거용 메서드
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    // 애니메이터 파라미터 이름
    const string PARAMETER_INTTYPE = "AnimNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForAttack";
    const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
    const string PARAMETER_BOOLTYPE_03 = "readyForHurt";
    const string PARAMETER_BOOLTYPE_04 = "readyForTurn";
    const string CLIP_ATTACK = "ClipAttackCinderMagma";
    const string CLIP_DEATH = "ClipDeathCinderMagma";
    const string CLIP_Turn = "ClipTurnCinderMagma";
    #endregion

    #region UNITY MESSAGE METHODS
    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }
    #endregion

    #region FUNCS TO ISET SCRIPT MAIN FUNCTION
    private void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }
    private void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        // Awake subscribed through the serialized reference. From here on, the parent's
        // MonsterController is used instead.
        mobController = transform.parent.GetComponent<MonsterController>();
        refInforms = transform.parent.GetComponent<MonsterController>().refCollector;
        // The move script must be a MotionsCinderMagma. The as-cast yields null for any other
        // type, and the two assignments below need it.
        mobMove = refInforms.getMobMove as MotionsCinderMagma;
        mobMove.isLoopingOverTurnAnim = IsLoopOverTurnAnim;
        mobMove.funcPlayTurnAnim = PlayTurnAnim;

        for (int _zer0 = 0; _zer0 < mobController.mobActions.Length; _zer0++)
        {
            // Every action passes through this field, so after the loop it holds the last action,
            // which may be of any type.
            mobAttackCollector = mobController.mobActions[_zer0];
            if (mobAttackCollector is HitPatternCinderMagma)
            {
                HitPatternCinderMagma _ = mobAttackCollector as HitPatternCinderMagma;
                _.PlayAttackAnim = PlayAttackAnim;
                _.StopAttackAnim = StopAttackAnim;
                _.isLoopOverAttackAnim = IsLoopOverAttackAnim;
                _.isLoopingAttackAnim = IsLoopingAttackAnim;
                _.funcGetMuzzlePoint = GetMuzzlePoint;
                // ShotProjectile is kept so the animation event can fire the projectile at the
                // right frame of the attack clip.
                funcPlaceDamageBox = _.ShotProjectile;
            }
        }

        // The switch fills AnimStates so that each predicate sits at the index matching its
        // animator number.
        for (int i = 0; i < AnimStates.Length; i++)
        {
            switch (i)
            {
                case 0:
                    {
                        AnimStates[i] = IsKeeping;
                        break;
                    }
                case 1:
                    {
                        AnimStates[i] = IsMoving;
                        break;
                    }
                case 2:
                    {
                        AnimStates[i] = isInAir;
                        break;
                    }
            }
        }
        refInforms.funcPlayHurtAnim += PlayHurtAnim;
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        // Advances to step 1. From the next tick on, the dispatcher runs the per-frame
        // animation-number update.
        curIndex++;
    }
    private void TransferFuncsForUpdate()
    {
        // The result is ignored. If no predicate is true, AnimNumber keeps its previous value.
        // This happens on the ground at a horizontal speed of exactly 0.1, which neither IsKeeping
        // nor IsMoving accepts.
        StateVarianceDetector();
        mobAnimator.SetInteger(PARAMETER_INTTYPE, AnimNumber);
    }
    #endregion
    #region COMMON FUNCS TO USE SCRIPTS
    private bool isInAir()
    {
        var _ = !refInforms.v_curStand;
        return _;
    }
    private bool IsKeeping()
    {
        // Both checks use a strict 0.1 threshold, so a speed of exactly 0.1 satisfies neither.
        var _ = Mathf.Abs(refInforms.getMobRigid.velocity.x) < 0.1f;
        return _;
    }
    private bool IsMoving()
    {
        var _ = Mathf.Abs(refInforms.getMobRigid.velocity.x) > 0.1f;
        return _;
    }
    private bool StateVarianceDetector()
    {
        // Scans from the highest index down, so airborne beats moving and moving beats standing.
        // For example: vx = 3 and not standing gives 2; vx = 3 and standing gives 1; vx = 0.05 and
        // standing gives 0.
        for (int i = AnimStates.Length - 1; i > -1; i--)
        {
            if (AnimStates[i]())
            {
                AnimNumber = i;
                return true;
            }
        }
        return false;
    }
    private void PlayTurnAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
    }
    private void PlayDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
    }
    private void PlayHurtAnim(bool _value)
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, _value);
    }
    private void PlayAttackAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    private void StopAttackAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
    }
    /// <summary>
    /// Unlike the death and turn checks, this leaves readyForAttack set. The flag is cleared only
    /// through StopAttackAnim.
    /// </summary>
    private bool IsLoopOverAttackAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }
        return false;
    }
    private bool IsLoopOverDeathAnim()
    {

        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // Clears the death flag but, unlike the drone and CinderLight scripts, keeps the
                // Animator controller attached.
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
                return true;
            }
        }
        return false;
    }
    private bool IsLoopOverTurnAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_Turn))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // Clears the turn flag once the turn clip is nearly over.
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True for as long as the attack state is current on layer 0, whatever its progress.
    /// </summary>
    private bool IsLoopingAttackAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK))
        {
            return true;
        }
        return false;
    }
    private Vector2 GetMuzzlePoint()
    {
        return muzzleObj.transform.position;
    }
    #endregion

    #region ANIM EVENT CALL METHODS
    void FuncEventPlaceDamageBox() => funcPlaceDamageBox();
    void FuncEventTurnAnimOver()
    {
        // Computes the reversed facing first. It then calls SetDirView on the parent with the
        // current dirView and stores the reversed value afterwards. For example, dirView 1 is
        // passed to SetDirView and then becomes -1.
        var _ = -mobController.dirView;
        UnionFactorsEdit.SetDirView(mobController.dirView, gameObject.transform.parent.gameObject);
        mobController.dirView = _;
    }
    #endregion
}
