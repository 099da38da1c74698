using UnityEngine;

/// <summary>
/// Monster의 애니메이션을 제어하는 클래스 입니다.
/// 이 스크립트는 해당 몬스터의 오브젝트 계층 최상단에 위치한 오브젝트에 부착해 사용하십시오.
/// 편의 상 애니메이션 스크립트를 먼저 작성하고 이후에 판별 로직을 수정하는 형태로 수정합니다.
/// </summary>
public class mAnimScriptNull : MonoBehaviour
{
    private MonsterController ExcuteScript;
    private Animator MobAnimator;
    private Rigidbody2D mobRigid;
    private Collider2D mobCollider;

    /// <summary>
    /// Fixed size of 7: more than 7 mobActions throws IndexOutOfRangeException in Start.
    /// </summary>
    private MobAttackCollect[] dustAttacks = new MobAttackCollect[7];

    private TrackTypeCollect refTrackType;

    delegate bool AnimStateFunc();

    CustomWaitUntil detector = new CustomWaitUntil();

    private int AnimNumber;
    private int curAnimNumber;

    private void TransferFuncsForInitialzation(){
        
    }

    // Start is called before the first frame update
    void Start()
    {
        ExcuteScript = transform.GetComponent<MonsterController>();
        MobAnimator = transform.GetComponent<Animator>();
        mobRigid = transform.GetComponent<Rigidbody2D>();
        mobCollider = transform.GetComponent<Collider2D>();

        for (int i = 0; i < ExcuteScript.mobActions.Length; i++)
        {
            dustAttacks[i] = ExcuteScript.mobActions[i];

            // Both attack types share the same trigger, so they play the same attack clip.
            if (dustAttacks[i] is HitPatternDustGreatTp1) dustAttacks[i].animFunc = DefalutAttackAnimRun;
            else if (dustAttacks[i] is HitPatternDustCell) dustAttacks[i].animFunc = DefalutAttackAnimRun;
        }
    }

    private void DefalutAttackAnimRun()
    {
        MobAnimator.SetTrigger("DefalutAttackTrigger");
    }
}
