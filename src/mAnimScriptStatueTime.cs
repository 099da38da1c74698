/*
 * Drives the Statue Time monster's animator through callbacks on the controller's shared reference
 * collector. A dispatcher subscribed in Awake runs initialization on its first call and the
 * proximity tracking check after that. Initialization also chains an attack sound onto each
 * HitPatternStatueTimeTp1's animFunc. Death plays through a boolean parameter, and the check that
 * sees the death clip end clears the animator controller until the enable handler restores it.
 */
using UnityEngine;

/// <summary>
/// Monster의 애니메이션을 제어하는 클래스 입니다.
/// 이 스크립트는 해당 몬스터의 오브젝트 계층 최상단에 위치한 오브젝트에 부착해 사용하십시오.
/// </summary>
public class mAnimScriptStatueTime : MonoBehaviour
{
    public MonsterController mobCtrlr;

    [SerializeField] private AudioSourceController scriptForEfcSound;

    private Animator mobAnimtr;
    private MobAllRefObjectsCollect refInforms;
    private RuntimeAnimatorController runtimeAnimtr;

    /// <summary>
    /// Index 0 is initialization and index 1 the per-update check; curIndex starts at 0 and is
    /// raised to 1 at the end of initialization.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    // Index는 직접 함수를 호출하기 전에 index 값을 조정하여 대입하는 기능을 수행하기 때문에 초기값은 반드시 실행 순서에서 한 단계 앞선 상태여야 한다.
    private int curIndex;

    #region Animator Parameter / Clip
    private const string PARAMETER_BOOLTYPE_01 = "readyForDeath";

    public const string CLIP_DEATH = "ClipDeathStatueTime";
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
            // Uses += rather than plain assignment, so the attack sound runs alongside whatever
            // animFunc already holds instead of replacing it.
            if (mobCtrlr.mobActions[i] is HitPatternStatueTimeTp1)
            {
                (mobCtrlr.mobActions[i] as HitPatternStatueTimeTp1).animFunc += PlaySoundForAtck;
            }
        }

        refInforms.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refInforms.funcsRunAfterDeath += SettingStiff;

        curIndex++;
    }

    void TransferFuncsForUpdate()
    {
        if (refInforms.p_enableTrack)
        {
            return;
        }

        // Turns tracking on when the squared XY distance is under 81 (9 units): an offset of (5,
        // 8) gives 89 and is ignored, while (5, 7) gives 74 and triggers it.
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

    void PlayDeathAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    void StopDeathAnim()
    {
        // Removing the controller halts the finished death clip; TransferFuncsForEnable reassigns
        // the controller captured during initialization.
        mobAnimtr.runtimeAnimatorController = null;
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
    }

    #endregion

    #region Animation Function For Condition

    bool IsLoopingOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                StopDeathAnim();
                return true;
            }
        }

        return false;
    }

    #endregion
    void PlaySoundForAtck()
    {
        // Starts the effect sound, then places its source at the player's position read through
        // UnionFactorRead.getPlayerPosition.
        scriptForEfcSound.PlayAudio(false);
        scriptForEfcSound.SetCurrentPoint(UnionFactorRead.getPlayerPosition);
    }

    void SettingStiff()
    {
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
    }
}
