/*
 * Drives the boss's Animator and connects it to the boss controller's per-frame callback and its
 * attack action objects. Awake adds one dispatcher to refCollector.funcsRunUpdate. Its first call
 * runs the one-time setup, which hands play, stop and state-query delegates to the chop, spray and
 * laser actions, copies skill values into damage boxes, hooks the death callbacks and then moves
 * curIndex so every later call runs the per-frame routine. Attacks are driven by the readyForAtck
 * bool and the AttackNumber integer, death by readyForDeath, and the health bar starts only when
 * FuncEventRunOnIntroOver runs.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using System.Collections.Generic;
using Velsanix.Yellow.Others;


/// <summary>
/// 플롯 - 네네임드 잿빛 퀸 말미잘 - 패틴 애니메이션 관런. **** MOB_BOSSSKILLCHTR[08] || AnimCtrlrAnemone.cs.
/// 1) 사용처에 대한 정보 : MOB_BOSSSKILLCHTR[08]에 들어갑니다.
/// </summary>
public class AnimCtrlrAnemone : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Awake, which reads refCollector through it at once.
    /// </summary>
    public MonsterController mobCtrlr;

    [SerializeField] GameObject objForHeathUI;
    BossHealthUI scriptForHeathUI;

    Animator mobAnimtr;
    MobAllRefObjectsCollect refInforms;



    [SerializeField] GameObject objTp1ForSprayAtck;
    [SerializeField] GameObject objTp2ForSprayAtck;
    [SerializeField] GameObject objTp1ForChopAtck;
    [SerializeField] GameObject objTp2ForChopAtck;
    [SerializeField] GameObject objTp1ForFog;
    [SerializeField] GameObject objTp2ForFog;

    [SerializeField] GameObject objForBodies;



    [Header("BGM")]
    [SerializeField] AssetReference mainBGM;
    [SerializeField] AssetReference environmentBGM;

    UnionFactorRead.UnionDelegateVoid funcRecallTp1;
    UnionFactorRead.UnionDelegateVoid funcRecallTp2;
    UnionFactorRead.UnionDelegateVoid funcRecallTp3;
    /// <summary>
    /// curIndex selects which entry TransferFuncsCombined runs: 0 for setup, 1 for every frame
    /// after that. Only the setup routine increments it, so it stops at 1 and stays inside the
    /// array.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2]; int curIndex;

    /// <summary>
    /// Keys 3, 4 and 5 all map to the spray clip. Add throws on a duplicate key, so the filling
    /// step must run only once, which curIndex ensures.
    /// </summary>
    public Dictionary<int, string> allAttackClipsDictionary = new Dictionary<int, string>();

    float curTimeToPlaceDmgBox;

    #region 애니메이터에서 사용하는 파라미터
    const string PARAMETER_INTTYPE_01 = "AttackNumber";
    const string PARAMETER_INTTYPE_02 = "TypeNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    const string PARAMETER_BOOLTYPE_02 = "readyForAtck";

    #endregion

    #region 애니메이터에서 사용하는 클립
    public const string CLIP_Attack_TP1 = "ClipAnemoneChopTp1";
    public const string CLIP_Attack_TP2 = "ClipAnemoneChopTp2";
    public const string CLIP_Attack_TP3 = "ClipAnemoneSpray";
    public const string CLIP_Attack_TP4 = "ClipAnemoneLaserTp1";
    public const string CLIP_Attack_TP5 = "ClipAnemoneLaserTp2";
    public const string CLIP_DEATH = "ClipAnemoneDeath";
    public const string CLIP_IDLE = "ClipAnemoneIdle";
    public const string CLIP_Intro = "ClipAnemoneIntro";

    #endregion

    #region 타 스크립트에서 doSomething
    // 제어하는 스크립트의 보스 행동 그래프에서 (필요하다면) 초기화할 때/매 프레임 필요한 함수들을 참조해옵니다.
    void Awake()
    {
        // 컴포넌트 할당부터 하고
        mobAnimtr = GetComponent<Animator>(); 
        refInforms = mobCtrlr.refCollector;

        // 이쪽 구역을 시작하기 전에 실행할 함수의 컨트롤
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        // From here the controller's update list calls TransferFuncsCombined, so setup runs on its
        // first tick rather than in Awake.
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    void OnDestroy()
    {
        allAttackClipsDictionary.Clear();
        // Clearing and nulling drops the held clip names and delegates when the object is
        // destroyed.
        allAttackClipsDictionary = null;

        for (int i = 0; i < funcsTransferToCtrlr.Length; i++) { funcsTransferToCtrlr[i] = null; }
        funcsTransferToCtrlr = null;
    }

    /// <summary> 운영 중이 되면서 한 번만 실행하는, 시작 함수들을 조작하는 함수 </summary>
    void TransferFuncsForInitialzation()
    {
        if (objForHeathUI != null)
        {
            scriptForHeathUI = objForHeathUI.GetComponent<BossHealthUI>();
        }

        // 0. 컨트롤러가 실행됨에 따라 컨트롤러가 행하는 중 실행해야 할 함수를 읊기 시작합니다.
        allAttackClipsDictionary.Add(1, CLIP_Attack_TP1);
        allAttackClipsDictionary.Add(2, CLIP_Attack_TP2);
        allAttackClipsDictionary.Add(3, CLIP_Attack_TP3);
        allAttackClipsDictionary.Add(4, CLIP_Attack_TP3);
        allAttackClipsDictionary.Add(5, CLIP_Attack_TP3);

        // Each action is matched by its concrete type, and actions of any other type are left
        // untouched.
        for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
        {
            if (mobCtrlr.mobActions[i] is HitBossAnemoneChop)
            {
                HitBossAnemoneChop refScript = mobCtrlr.mobActions[i] as HitBossAnemoneChop;
                refScript.funcIsLoopingAnim = IsLoopingClip;
                refScript.funcIsLoopOverAnim = IsLoopOverClip;
                refScript.funcPlayAttackAnim = PlayClip;
                refScript.funcStopAttackAnim = StopAtckClip;

                // 스킬 세팅에서 가져온 정보를 집어넣습니다.
                objTp1ForChopAtck.transform.GetComponent<IdamageBox>().damage = refScript.GetDamage();
                objTp2ForChopAtck.transform.GetComponent<IdamageBox>().damage = refScript.GetDamage();
                objTp1ForChopAtck.transform.GetComponent<IdamageBox>().knockBack = refScript.GetKnockBackPower();
                objTp2ForChopAtck.transform.GetComponent<IdamageBox>().knockBack = refScript.GetKnockBackPower();

                // The fog boxes reuse damage for the tick damage and knockBack for the tick delay.
                objTp1ForFog.transform.GetComponent<IdamageBox>().damage  = refScript.GetTickDamage();
                objTp2ForFog.transform.GetComponent<IdamageBox>().damage = refScript.GetTickDamage();
                objTp1ForFog.transform.GetComponent<IdamageBox>().knockBack = refScript.GetTickDelay();
                objTp2ForFog.transform.GetComponent<IdamageBox>().knockBack = refScript.GetTickDelay();

            }
            else if (mobCtrlr.mobActions[i] is HitBossAnemoneSpray)
            {
                HitBossAnemoneSpray refScript = mobCtrlr.mobActions[i] as HitBossAnemoneSpray;

                refScript.funcIsLoopingAnim = IsLoopingClip;
                refScript.funcIsLoopOverAnim = IsLoopOverClip;
                refScript.funcPlayAttackAnim = PlayClip;
                refScript.funcStopAttackAnim = StopAtckClip;

                // 스킬 세팅에서 가져온 정보를 집어넣습니다.
                objTp1ForSprayAtck.transform.GetComponent<IdamageBox>().damage = refScript.GetDamage();
                objTp2ForSprayAtck.transform.GetComponent<IdamageBox>().damage = refScript.GetDamage();
                // The spray boxes likewise store the tick delay in knockBack rather than a
                // knockback power.
                objTp1ForSprayAtck.transform.GetComponent<IdamageBox>().knockBack = refScript.GetTickDelay();
                objTp2ForSprayAtck.transform.GetComponent<IdamageBox>().knockBack = refScript.GetTickDelay();

            }
            else if (mobCtrlr.mobActions[i] is HitBossAnemoneLaser)
            {
                HitBossAnemoneLaser refScript = mobCtrlr.mobActions[i] as HitBossAnemoneLaser;
                refScript.funcIsLoopingAnim = IsLoopingClip;
                refScript.funcIsLoopOverAnim = IsLoopOverClip;
                refScript.funcPlayAttackAnim = PlayClip;
                refScript.funcStopAttackAnim = StopAtckClip;
            }
        }

        // Uses += so these join any handlers that are already subscribed.
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathClip;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        objForBodies.SetActive(true);
        // Moves curIndex from 0 to 1, so the next dispatch calls TransferFuncsForUpdate.
        curIndex++; // 로딩하고 꺼진 이후로 리소스를 건들지 않습니다.
    }

    /// <summary> 매 프레임 특정 구역에 도착하면 실행해야 하는 함수를 조작하는 함수 </summary>
    void TransferFuncsForUpdate()
    {
        // The timer is set back to 0 once it passes 2 seconds, unless the intro state is current,
        // so during the intro it keeps growing.
        curTimeToPlaceDmgBox += Time.deltaTime;
        #region 사망 직전 보호
        // 인트로 도중엔 지울 수 없습니다.
        if (!IsLoopingClip(CLIP_Intro) && curTimeToPlaceDmgBox > 2f)
        { 
            curTimeToPlaceDmgBox = 0f;
        }
        #endregion
        #region 사망 직전이면
        // An exact float equality, so it fires only when curHp holds exactly 0.1f while the idle
        // state is current. Setting both values to -1 makes the test fail on later frames, so the
        // death animation starts once.
        if (refInforms.getMobStat.curHp == 0.1f && IsLoopingClip(CLIP_IDLE))
        {
            refInforms.getMobStat.minHpPermitted = -1f;
            refInforms.getMobStat.curHp = -1f;
            PlayDeathAnim();
        }
        #endregion
    }

    /// <summary> 로딩과 운영 이후를 함수로 전이하는 함수 </summary>
    void TransferFuncsCombined()
    {
        // Calls the stage that curIndex selects.
        funcsTransferToCtrlr[curIndex].Invoke();
    }


    /// <summary> 화면 UI의 보스 Hp를 갱신하는 함수 </summary>
    void UpdateBossHpForScreenUI()
    {
        // 8500 is the maximum, the same value FuncEventRunOnIntroOver writes into curHp.
        scriptForHeathUI.HealthRefresh(refInforms.getMobStat.curHp,8500f);
    }
    void PlayDeathAnim()
    {
        // Death fades in the second BGM, hides the health bar and raises readyForDeath on the
        // Animator.
        SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM(0.5f);
        scriptForHeathUI.OnOffUI(false);
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    void StopDeathAnim()
    {
        SingletonBehaviour<AudioManager>.Instance.FadeBGM(0.5f, false);
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
        // Disabling the Animator holds the boss on its last pose. This runs when
        // IsLoopOverDeathClip sees that the death clip has finished.
        mobAnimtr.enabled = false;
    }

    /// <summary>
    /// 노말 패턴이 일어나야 할 때 발동하는 애니메이터 트리거
    /// </summary>
    void PlayClip(int _ClipNumber)
    {
        // Both parameters are set together. For example, PlayClip(3) sets readyForAtck true and
        // AttackNumber to 3.
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, _ClipNumber);
    }

    /// <summary>
    /// 패턴 이후 읊어지는 패턴 트리거
    /// </summary>
    void StopAtckClip()
    {
        // Resets both parameters, so AttackNumber 0 means no attack is selected.
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 0);
    }

    bool IsLoopingClip(string _name)
    {
        // Checks only layer 0, comparing the current state's name with the given clip constant.
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            return true;
        }
        return false;
    }
    bool IsLoopOverClip(string _name)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            // normalizedTime passes 1 each time a looping state repeats, so this returns true from
            // about the end of the first pass onward. For example, 0.995 or 1.4 both count as
            // over.
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }
        return false;
    }

    bool IsLoopOverDeathClip()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // Has a side effect: the check itself stops the death animation when it first
                // succeeds.
                StopDeathAnim();
                return true;
            }
        }
        return false;
    }

    public void StartIntro()
    {
        // Fades out the current BGM, then switches to the boss tracks before the Animator and the
        // boss object are enabled.
        SingletonBehaviour<AudioManager>.Instance.FadeBGM(0.1f, true);
        SingletonBehaviour<AudioManager>.Instance.FadeOutSecondBGM(0.5f, mainBGM, environmentBGM);

        // 보스 인트로의 실행을 알립니다.
        mobAnimtr.enabled = true;
        mobCtrlr.gameObject.SetActive(true);
    }
    #endregion
    /// <summary>
    /// These are called from animation events and invoke their delegates only when assigned.
    /// </summary>
    private void FuncEventRecallTp1() { funcRecallTp1?.Invoke(); } private void FuncEventRecallTp2() { funcRecallTp2?.Invoke(); } private void FuncEventRecallTp3() { funcRecallTp3?.Invoke(); }
    void FuncEventInpectHp()
    {
        #region 체력이 최소액에 도달하면 발동하는 독립 함수
        // When curHp has been held at minHpPermitted, both are dropped to -1, which releases the
        // floor.
        if (refInforms.getMobStat.minHpPermitted == refInforms.getMobStat.curHp)
        {
            refInforms.getMobStat.minHpPermitted = -1f;
            refInforms.getMobStat.curHp = -1f;
        }
        #endregion
    }
    void FuncEventRunOnIntroOver()
    {
        // The health bar, the 8500 HP value and the hurt-time refresh are all set only when a UI
        // object is assigned.
        if (objForHeathUI != null)
        {
            scriptForHeathUI.OnOffUI(true);
            refInforms.getMobStat.curHp = 8500f;
            UpdateBossHpForScreenUI();
            // From now on, each hurt callback redraws the bar from curHp.
            refInforms.funcsRunWhenHurtStart += UpdateBossHpForScreenUI;
        }
    }
}
