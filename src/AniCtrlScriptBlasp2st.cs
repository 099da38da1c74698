/*
 * Drives the second-phase boss's Animator and connects it to the attack scripts in the monster
 * controller's action list. Awake hooks a dispatcher into the controller's per-update delegate.
 * The first tick runs initialization, which gives each attack script callbacks for playing,
 * stopping and polling attack clips. Every later tick runs the death check instead. The attack
 * callbacks, the shock rays and the time-stop pieces all share this Animator and the bullet panel
 * found in the scene, while the FuncEvent methods start the HP bar, the light, the shock waves and
 * the time-stop placement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

public class AniCtrlScriptBlasp2st : MonoBehaviour
{
    // Animator Parameter
    private readonly string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    private readonly string PARAMETER_BOOLTYPE_02 = "readyForAttack";

    private readonly string PARAMETER_INYTYPE_01 = "AnimNumber";
    private readonly string PARAMETER_INYTYPE_02 = "AttackNumber";

    //// Animation Clips 
    private Dictionary<int, string> dictionaryAttackClips = new Dictionary<int, string>();
    private readonly string Clip_Idle = "Pase_2_Idle";
    private readonly string Clip_Death = "Pase_2_Die";

    private readonly string Clip_Attack_1 = "ClipBlaspShock_1";
    private readonly string Clip_Attack_2 = "ClipBlaspShock_2";
    private readonly string Clip_Attack_3 = "ClipBlaspBurst";
    private readonly string Clip_Attack_4 = "ClipBlaspShake_1";
    private readonly string Clip_Attack_5 = "ClipBlaspShake_2";
    private readonly string Clip_Attack_6 = "ClipBlaspGather_1";
    private readonly string Clip_Attack_7 = "ClipBlaspGather_2";
    private readonly string Clip_Attack_8 = "ClipBlaspGather_3";
    private readonly string Clip_Attack_9 = "ClipBlaspChop_1";
    private readonly string Clip_Attack_10 = "ClipBlaspChop_2";

    public MonsterController mobController;

    [SerializeField] private GameObject objForHeathUI;
    [SerializeField] private GameObject objForLight;

    [Header("BGM")]
    [SerializeField] private AssetReference mainBGM;
    [SerializeField] private AssetReference environmentBGM;

    private Animator mainAnimtor;
    private MobAllRefObjectsCollect refInforms;
    private MobAttackCollect[] mainAttacks;

    /// <summary>
    /// Assigned only when a shock attack is among the actions; the shock wave methods call it once
    /// per crack.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid<Vector2, Vector2> funcShockAttack;
    private HitBoss2stBlaspShock attackShock = null;
    private HitBoss2stBlaspBurst attackBurst = null;
    private HitBoss2stBlaspShake attackShake = null;
    private HitBoss2stBlaspGather attackGather = null;
    private HitBoss2stBlaspChop attackChop = null;

    private GraphPathFindObjectController pathBoxScript;
    private BulletPannelBlasp attackPanelScript;
    /// <summary>
    /// Six pooled time-stop objects, created inactive at initialization and moved into place by
    /// GnrationTimeStop.
    /// </summary>
    private GameObject[] formsForTimeStop;
    private BossHealthUI scriptForHeathUI;

    /// <summary>
    /// Scratch list and work queue for GnrationTimeStop; the loop drains the queue and the list is
    /// cleared at the end, so neither carries data between calls.
    /// </summary>
    private List<int> tempIndexList;
    private Queue<Vector3> vec3Quarter;

    /// <summary>
    /// Index into funcsTransferToController: 0 until initialization finishes, then 1 for the rest
    /// of the object's life.
    /// </summary>
    private int curFuncsIndex;
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToController = new UnionFactorRead.UnionDelegateVoid[2];
    /// <summary>
    /// mobController must already be assigned when Awake runs, because the subscription below
    /// dereferences it. The dispatcher reads curFuncsIndex through a delegate on every tick, so the
    /// increment at the end of initialization switches the very next tick to
    /// TransferFuncsForUpdate.
    /// </summary>
    private void Awake()
    {
        // Renew Current Method
        funcsTransferToController[0] = new UnionFactorRead.UnionDelegateVoid(TransferFuncsForInitialzation);
        funcsTransferToController[1] = new UnionFactorRead.UnionDelegateVoid(TransferFuncsForUpdate);

        // Connect Method 
        mobController.refCollector.funcsRunUpdate += delegate
        {
            TransferFuncsCombined(delegate
            {
                return curFuncsIndex;
            });
        };
    }
    private void OnDestroy()
    {
        dictionaryAttackClips.Clear();
        dictionaryAttackClips = null;
    }

    /// <summary>
    /// Runs on the first update tick only and fills every reference the other methods depend on.
    /// </summary>
    private void TransferFuncsForInitialzation()
    {
        // Reference basic componet
        mainAnimtor = GetComponent<Animator>();
        refInforms = mobController.refCollector;

        mainAttacks = mobController.mobActions;
        scriptForHeathUI = objForHeathUI.GetComponent<BossHealthUI>();

        // Get Method Of Attack Script 
        for (int i = 0; i < mainAttacks.Length; i++)
        {
            if ((mainAttacks[i] is HitBoss2stBlaspShock))
            {
                attackShock = mainAttacks[i] as HitBoss2stBlaspShock;
                attackShock.funcAttackAnim = delegate (int _number) { PlayAttackAnim(_number); };
                attackShock.funcStopAttackAnim = delegate { StopAttackAnim(); };
                attackShock.funcIsLoopAnim = delegate (int _count) { return IsLoopOverAttack(_count); };

                funcShockAttack = attackShock.ShotRayForDmg;
            }
            else if ((mainAttacks[i] is HitBoss2stBlaspBurst))
            {
                attackBurst = mainAttacks[i] as HitBoss2stBlaspBurst;
                attackBurst.funcAttackAnim = delegate (int _number) { PlayAttackAnim(_number); };
                attackBurst.funcStopAttackAnim = delegate { StopAttackAnim(); };
                attackBurst.funcIsLoopAnim = delegate (int _count) { return IsLoopOverAttack(_count); };
            }
            else if ((mainAttacks[i] is HitBoss2stBlaspShake))
            {
                attackShake = mainAttacks[i] as HitBoss2stBlaspShake;
                attackShake.funcAttackAnim = delegate (int _number) { PlayAttackAnim(_number); };
                attackShake.funcStopAttackAnim = delegate { StopAttackAnim(); };
                attackShake.funcIsLoopAnim = delegate (int _count) { return IsLoopOverAttack(_count); };
            }
            else if ((mainAttacks[i] is HitBoss2stBlaspGather))
            {
                attackGather = mainAttacks[i] as HitBoss2stBlaspGather;
                attackGather.funcAttackAnim = delegate (int _number) { PlayAttackAnim(_number); };
                attackGather.funcStopAttackAnim = delegate { StopAttackAnim(); };
                attackGather.funcIsLoopAnim = delegate (int _count) { return IsLoopOverAttack(_count); };
            }
            else if ((mainAttacks[i] is HitBoss2stBlaspChop))
            {
                attackChop = mainAttacks[i] as HitBoss2stBlaspChop;
                attackChop.funcAttackAnim = delegate (int _number) { PlayAttackAnim(_number); };
                attackChop.funcStopAttackAnim = delegate { StopAttackAnim(); };
                attackChop.funcIsLoopAnim = delegate (int _count) { return IsLoopOverAttack(_count); };
            }
        }
        // Keys must match the numbers the attack scripts pass to PlayAttackAnim and
        // IsLoopOverAttack. Dictionary.Add throws on a duplicate key, so this block can run only
        // once per instance.
        dictionaryAttackClips.Add(1, Clip_Attack_1);
        dictionaryAttackClips.Add(2, Clip_Attack_2);
        dictionaryAttackClips.Add(3, Clip_Attack_3);
        dictionaryAttackClips.Add(4, Clip_Attack_4);
        dictionaryAttackClips.Add(5, Clip_Attack_5);
        dictionaryAttackClips.Add(6, Clip_Attack_6);
        dictionaryAttackClips.Add(7, Clip_Attack_7);
        dictionaryAttackClips.Add(8, Clip_Attack_8);
        dictionaryAttackClips.Add(9, Clip_Attack_9);
        dictionaryAttackClips.Add(10, Clip_Attack_10);

        // Needs a scene object named BulletPannelForBoss with a BulletPannelBlasp, and its pathBox
        // must carry a GraphPathFindObjectController; otherwise these lines throw.
        attackPanelScript = GameObject.Find("BulletPannelForBoss").GetComponent<BulletPannelBlasp>();
        pathBoxScript = attackPanelScript.pathBox.GetComponent<GraphPathFindObjectController>();

        tempIndexList = new List<int>();
        vec3Quarter = new Queue<Vector3>();

        // Add Some Method To Refenence Collect 
        formsForTimeStop = new GameObject[6];
        for (int i = 0; i < formsForTimeStop.Length; i++)
        {
            // Each copy is parented under the scene object AllMobprojectiles and stays inactive
            // until GnrationTimeStop places it.
            formsForTimeStop[i] = Instantiate(attackPanelScript.objectTimeStop, GameObject.Find("AllMobprojectiles").transform);
            formsForTimeStop[i].SetActive(false);
        }

        refInforms.funcsIsLoopOverDeathClip += delegate { return IsLoopOverDeathAnim(); };

        // On Time Func
        refInforms.CombineStateCheckFuncs = new UnionFactorRead.UnionDelegateBool[1];
        refInforms.CombineStateExecuteFuncs = new UnionFactorRead.UnionDelegateVoid[1];
        refInforms.CombineStateCheckFuncs[0] += delegate { return CheckBleedCycle(); };
        refInforms.CombineStateExecuteFuncs[0] += delegate { BleedingBoss(); };


        // Switches the dispatcher to TransferFuncsForUpdate; without this, initialization would
        // run again on every tick.
        curFuncsIndex++;
    }
    /// <summary>
    /// Starts death only when HP equals exactly 0.1 while the idle state is playing. Setting both
    /// the current HP and the minimum permitted HP to -1 makes the 0.1 test fail afterwards, so the
    /// death animation is triggered once.
    /// </summary>
    private void TransferFuncsForUpdate()
    {
        // Hp Zero 
        if (refInforms.getMobStat.curHp == 0.1f && isLoopingIdleAnim())
        {
            refInforms.getMobStat.minHpPermitted = -1f;
            refInforms.getMobStat.curHp = -1f;

            PlayDeathAnim();
        }
    }
    /// <summary>
    /// The index delegate is read on every call, so a change to curFuncsIndex takes effect on the
    /// next tick.
    /// </summary>
    private void TransferFuncsCombined(UnionFactorRead.UnionDelegateInt _curIndex)
    {
        funcsTransferToController[_curIndex()].Invoke();
    }


    private void UpdateBossHpForScreenUI()
    {
        // 5500 is also the HP that FuncEventEnableBossHpForScreenUI sets, so the bar starts full.
        scriptForHeathUI.HealthRefresh(refInforms.getMobStat.curHp, 5500f);
    }


    // Initialzation
    private bool isLoopingIdleAnim()
    {
        if (mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle) == true)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Polled through the collector's funcsIsLoopOverDeathClip. It returns true once the death
    /// state has played past 99% of its length, and at that point it also restores the battle and
    /// money UI and clears readyForDeath.
    /// </summary>
    private bool IsLoopOverDeathAnim()
    {
        if (mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            // 클립이 다 끝났는지 확인 방법.
            if (mainAnimtor.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(true, true);
                SingletonBehaviour<UIManager>.Instance.moneyUI.OnOffUI(true, false);

                mainAnimtor.SetBool(PARAMETER_BOOLTYPE_01, false);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Both parameters are set in the same call, so the Animator sees the attack number and
    /// readyForAttack together.
    /// </summary>
    private void PlayAttackAnim(int _number)
    {
        mainAnimtor.SetInteger(PARAMETER_INYTYPE_02, _number);
        mainAnimtor.SetBool(PARAMETER_BOOLTYPE_02, true);
    }
    /// <summary>
    /// Undoes PlayAttackAnim by resetting the attack number to 0 and lowering readyForAttack.
    /// </summary>
    private void StopAttackAnim()
    {
        mainAnimtor.SetInteger(PARAMETER_INYTYPE_02, 0);
        mainAnimtor.SetBool(PARAMETER_BOOLTYPE_02, false);
    }
    /// <summary>
    /// Hides the battle UI and the HP bar, fades in the second BGM, then raises readyForDeath,
    /// which IsLoopOverDeathAnim later clears.
    /// </summary>
    private void PlayDeathAnim()
    {
        SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(false, true);
        SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM(0.5f);

        scriptForHeathUI.OnOffUI(false);
        mainAnimtor.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    /// <summary>
    /// _attackAnimNumber must be a key from 1 to 10, because any other value makes the dictionary
    /// lookup throw. This check uses &gt;= 0.99, while the death check uses &gt; 0.99.
    /// </summary>
    private bool IsLoopOverAttack(int _attackAnimNumber)
    {
        if (mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(dictionaryAttackClips[_attackAnimNumber]))
        {
            // 클립이 다 끝났는지 확인 방법.
            if (mainAnimtor.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks blocks without a path for the time-stop pieces by splitting index ranges
    /// breadth-first. Each queued vector holds (lower bound, upper bound, picked index). The picked
    /// index is recorded, then the midpoint toward the upper bound and the midpoint toward the
    /// lower bound are queued if they differ from it.
    /// </summary>
    private void GnrationTimeStop()
    {
        // Returns early when the first pooled piece no longer exists.
        if (formsForTimeStop[0] == null)
        {
            return;
        }

        int max = pathBoxScript.allNonePathBlockList.Count;
        // The first pick is random in [2, Count), because integer Random.Range excludes its upper
        // end.
        int min = Random.Range(2, pathBoxScript.allNonePathBlockList.Count);

        vec3Quarter.Enqueue(new Vector3(1, max, min));
        while (vec3Quarter.Count > 0)
        {
            Vector3 vec3 = vec3Quarter.Dequeue();
            tempIndexList.Add((int)vec3.z);

            int bigger = (int)vec3.z;
            int smaller = (int)vec3.y;
            int all = (int)vec3.x;

            // The sums use integer division before being stored as floats. Example with 20 blocks
            // and a first pick of 10: (1,20,10) records 10 and queues (10,20,15) and (1,10,6).
            // Those record 15 and 6 and queue (15,20,17), (10,15,13), (6,10,8) and (1,6,4), so the
            // first six indices are 10, 15, 6, 17, 13 and 8.
            float midNum = (bigger + smaller) / 2;
            float midNum2 = (bigger + all + 1) / 2;

            // A range stops splitting once its midpoint equals the picked index, which ends the
            // loop as ranges shrink to neighbours. The lower split also stops at index 1.
            if (bigger != (int)midNum)
            {
                vec3Quarter.Enqueue(new Vector3(bigger, smaller, midNum));
            }
            if (bigger != (int)midNum2 && (int)midNum2 > 1)
            {
                vec3Quarter.Enqueue(new Vector3(all, bigger, midNum2));
            }
        }
        // Reads the first six recorded indices, one per pooled piece, then clears the list for the
        // next call.
        for (int i = 0; i < formsForTimeStop.Length; i++)
        {
            formsForTimeStop[i].transform.position = pathBoxScript.allNonePathBlockList[tempIndexList[i]].pathPoint;
            formsForTimeStop[i].SetActive(true);
        }
        tempIndexList.Clear();
    }
    private void BleedingBoss()
    {
        MobLevelStatCollect.MobHurtFunc(refInforms.getMobObject, 5f, 1f);
    }
    private float curBleedCycle;
    /// <summary>
    /// Accumulates frame time only while it is polled and resets to zero instead of keeping the
    /// remainder. It returns true after just over one second of accumulated time.
    /// </summary>
    private bool CheckBleedCycle()
    {
        curBleedCycle += Time.deltaTime;
        if (curBleedCycle > 1f)
        {
            curBleedCycle = 0f;

            return true;
        }
        return false;
    }
    /// <summary>
    /// Depends on a HitBoss2stBlaspShake among the actions, because attackShake is assigned nowhere
    /// else.
    /// </summary>
    private void FuncEventDropWrkgsWave()
    {
        attackShake.DropWreckages();
    }
    private void FuncEventGnrationTimeStop()
    {
        GnrationTimeStop();
    }
    /// <summary>
    /// Marks the player's HitSensor as hit, shows the battle UI, fades in this boss's BGM pair and
    /// shows the HP bar. It then resets HP to 5500 and subscribes a bar refresh to the start of
    /// each hurt.
    /// </summary>
    private void FuncEventEnableBossHpForScreenUI()
    {
        UnionFactorRead.player.GetComponent<HitSensor>().isHit = true;
        SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(true, true);
        SingletonBehaviour<AudioManager>.Instance.FadeOutSecondBGM(0.5f, mainBGM, environmentBGM);

        scriptForHeathUI.OnOffUI(true);

        refInforms.getMobStat.curHp = 5500f;
        UpdateBossHpForScreenUI();
        refInforms.funcsRunWhenHurtStart += delegate { UpdateBossHpForScreenUI(); };
    }

    // Attack Area
    private void FuncEventShockAttackTp1()
    {
        // Cracks 0 to 7 each get one ray from the crack parent's position to that crack.
        for (int i = 0; i < 8; i++)
        {
            Vector2 originPoint = (Vector2)attackPanelScript.crackObjParent.transform.position;
            Vector2 transPoint = (Vector2)attackPanelScript.objsCrack[i].transform.position;
            funcShockAttack(originPoint, transPoint);
        }
    }
    private void FuncEventShockAttackTp2()
    {
        // The second wave uses cracks 8 to 15 with the same origin, so objsCrack needs at least 16
        // entries.
        for (int i = 8; i < 16; i++)
        {
            Vector2 originPoint = (Vector2)attackPanelScript.crackObjParent.transform.position;
            Vector2 transPoint = (Vector2)attackPanelScript.objsCrack[i].transform.position;
            funcShockAttack(originPoint, transPoint);
        }
    }
    private void FuncEventTurnOnLight()
    {
        objForLight.SetActive(true);
    }
}
