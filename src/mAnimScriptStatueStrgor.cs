using UnityEngine;

/// <summary>
/// Monster Statue Strgor의 애니메이션을 제어하는 클래스 입니다.
/// 이 스크립트는 해당 몬스터의 오브젝트 계층 최상단에 위치한 오브젝트에 부착해 사용하십시오.
/// </summary>
public class mAnimScriptStatueStrgor : MonoBehaviour
{
    public MonsterController mobCtrlr;

    private Animator mobAnimtr;
    private MobAllRefObjectsCollect refInforms;
    private RuntimeAnimatorController runtimeAnimtr;

    // mob Controller에 전달하는 delegate는 array 1에서 시작할 것
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    UnionFactorRead.UnionDelegateBool[] funcsAnimState = new UnionFactorRead.UnionDelegateBool[3];

    // Index는 직접 함수를 호출하기 전에 index 값을 조정하여 대입하는 기능을 수행하기 때문에 초기값은 반드시 실행 순서에서 한 단계 앞선 상태여야 한다.
    private int curIndex;

    public float speedRatio;

    #region Animator Parameter / Clip
    private const string PARAMETER_BOOLTYPE_02 = "readyForDeath";

    private const string CLIP_DEATH = "ClipDeathStatueStrgor";
    #endregion

    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        // The first update runs initialisation and every update after that runs
        // TransferFuncsForUpdate, which is empty here.
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    void TransferFuncsForInitialzation()
    {
        refInforms = mobCtrlr.refCollector;
        mobAnimtr = GetComponent<Animator>();
        runtimeAnimtr = mobAnimtr.runtimeAnimatorController;

        (refInforms.getMobMove as MotionStatueStrgor).funcGetSpeedRatio = GetSpeedAcceler;

        refInforms.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        // Must stay last so that initialisation never runs a second time.
        curIndex++;
    }

    void TransferFuncsForUpdate()
    {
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

    /// <summary>
    /// Hands the inspector value speedRatio to the motion script, which reads it through
    /// funcGetSpeedRatio.
    /// </summary>
    float GetSpeedAcceler()
    {
        return speedRatio;
    }

    void PlayDeathAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);
    }

    void StopDeathAnim()
    {
        // Dropping the controller freezes the finished death pose until TransferFuncsForEnable
        // restores it.
        mobAnimtr.runtimeAnimatorController = null;
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);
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
}
