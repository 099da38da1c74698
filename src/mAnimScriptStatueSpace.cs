/*
 * Drives the Statue Space monster's animator by attaching its methods to the controller's shared
 * reference collector. Awake subscribes one dispatcher to the per-update callback. Its first call
 * runs initialization, which hands attack callbacks to each HitPatternStatueSpaceTp1 and registers
 * the enable, death and after-death handlers. Later calls run the proximity check that turns
 * tracking on. When the death clip ends, the death check clears the animator controller, and the
 * enable handler puts the saved one back.
 */
using UnityEngine;

/// <summary>
/// Monster Statue Space의 애니메이션을 제어하는 클래스 입니다.
/// 이 스크립트는 해당 몬스터의 오브젝트 계층 최상단에 위치한 오브젝트에 부착해 사용하십시오.
/// </summary>
public class mAnimScriptStatueSpace : MonoBehaviour
{
    public MonsterController mobCtrlr;


    private Animator mobAnimtr;
    private MobAllRefObjectsCollect refInforms;
    private RuntimeAnimatorController runtimeAnimtr;
    [SerializeField] private GameObject muzzleObj;

    // mob Controller에 전달하는 delegate는 array 1에서 시작할 것
    private UnionFactorRead.UnionDelegateVoid funcEnableForAtckPrjc;


    /// <summary>
    /// Slot 0 holds the one-time initialization and slot 1 the per-update step; curIndex picks
    /// which one TransferFuncsCombined runs.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    UnionFactorRead.UnionDelegateBool[] funcsAnimState = new UnionFactorRead.UnionDelegateBool[3];

    // Index는 직접 함수를 호출하기 전에 index 값을 조정하여 대입하는 기능을 수행하기 때문에 초기값은 반드시 실행 순서에서 한 단계 앞선 상태여야 한다.
    private int curIndex;

    #region Animator Parameter / Clip
    private const string PARAMETER_INTTYPE_01 = "AtckNumber";
    private const string PARAMETER_BOOLTYPE_01 = "readyForDeath";

    public const string CLIP_ATTACK = "ClipAttackStatueSpace";
    public const string CLIP_DEATH = "ClipDeathStatueSpace";
    #endregion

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

        for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
        {
            if (mobCtrlr.mobActions[i] is HitPatternStatueSpaceTp1)
            {
                HitPatternStatueSpaceTp1 temp = mobCtrlr.mobActions[i] as HitPatternStatueSpaceTp1;
                temp.funcStopAtckAnim = StopAttackAnim;
                temp.funcIsLoopOverAtckAnim = IsLoopOverAttack;
                temp.animFunc = PlayAttackTp1Anim;
                // If several actions match, only the last one's FireBullet is kept; FuncEventFire
                // needs at least one match, or this delegate stays null.
                funcEnableForAtckPrjc = temp.FireBullet;
            }
        }

        refInforms.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refInforms.funcsRunAfterDeath += SettingStiff;

        // Moving curIndex from 0 to 1 makes every later dispatcher call run
        // TransferFuncsForUpdate, so initialization happens only once.
        curIndex++;
    }

    void TransferFuncsForUpdate()
    {
        // Once tracking is on, the distance test is skipped, and nothing in this class turns it
        // off again.
        if (refInforms.p_enableTrack)
        {
            return;
        }

        // Compares squared distance in the XY plane against 81, a radius of 9: a player offset of
        // (6, 6) gives 72 and starts tracking, while (6, 7) gives 85 and does not.
        if (((Vector2)(UnionFactorRead.player.transform.position - transform.position)).sqrMagnitude < 81.0f)
        {
            refInforms.p_enableTrack = true;
        }
    }

    void TransferFuncsCombined()
    {
        // 단일 이벤트 함수 이벤트에 등록해두고 실행하는 형태로 구현
        funcsTransferToCtrlr[curIndex]();
    }

    void TransferFuncsForEnable()
    {
        mobAnimtr.runtimeAnimatorController = runtimeAnimtr;
    }

    #region Animation Event Functions

    void StopAttackAnim()
    {
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 0);
    }
    void PlayAttackTp1Anim()
    {
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 1);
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

    #endregion

    #region Animation Function For Condition

    /// <summary>
    /// normalizedTime counts whole loops in its integer part, so any value past 0.99 in the named
    /// state, including later loops, reports the attack as finished.
    /// </summary>
    bool IsLoopOverAttack(string _clipName)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }

        return false;
    }
    bool IsLoopingOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // Clearing the controller stops the death clip from playing on;
                // TransferFuncsForEnable restores the saved controller when funcsRunEnable is
                // raised.
                StopDeathAnim();
                return true;
            }
        }

        return false;
    }

    // 스크립트를 숨겨놓기 위해 따로 빼놓습니다.
    void FuncEventFire()
    {
        funcEnableForAtckPrjc();
    }

    #endregion

    #region Getter Method

    Vector2 GetMuzzlePointForAttackTp1()
    {
        return (Vector2)transform.position + new Vector2(-0.483f, 1.125f);
    }

    #endregion

    void SettingStiff()
    {
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
    }
}
