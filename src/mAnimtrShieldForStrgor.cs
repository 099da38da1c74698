/*
 * Animates a shield that follows a Statue Strgor, and limits how long the shield lasts. Awake
 * registers the after-death, death-start and death-check handlers on the controller's collector.
 * While standardMob is set, FixedUpdate moves the parent's Rigidbody2D onto it. Update removes
 * this mob through MobLevelStatCollect once standardMob is inactive or three seconds have
 * accumulated. The after-death handler restores the animator controller and resets that timer.
 */
using UnityEngine;

/// <summary>
/// Statue Strgor 쉴드의 애니메이션을 제어하는 클래스 입니다.
/// 이 스크립트는 해당 몬스터의 오브젝트 계층 최상단에 위치한 오브젝트에 부착해 사용하십시오.
/// </summary>
public class mAnimtrShieldForStrgor : MonoBehaviour
{
    public MonsterController mobController;

    private Animator mobAnimator;
    private Rigidbody2D mobRigid;
    private RuntimeAnimatorController runtimeAnimator;

    [HideInInspector] public GameObject standardMob;

    #region Animator Parameter / Clip
    private const string PARAMETER_BOOLTYPE_01 = "readyForDeath";

    private const string CLIP_DEATH = "ClipDeathShieldForStrgor";
    #endregion

    private const float lifeDuration = 3;
    private float curTime;

    void Awake()
    {
        mobAnimator = transform.GetComponent<Animator>();
        mobRigid = transform.parent.GetComponent<Rigidbody2D>();
        runtimeAnimator = mobAnimator.runtimeAnimatorController;

        mobController.refCollector.funcsRunAfterDeath += ChangeAnimtrRuntime;
        mobController.refCollector.funcsRunWhenDeathStart += PlayDeathAnim;
        mobController.refCollector.funcsIsLoopOverDeathClip += IsLoopOverDeathClip;
    }

    private void FixedUpdate()
    {
        // MovePosition on the parent body makes the shield follow the mob as a physics move on
        // each physics step.
        if (standardMob != null) mobRigid.MovePosition(standardMob.transform.position);
    }

    void Update()
    {
        if (standardMob != null && !standardMob.activeSelf)
        {
            MobLevelStatCollect.RemoveMob(mobController.refCollector.getMobObject);
        }

        // curTime grows by frame time until it reaches 3; after that, every Update calls RemoveMob
        // again until this object stops updating.
        if (curTime < lifeDuration) curTime += Time.deltaTime;
        else MobLevelStatCollect.RemoveMob(mobController.refCollector.getMobObject);
    }

    #region Animation Event Functions

    void ChangeAnimtrRuntime()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
        // Resetting the timer here gives the shield a new three-second life each time
        // funcsRunAfterDeath is raised.
        curTime = 0;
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
                StopDeathAnim();
                return true;
            }
        }

        return false;
    }

    #endregion
}
