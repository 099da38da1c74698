using UnityEngine;

using UnityEngine.SceneManagement;

using System.Collections;

using System.Collections.Generic;


/// <summary>
/// 각 몬스터 객체들의 컨트롤러 스크립트인 MonsterController가 참조할 수 있게 설정하는 곳.
/// 만약 초기화나 사망 처리에 대한 물건을 정의할 때라면 
/// 이곳에 있는 딕셔너리에 저장된 항목을 모두 뒤져서 있는지 확인하면 되는 작업을 거쳐야 합니다.
/// </summary>
public class MonsterManager : MonoBehaviour
{
    // 몬스터 컨트롤러 조종과 관련된 멤버 변수 - 시작 SST --------------------------------------------------------------------
    // 각 몬스터의 공격과 관련된 객체가 저장되어 있는 딕셔너리입니다.
    private static Dictionary<GameObject, List<MobAttackCollect>> dicMobAttack = new Dictionary<GameObject, List<MobAttackCollect>>();
    // 몬스터의 객체들을 관리하는 딕셔너리입니다. - Key는 몬스터의 식별key(int값), Value는 몬스터 객체입니다.
    private static Dictionary<int, GameObject> dicMobObjects = new Dictionary<int, GameObject>();
    private static Dictionary<int, MonsterController> dicMobController = new Dictionary<int, MonsterController>();
    // 각 몬스터객체의 KnockBack 코루틴을 관리하는 딕셔너리입니다.
    private static Dictionary<GameObject, IEnumerator> dicKnockBackRoutine = new Dictionary<GameObject, IEnumerator>();
    // 넉백 처리를 위한 StateRoutine 목록입니다.
    private static List<StateRoutine> listForKnockBack = new List<StateRoutine>();
    private static List<int> allEnableKey = new List<int>();
    private static int numberOfMob = 0; // 구분용 int 객체입니다.
    public static void AssignGameObject(GameObject _gameObject)
    {
        // The object must carry a MonsterController; otherwise the next line throws
        // NullReferenceException.
        MonsterController MobController = _gameObject.transform.GetComponent<MonsterController>();

        // 0 means "no number yet". Numbers start at 1 and are kept across re-registration, so a
        // pooled monster keeps the same dictionary key each time it is reused.
        if (MobController.mobAssignNumber == 0)
        {
            numberOfMob++;
            MobController.mobAssignNumber = numberOfMob;
        }

        // Nothing checks whether the key is already present, so registering an object twice
        // without removing it first puts its key in the list twice, and it is then processed twice
        // per tick.
        allEnableKey.Add(MobController.mobAssignNumber);

        // The ContainsKey guards keep the first entry for each monster, so a re-registered monster
        // still refers to the attack list and controller it had when first added.
        if (!dicMobAttack.ContainsKey(_gameObject))
        {
            dicMobAttack[_gameObject] = new List<MobAttackCollect>();
            for (int i = 0; i < MobController.mobActions.Length; i++)
            {
                dicMobAttack[_gameObject].Add(MobController.mobActions[i]);
            }
        }
        if (!dicMobObjects.ContainsKey(MobController.mobAssignNumber))
        {
            dicMobObjects[MobController.mobAssignNumber] = _gameObject;
        }
        if (!dicMobController.ContainsKey(MobController.mobAssignNumber))
        {
            dicMobController[MobController.mobAssignNumber] = _gameObject.GetComponent<MonsterController>();
        }
    }
    /// <summary>
    /// 몬스터가 사냥터에서 정상적인 절차로 사라졌거나, MonsterController가
    /// 사망 처리하는 대신 몬스터 에셋의 리프레시 턴에 도달해서
    /// 화면에서 강제로 사라질 때 활성 목록에서 몬스터의 키를 삭제하는 로직입니다. 
    /// </summary>
    public static void DisganishGameObject(GameObject _gameObject)
    {
        MonsterController MobController = _gameObject.transform.GetComponent<MonsterController>();

        // The key is removed only when isOverValueInitialzaion is true. List.Remove deletes only
        // the first matching key.
        if (MobController.isOverValueInitialzaion)
        {
            allEnableKey.Remove(MobController.mobAssignNumber);
        }
    }


    /// <summary>
    /// Coroutin에 대한 구체화가 완료된 오브젝트를 하나 받아서
    /// 대기 중이 아니라면 다음 단계로 진행시키는 작업을 수행합니다.
    /// </summary>
    /// <param name="_rountine"></param>
    public static void RunSingleCoroutine(System.Collections.IEnumerator _rountine)
    {
        var returnedValue = _rountine.Current;
        // The coroutine is advanced only when the value it last yielded is not a
        // CustomYieldInstruction that is still waiting; every other yielded value (null, or
        // WaitForSeconds, which is not a CustomYieldInstruction) lets MoveNext run at once.
        if (returnedValue is CustomYieldInstruction && (returnedValue as CustomYieldInstruction).keepWaiting)
        {
            return;
        }
        else
        {
            _rountine.MoveNext();
        }
    }

    // 몬스터 컨트롤러 조종 - System Sub Tick --------------------------------------------------------------------
    public static void AddListForKnockback(StateRoutine _state)
    {
        listForKnockBack.Add(_state);
    }
    public static void RemoveListForKnockback(StateRoutine _state) 
    {
        listForKnockBack.Remove(_state);
    }

    private void Start()
    {
    }

    // 몬스터 컨트롤러 조종 - System Tick --------------------------------------------------------------------
    private void Update()
    {
        // Knockback routines are searched before the death check in the same frame.
        for (int i = 0; i < listForKnockBack.Count; i++) listForKnockBack[i].SearchAll();
        // Death handling runs before cooldowns, state, sight and the main routine, so a monster
        // removed here is already gone from allEnableKey when those loops run.
        UpdateCombineForIsDeath();
        UpdateCombineForAllCoolTime();
        UpdateCombineForState();
        UpdateCombineForSight();
        UpdateCombineForMobsRoutine();
    }

    private void FixedUpdate()
    {
        // Physics movement is skipped for monsters in the death silence (routineScilenceActive)
        // and for monsters that are not yet initialised.
        for (int i = 0; i < allEnableKey.Count; i++)
        {
            if (dicMobController[allEnableKey[i]].mobMove.funcFixedUpdate != null &&
                dicMobController[allEnableKey[i]].isOverValueInitialzaion
                && !dicMobController[allEnableKey[i]].routineScilenceActive) 
            {
                dicMobController[allEnableKey[i]].mobMove.funcFixedUpdate();
            }
        }
    }

    // 몬스터 컨트롤러 조종 - Update() Sub Tick --------------------------------------------------------------------
    private void UpdateCombineForMobsRoutine()
    {
        for (int i = 0; i < allEnableKey.Count; i++)
        {
            if (dicMobController[allEnableKey[i]].isOverValueInitialzaion) dicMobController[allEnableKey[i]].UpdateConbine();
        }
    }
    private void UpdateCombineForIsDeath()
    {
        // Death runs in two passes. reSourceClearCode 1 means "alive": the death-start work runs
        // once and the code becomes 0. Code 0 then waits until the death clip has looped before
        // the object goes back to the pool, and the code is set to 2.
        for (int i = 0; i < allEnableKey.Count; i++)
        {
            int reSourceClearCode = dicMobController[allEnableKey[i]].reSourceClearCode;

            if (dicMobController[allEnableKey[i]].refCollector.isMobHpZero && reSourceClearCode == 1)
            {
                dicMobController[allEnableKey[i]].refCollector.funcsRunWhenDeathStart();

                // The stiff layer is set together with the silence flag, so a dying monster stops
                // moving in FixedUpdate while its death clip plays.
                dicMobObjects[allEnableKey[i]].layer = UnionFactorRead.getLayerNumberInforms.stiff;
                dicMobController[allEnableKey[i]].routineScilenceActive = true;
                dicMobController[allEnableKey[i]].reSourceClearCode = 0;
            }
        }

        for (int i = 0; i < allEnableKey.Count; i++)
        {
            int reSourceClearCode = dicMobController[allEnableKey[i]].reSourceClearCode;

            if (dicMobController[allEnableKey[i]].refCollector.isMobHpZero
                && dicMobController[allEnableKey[i]].refCollector.funcsIsLoopOverDeathClip()
                && reSourceClearCode == 0)
            {
                MonsterController runningController = dicMobController[allEnableKey[i]];
                runningController.InitlzCoroutine(runningController.isBreedLive);
                runningController.isPlayerInSight = false;
                runningController.refCollector.p_moveState = MobMoveStateGroup.General;
                runningController.refCollector.funcsRunAfterDeath();

                runningController.reSourceClearCode = 2;
                runningController.FuncReturnResourceToObjectPooling(runningController.refCollector.getMobObject);
                // DisganishGameObject removes the current key from allEnableKey while this loop is
                // still running, so the element that moves into index i is skipped until the next
                // frame.
                DisganishGameObject(runningController.refCollector.getMobObject);
                // 저장 후 몬스터의 메인 루틴 완료와 기본 몬스터 비활성화를 실시해서 완전히 몬스터를 종료합니다.
                runningController.refCollector.p_mainRoutineCode = 0;
                runningController.refCollector.getMobObject.SetActive(false);
            }
        }
    }
    private void UpdateCombineForAllCoolTime()
    {
        for (int i = 0; i < allEnableKey.Count; i++)
        {
            MonsterController targetController = dicMobController[allEnableKey[i]];
            for (int j = 0; j < targetController.mobActions.Length; j++)
            {
                MobAttackCollect.CoolTimeUpdate(targetController.mobActions[j] as IMobAttackCollect);
            }
        }
    }
    private void UpdateCombineForState()
    {
        // Once every 101 frames this tick does nothing and only resets the counter: frames 0 to 99
        // run the state scan and frame 100 skips it.
        if(curStateFrameCount >= 100) 
        {
            curStateFrameCount = 0; // 카운트를 끊으시오
            return; // 리턴 잡고 빠져나가라.
        }

        // 기존의 몬스터 업데이트할 갯수만큼 실행.
        for (int i = 0; i < allEnableKey.Count; i++)
        {
            // 타겟이 되는 차례의 몬스터 컨틀롤러를 변수로 받아온다.
            MonsterController targetController = dicMobController[allEnableKey[i]];
            // 각 몬스터에 할당된 리드 블로그 종류(behavType)을 읽는다.
            StateBlock readingblock = targetController.readRoofStateBlock;
            // 각 몬스터에 할당된 리드 원하는 블로그의 배열 리스트
            bool[] readingList = targetController.readRefCurState;
            // 상태 연결 리스트를 탐색한다.
            MobStateLinkedlist.ExplorationStateLinkedList(ref readingblock, ref readingList);
            // 마지막 읽은 리딩 블로그 끝내자 결국.
            dicMobController[allEnableKey[i]].setCurstate = readingList;
        }

        curStateFrameCount++; // 프레임 카운트 끝냈다.
    }
    private void UpdateCombineForSight()
    {
        // Same rhythm as the state tick: every 101st frame the sight checks are skipped.
        if (curSightFrameCount >= 100)
        {
            curSightFrameCount = 0;
            return;
        }
        for (int i = 0; i < allEnableKey.Count; i++)
        {
            MobAllRefObjectsCollect targetMob = dicMobController[allEnableKey[i]].refCollector;
            MonsterSight targetSight = targetMob.getMobSight;
            if (targetSight != null && dicMobController[allEnableKey[i]].isOverValueInitialzaion)
            {
                // Sight runs only for monsters that have a MonsterSight and are within 20 units of
                // the player, which avoids ray or sight work for distant monsters.
                if(Vector2.Distance(dicMobObjects[allEnableKey[i]].transform.position, targetMob.getPlayerObject.transform.position) < 20f)
                {
                    targetSight.MonsterSightRun();
                }
            }
        }
        curSightFrameCount++;
    }





    // 멤버 변수 - SST --------------------------------------------------------------------
    private int curStateFrameCount = 0;
    private int curSightFrameCount = 0;
    // 관련 게임 오브젝트 -------------------------------------------------------------------
    // AllMobProjectiles는 공격 객체를 포함하는 객체입니다.
    private GameObject projectilesGroup;
    // AllMobExternalEffects는 몬스터에 대한 외부 효과에 대한 객체를 포함하는 객체입니다.
    private GameObject effectGroup;
    // AllTemporaryMobs 몬스터와 관련된 소환 스킬과 연계해서 소환된 객체를 포함하는 객체입니다.
    private GameObject recallMobForSkill;
    // AllMobDebuffEffects 몬스터가 유저에게 가해할 수 있는 외부효과를 구현한 디버프 이펙트를 포함하는 객체입니다.
    private GameObject MobEffects;




    // SST ---------------------------------------
    private void Awake()
    {
        GameManager gameManage = SingletonBehaviour<GameManager>.Instance;
        // The effect parent object is created on SceneLoadAfter, and MonsterEffectManager looks it
        // up by name when it instantiates effects.
        gameManage.SceneLoadAfter += CreateObjsForMob;
        gameManage.SceneLoadBefore += RemoveObjsForMob;
        // Both SceneLoadBefore handlers run before the scene changes, so no stale GameObject keys
        // survive into the next scene.
        gameManage.SceneLoadBefore += ClearResource;
    }

    private void OnDestroy()
    {
        if (SingletonBehaviour<GameManager>.Instance == null)
            return;

        GameManager gameManage = SingletonBehaviour<GameManager>.Instance;
        gameManage.SceneLoadAfter -= CreateObjsForMob;
        gameManage.SceneLoadBefore -= RemoveObjsForMob;
        gameManage.SceneLoadBefore -= ClearResource;
    }
    private void CreateObjsForMob() 
    {
        // 객체를 생성한다음 이름을 부여하는 것.
        projectilesGroup = new GameObject("AllMobprojectiles");
        effectGroup = new GameObject("AllMobExternalEffects");
        recallMobForSkill = new GameObject("AllTemporaryMobs");
        MobEffects = new GameObject("AllMobDebuffEffects");
    }
    private void RemoveObjsForMob() 
    {
        // 몬스터 파트에 대한 처리.
        Destroy(projectilesGroup);
        Destroy(effectGroup);
        Destroy(recallMobForSkill);
        Destroy(MobEffects);
    }

    private void ClearResource() 
    {
        listForKnockBack.Clear();
        dicMobAttack.Clear();
        dicMobObjects.Clear();
        dicMobController.Clear();
        dicKnockBackRoutine.Clear();
        allEnableKey.Clear();
        // Resetting the counter means numbering starts again at 1 in the next scene; a monster
        // that survives the reset keeps its old non-zero number, and that number can clash with a
        // newly assigned one.
        MonsterManager.numberOfMob = 0;
    }
}
