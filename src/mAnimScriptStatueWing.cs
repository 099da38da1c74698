/*
 * Drives the Statue Wing monster's animator and its spotting sound through callbacks on the
 * controller's shared reference collector. A dispatcher subscribed in Awake runs initialization
 * once. Initialization gives each HitPatternStatueWing its attack start, stop, progress and
 * muzzle-position callbacks, and later calls run the proximity check that turns tracking on.
 * Starting an attack, or passing the player's collider to SpotPlayer, switches the spot-sound
 * object on, and the death start switches it off. When the death clip finishes, the animator
 * controller is cleared until the enable handler restores it.
 */
using UnityEngine;

/// <summary>
/// Monster Statue Wing의 애니메이션을 제어하는 클래스 입니다.
/// 이 스크립트는 해당 몬스터의 오브젝트 계층 최상단에 위치한 오브젝트에 부착해 사용하십시오.
/// </summary>
public class mAnimScriptStatueWing : MonoBehaviour
{
    public MonsterController mobCtrlr;

    private Animator mobAnimtr;
    private MobAllRefObjectsCollect refInforms;
    private RuntimeAnimatorController runtimeAnimtr;
    [SerializeField] private GameObject muzzleObj;

    // mob Controller에 전달하는 delegate는 array 1에서 시작할 것
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    [Header("Audio")]
    [SerializeField] private GameObject objForSpotSound;

    // Index는 직접 함수를 호출하기 전에 index 값을 조정하여 대입하는 기능을 수행하기 때문에 초기값은 반드시 실행 순서에서 한 단계 앞선 상태여야 한다.
    private int curIndex;

    #region Animator Parameter / Clip
    private const string PARAMETER_INTTYPE_01 = "AtckNumber";
    private const string PARAMETER_BOOLTYPE_01 = "readyForDeath";

    public const string CLIP_ATTACK = "ClipAttackStatueWing";
    public const string CLIP_DEATH = "ClipDeathStatueWing";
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
            if (mobCtrlr.mobActions[i] is HitPatternStatueWing)
            {
                // Every matching action receives the same callbacks; the clip name checked by the
                // progress callbacks comes from the action that calls them.
                HitPatternStatueWing temp = mobCtrlr.mobActions[i] as HitPatternStatueWing;
                temp.funcStopAtckAnim = StopAttackAnim;
                temp.funcIsLoopOverAtckAnim = IsLoopOverAttack;
                temp.funcIsLoopStartAtckAnim = IsLoopStartAttack;
                temp.animFunc = PlayAttackTp1Anim;
                temp.funcGetVecStart = GetMuzzlePoint;
            }
        }

        refInforms.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        curIndex++;
    }

    void TransferFuncsForUpdate()
    {
        if (refInforms.p_enableTrack)
        {
            return;
        }

        // Tracking starts once the squared XY distance drops below 81 (9 units): (3, 9) gives 90
        // and is ignored, while (3, 8) gives 73 and triggers it.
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

        // The sound object is only switched on when it is off; after that it stays on until
        // PlayDeathAnim or another caller turns it off.
        if (!objForSpotSound.activeSelf)
        {
            objForSpotSound.SetActive(true);
        }
    }
    void PlayDeathAnim()
    {
        objForSpotSound.SetActive(false);
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    void StopDeathAnim()
    {
        mobAnimtr.runtimeAnimatorController = null;
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
    }

    #endregion

    #region Animation Function For Condition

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
    /// <summary>
    /// Unlike IsLoopOverAttack, this ignores progress and returns true on any frame in which layer
    /// 0 is in the named state.
    /// </summary>
    bool IsLoopStartAttack(string _clipName)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
        { 
            return true;
        }

        return false;
    }
    bool IsLoopingOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // Clearing the controller ends the death animation; TransferFuncsForEnable puts
                // the saved controller back when funcsRunEnable is raised.
                StopDeathAnim();
                return true;
            }
        }

        return false;
    }

    #endregion

    #region Getter Method

    Vector2 GetMuzzlePoint()
    {
        // Adds the muzzle's local offset to this object's world position without applying rotation
        // or scale; the Vector3 sum is narrowed to Vector2, dropping z.
        return transform.position + muzzleObj.transform.localPosition;
    }

    #endregion

    void SpotPlayer(Collider2D _colForPlayer)
    {
        // Reacts only to the player's own collider, and only while the sound object is inactive.
        if (_colForPlayer == UnionFactorRead.playerCol && !objForSpotSound.activeSelf)
        {
            objForSpotSound.SetActive(true);
        }
    }
}
