/*
 * Animates a shelf statue monster from its move direction and finishes its death only on the
 * ground. After the collector's first update call caches the Animator and the move component's
 * direction getter, each later call picks a locomotion index and writes it to the Animator. The
 * death check waits for both the clip end and ground contact. It then assigns a stiff through
 * MonsterStiffManager before detaching the controller, which the enable hook restores.
 */
using UnityEngine;

public class mAnimScriptStatueShelf : MonoBehaviour
{
    public MonsterController mobCtrlr;
    Animator mobAnimtr;
    MobAllRefObjectsCollect refInforms;
    RuntimeAnimatorController runtimeAnimtr;
    /// <summary>
    /// Direction getter taken from MotionStatueShelf, compared against exactly 1 and -1.
    /// </summary>
    UnionFactorRead.UnionDelegateFloat funcGetDir;

    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    UnionFactorRead.UnionDelegateBool[] funcsAnimState = new UnionFactorRead.UnionDelegateBool[3];
    int curIndex;
    int animNumber;

    const string PARAMETER_INTTYPE_01 = "AnimNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";

    const string CLIP_DEATH = "ClipStatueShelfDeath";
    
    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }
    void TransferFuncsForInitialzation()
    {
        
            refInforms = mobCtrlr.refCollector;
            mobAnimtr = GetComponent<Animator>();
            runtimeAnimtr = mobAnimtr.runtimeAnimatorController;
            for (int i = 0; i < funcsAnimState.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        funcsAnimState[i] = isInAir;
                        break;
                    case 1:
                        funcsAnimState[i] = IsMovingRight;
                        break;
                    case 2:
                        funcsAnimState[i] = IsMovingLeft;
                        break;
                    default:
                        break;
                }
            }
            // refInforms.getMobMove must be a MotionStatueShelf; otherwise as gives null and the
            // next line throws.
            var classMove = refInforms.getMobMove as MotionStatueShelf;
            funcGetDir = classMove.GetDirValue;

            refInforms.funcsRunEnable += TransferFuncsForEnable;
            refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
            refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
            curIndex++;
        
    }
    void TransferFuncsForUpdate()
    {
        StateVarianceDetector();
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, animNumber);
    }
    void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }
    void TransferFuncsForEnable()
    {
        mobAnimtr.runtimeAnimatorController = runtimeAnimtr;
    }
    bool isInAir()
    {
        return !refInforms.v_curStand;
    }
    bool IsMovingLeft()
    {
        return funcGetDir() == -1f;
    }
    bool IsMovingRight()
    {
        return funcGetDir() == 1f;
    }
    bool StateVarianceDetector()
    {
        // Scans from the highest index down, so moving left (2) and right (1) win over airborne
        // (0). For example, a direction of -1 mid-air gives 2, and airborne wins only when the
        // direction is neither 1 nor -1. If nothing matches, animNumber is left unchanged.
        for (int i = funcsAnimState.Length - 1; i > -1; i--)
        {
            if (funcsAnimState[i]())
            {
                animNumber = i;
                return true;
            }
        }
        return false;
    }
    void PlayDeathAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    void StopDeathAnim()
    {
        mobAnimtr.runtimeAnimatorController = null;
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
    }
    bool IsLoopingOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            {
                // A clip that finishes in the air is held until a ground ray hits, and the check
                // keeps returning false until then.
                if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f && CheckIsGround())
                {
                    // The stiff is assigned while the controller is still attached, before
                    // StopDeathAnim detaches it.
                    SettingStiff();
                    StopDeathAnim();
                    return true;
                }

            }
        }
        return false;
    }
    bool CheckIsGround()
    {
        // Two rays start one collider width left and right of the position and cast down the
        // collider height plus 0.1 on the ground mask. The non-short-circuit | casts both, and a
        // hit by either counts as grounded.
        bool a = Physics2D.Raycast(refInforms.getCurPosition + Vector2.left * refInforms.getColliderWirth, Vector2.down, refInforms.getColliderHeight + 0.1f, UnionFactorRead.getLayerMaskInforms.forDefalutGround);
        bool b = Physics2D.Raycast(refInforms.getCurPosition + Vector2.right * refInforms.getColliderWirth, Vector2.down, refInforms.getColliderHeight + 0.1f, UnionFactorRead.getLayerMaskInforms.forDefalutGround);
        return a | b;
    }
    void SettingStiff()
    {
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
    }
}
