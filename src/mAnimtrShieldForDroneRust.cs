/*
 * Animates the Drone Rust shield by registering three handlers directly on the controller's
 * collector in Awake. The enable handler reassigns the controller saved at Awake, and the death
 * start sets readyForDeath. The death check clears readyForDeath and returns true once the death
 * clip passes 0.99 normalized time.
 */
using UnityEngine;

/// <summary>
/// Drone Rust 쉴드의 애니메이션을 제어하는 클래스 입니다.
/// 이 스크립트는 해당 몬스터의 오브젝트 계층 최상단에 위치한 오브젝트에 부착해 사용하십시오.
/// </summary>
public class mAnimtrShieldForDroneRust : MonoBehaviour
{
    public MonsterController mobController;

    private Animator mobAnimator;
    private RuntimeAnimatorController runtimeAnimator;

    #region Animator Parameter / Clip
    private const string PARAMETER_BOOLTYPE_01 = "readyForDeath";

    private const string CLIP_DEATH = "ClipDeathShields";
    #endregion

    void Awake()
    {
        mobAnimator = transform.GetComponent<Animator>();
        runtimeAnimator = mobAnimator.runtimeAnimatorController;

        mobController.refCollector.funcsRunEnable += ChangeAnimtrRuntime;
        mobController.refCollector.funcsRunWhenDeathStart += PlayDeathAnim;
        mobController.refCollector.funcsIsLoopOverDeathClip += IsLoopOverDeathClip;
    }

    #region Animation Event Functions

    void ChangeAnimtrRuntime()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }
    void PlayDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    void StopDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
    }

    #endregion

    #region Getter Method

    bool IsLoopOverDeathClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // Clearing readyForDeath leaves the flag false for the next enable; unlike the
                // statue scripts, the animator controller is kept in place here.
                StopDeathAnim();
                return true;
            }
        }

        return false;
    }

    #endregion
}
