/*
 * Runs a monster by stepping its coroutines by hand instead of through Unity's scheduler. On
 * enable, it builds the monster's attacks, movement, track behaviour and stats from its identity
 * settings. It then lays the routines out in one list: the main routine at 0, the track routine at
 * 1, and one attack routine per action from 2 on. Each UpdateConbine call refreshes shared update
 * callbacks, advances only the list entry chosen by routineNumber, and then advances the movement
 * routine. The main routine hands control to an attack or the track routine by changing
 * routineNumber and waits until it is 0 again.
 */
using System;
using UnityEngine;        
using System.Collections;    
using System.Collections.Generic; 
////==============================================////
////                       몬스터 기본 종류              //// 

////               1. Mover Type 설정              ////
////               2. Parsing 타입 설정             ////
////               3. Movement 타입 설정            ////
////               4. Track 타입 설정               ////
////               4. AttackType 설정               ////
////==============================================////
// - (1)Mover (a) Rigidbody - 이동 형식에 따라 물리적 / 계산을 통한 현실 이동 부여
// - (2)Parsing (a) Animator - Animation 설정
// - (3)Movement (a) Wander (b) Patrol(c) Escape() (d) Fixed(사전 설정) (e) None(설정 없음)
// - (4)Track (a) Raw(순간적 독립 객체) - 직접 객체값 변경을 통한 현실화 (b) Affect - 몬스터 매니져 (c)Coroutine - Attack 함수

//==============================================//
//                                              //
//                                              //
// - 몬스터 Controller                                  //
// 작동 원리: 각 기능 종류 별 대기 시간 매소드 설정 후                          //
// 거리, 대기시간, 체력 등에 따라 행동 매소드 Mover와 상호 작용                //
//                                              //
//==============================================//
public class MonsterController : MonoBehaviour
{
    /// <summary>
    /// Attack i is also node i of the binary tree and entry i + 2 of mobRoutineList.
    /// </summary>
    [HideInInspector]
    public MobAttackCollect[] mobActions; //읽기 전용
    [HideInInspector]
    public TrackTypeCollect trackType;
    [HideInInspector]
    public MobLevelStatCollect mobLevelStat;
    [HideInInspector]
    public MobMoveCollect mobMove;
    [HideInInspector]
    public GameObject player;
    public Collider2D defaultCollider;
    public MonsterIdentity mobIdentity;
    public SituationStateSelected[] selectedStates; 
    [HideInInspector]
    public int dirView;
    public string code;
    public float speed;
    [HideInInspector]
    public bool isEnable;
    public bool isPlayerInSight;
    [HideInInspector]
    public int mobAssignNumber;

    /// <summary>
    /// Returns the first state block of the current state condition.
    /// </summary>
    public StateBlock readRoofStateBlock
    {
        get
        {
            return monsterScriptEditInform.mobStateCondition.mobStateBlock[0]; 
        }
    }
    public MobStateConditonCollect getMobLevelState
    {
        get
        {
            return monsterScriptEditInform.mobStateCondition; 
        }
    }

    public bool[] readRefCurState
    {
        get
        {
            return monsterScriptEditInform.mobCurState; 
        }
    }

    /// <summary>
    /// Write-only: replaces the whole state array, whose index 1 the main routine reads as the
    /// attack switch.
    /// </summary>
    public bool[] setCurstate
    {
        set
        {
            monsterScriptEditInform.mobCurState = value; 
        }
    }    

    
    /// <summary>
    /// Parsed from the code string during initialization and passed to state initialization.
    /// </summary>
    int[] stateCode;
    IEnumerator[] mobAttackRoutine;
    IEnumerator mobCurMovement; 
    IEnumerator trackRoutine; 
    /// <summary>
    /// Index of the single routine in mobRoutineList that is advanced each update: 0 main, 1 track,
    /// 2 and up attacks.
    /// </summary>
    internal int routineNumber;
    /// <summary>
    /// Reads routineNumber at call time, so the scheduler always sees the latest value.
    /// </summary>
    UnionFactorRead.UnionDelegateInt funcGetCurRoutineNumber;
    

   
    //내부객체
    [HideInInspector]
    public MobAllRefObjectsCollect refCollector = new MobAllRefObjectsCollect();
    EditNonInspector monsterScriptEditInform = new EditNonInspector();

    public UnionFactorRead.UnionDelegateVoid<GameObject> FuncReturnResourceToObjectPooling = (gameObject) => { };
    BinaryTree<MobAttackCollect> mobBinaryTree;
    /// <summary>
    /// Start delay of the main routine; only the isBreedLive == 1 branch sets it, to 0.1 s.
    /// </summary>
    CustomWaitForSeconds waitDelayStartForUpdate = new CustomWaitForSeconds(); 
    /// <summary>
    /// Its condition is routineNumber == 0; the main routine yields it to pause while another
    /// routine has control.
    /// </summary>
    CustomWaitUntil waitUntilCodeZero = new CustomWaitUntil();
    public List<IEnumerator> mobRoutineList = new List<IEnumerator>();
    
    /// <summary>
    /// Becomes true after the first initialization, so later enables only reset stats.
    /// </summary>
    [HideInInspector]
    public bool isOverValueInitialzaion = false; 
    [HideInInspector]
    public int reSourceClearCode = 1; 
    /// <summary>
    /// While true, neither RunMainRoutine nor RunMotionRoutine advances anything.
    /// </summary>
    [HideInInspector]
    public bool routineScilenceActive = true;
    //StopAllCoroutines()가 안되는 경우 조건 스위치 필요



    public int isBreedLive
    {
        // Returns 1 when selectForBreed is non-zero and 2 otherwise; StartIntialzation uses this
        // to choose its branch.
        get
        {
            if (mobIdentity.selectForBreed != 0)
            {
                return 1; 
            }
            return 2; 
        }
    }
    private void OnEnable()
    {
        StartCoroutine(StartIntialzation(isBreedLive)); 
    }

    private void OnDestroy()
    {
        ClearResource();
    }

    /// <summary>
    /// On the first run, it parses the state code, builds all actions, connects references and
    /// fills mobRoutineList, then calls funcsRunInitialz one frame later. Every run then sets the
    /// layer, records a located point, registers with MonsterManager and calls funcsRunEnable.
    /// </summary>
    IEnumerator StartIntialzation(int _quarterValue)
    { 
        
        if(isOverValueInitialzaion == false)
        {
            if (_quarterValue == 1)
            {
                UnionFactorsEdit.convertStringToInt32Array(ref code, ref stateCode);
                MakingReferToEachMobFunc(); 
                monsterScriptEditInform.StateInitialzation(stateCode, refCollector, selectedStates);
                CustomWaitForSeconds.AssighDelayTime(waitDelayStartForUpdate, 0.1f);

                mobRoutineList.Add(coroutineForMainRoutine());
                mobRoutineList.Add(trackRoutine);
                int routineEachCount = mobRoutineList.Count; 
                for (int index = 0; index < mobActions.Length; index++)
                {                
                    // Example: with three actions, the count here is 2, so the actions get routine
                    // numbers 2, 3 and 4, matching their list positions.
                    mobActions[index].rountineNumber = routineEachCount + index;
                    mobRoutineList.Add(mobActions[index].attackRoutine);
                }

                funcGetCurRoutineNumber = () =>
                {
                    return routineNumber;
                };

                // Only this branch turns scheduling on. The other branch leaves
                // routineScilenceActive true until InitlzCoroutine(1) runs.
                routineScilenceActive = false;
            }
            else if (_quarterValue == 2)
            {
                UnionFactorsEdit.convertStringToInt32Array(ref code, ref stateCode);
                MakingReferToEachMobFunc(); 
                monsterScriptEditInform.StateInitialzation(stateCode, refCollector, selectedStates);
                
                mobRoutineList.Add(coroutineForMainRoutine());
                mobRoutineList.Add(trackRoutine);
                int routineEachCount = mobRoutineList.Count; 
                for (int index = 0; index < mobActions.Length; index++)
                {                
                    mobActions[index].rountineNumber = routineEachCount + index;
                    mobRoutineList.Add(mobActions[index].attackRoutine);
                }

                funcGetCurRoutineNumber = () =>
                {
                    return routineNumber;
                };
                routineScilenceActive = true;
            }

            MobLevelStatCollect.MobLevelStatInitialzation(mobLevelStat);

            yield return null; 
            refCollector.funcsRunInitialz(); 
        }
        else
        {
            MobLevelStatCollect.MobLevelStatInitialzation(mobLevelStat);
        }
        
        gameObject.layer = refCollector.p_defalutLayer;
        reSourceClearCode = 1; 
        // The located point is one unit left of the current position.
        refCollector.v_locatedPoint = (Vector2)transform.position + Vector2.left;
        MonsterManager.AssignGameObject(gameObject);
        isOverValueInitialzaion = true;
        refCollector.funcsRunEnable();
    }

    /// <summary>
    /// The Connect* lambdas read mobMove, mobLevelStat and trackType at call time. That is why they
    /// can be connected before the EnumToDictionary calls below fill those fields.
    /// </summary>
    void MakingReferToEachMobFunc()
    {
        dirView = -1; 
        player = UnionFactorRead.player; 
        refCollector.ConnectInspertorComponent(transform.GetComponent<Rigidbody2D>(), transform.GetComponent<Collider2D>(), transform.GetComponent<MonsterController>(), gameObject); 
        refCollector.ConnectMovement(()=>{
            return mobMove;
        });
        refCollector.ConnectState(()=>{
            return monsterScriptEditInform.mobStateCondition;
        }); 
        refCollector.ConnectStat(()=>{
            return mobLevelStat;
        }); 
        refCollector.ConnectTrack(()=>{
            return trackType; 
        }); 


        // The tree is sized by the attack pattern count, and the insert loop reads mobActions at
        // the same indexes.
        mobBinaryTree = new BinaryTree<MobAttackCollect>(mobIdentity.selectForAttackPattern.Length);


        //enum으로 몬스터 종류 선정 
        EnumToDictionary.SelectedMobAttackInitialzation(ref mobIdentity.selectForAttackPattern, ref mobActions, refCollector); 
        EnumToDictionary.SelectedMotionInitialzation(mobIdentity.monsterMoveNumberCode, ref mobMove, refCollector); 
        EnumToDictionary.SelectedTrackTypeInitialzation(ref mobIdentity.selectForTrackAbility, ref trackType, refCollector);
        EnumToDictionary.SelectedMonsterStatInitialzation(ref mobLevelStat, refCollector, mobIdentity.monsterStatNumberCode); 

        for (int index = 0; index < mobIdentity.selectForAttackPattern.Length; index++)
        {
            BinaryTree<MobAttackCollect>.InsertActionInNode(mobBinaryTree.node[index], mobActions[index]);    
        }
        BinaryTree<MobAttackCollect>.ConnectNodeToNodeArray(mobBinaryTree.node);
        
        mobCurMovement = EnumToDictionary.SelectedMobMovementType(ref mobIdentity.selectForSemiMove, mobMove as IMobMoveCollect);
        mobAttackRoutine = new IEnumerator[mobActions.Length];
        for (int index = 0; index < mobActions.Length; index++)
        {
            mobAttackRoutine[index] = MobAttackCollect.GetMobAttackRoutine(mobActions[index] as IMobAttackCollect);
        }

        trackRoutine = TrackTypeCollect.TrackRunFunction(trackType as ITrackTypeCollect);
        refCollector.setMobDefalutLayer = mobLevelStat.footType;
    }



    
    /// <summary>
    /// Advances the current routine when its Current value is not a CustomYieldInstruction, or is
    /// one whose keepWaiting is false; a routine still waiting is skipped this update.
    /// </summary>
    private void RunMainRoutine()
    {
        if (!routineScilenceActive)
        {
            var routineCurrent = mobRoutineList[funcGetCurRoutineNumber()].Current; 
            if(routineCurrent is CustomYieldInstruction && !(routineCurrent as CustomYieldInstruction).keepWaiting) //UnityEngine.WaitUtil이 아닌 인터페이스 맞춤 생성
            {
                mobRoutineList[funcGetCurRoutineNumber()].MoveNext();
            }else if(!(routineCurrent is CustomYieldInstruction))
            {
                mobRoutineList[funcGetCurRoutineNumber()].MoveNext();
            }
        }
    }

    /// <summary>
    /// Same stepping rule for the movement routine, which runs alongside whatever routineNumber
    /// selects.
    /// </summary>
    private void RunMotionRoutine()
    {
        if (!routineScilenceActive)
        {
            var motionCurrent = mobCurMovement.Current;
            if( motionCurrent is CustomYieldInstruction && !(motionCurrent as CustomYieldInstruction).keepWaiting)
            {
                mobCurMovement.MoveNext();
            }else if(!(motionCurrent is CustomYieldInstruction))
            {
                mobCurMovement.MoveNext();
            }
        } 
    }
    

    /// <summary>
    /// Calls funcsRunOnDestroy before Clear, so handlers still registered get to run before the
    /// collector is emptied.
    /// </summary>
    void ClearResource()
    {
        for (int index = 0; index < mobAttackRoutine.Length; index++)
        {
            mobAttackRoutine[index] = null; 
        }
        mobAttackRoutine = null; 
        mobCurMovement = null; 
        trackRoutine = null; 
        
        for (int index = 0; index < mobRoutineList.Count; index++)
        {
            mobRoutineList[index] = null; 
        }
        mobRoutineList.Clear(); 

        FuncReturnResourceToObjectPooling = null; 
        refCollector.funcsRunOnDestroy(); 
        refCollector.Clear();


        if (mobActions != null) 
        {
            for (int index = 0; index < mobActions.Length; index++)
            {
                if(mobActions[index] != null) //어택 개체 선정될 때만
                {
                    mobActions[index] = null;
                }
            }

            BinaryTree<MobAttackCollect>.ClearAllNode(mobBinaryTree);
        }        
    }

    /// <summary>
    /// With 1, it clears every attack, movement and track resource and rebuilds the routine list in
    /// the same layout, so the actions' stored routine numbers still match. It then restarts the
    /// main routine and movement. Every call resets v_curViewX to 0.
    /// </summary>
    public void InitlzCoroutine(int _quarterValue) //우선순위 판독용(Base-Level Gaze || Sight Gaze || None Gaze)
    {
        if(_quarterValue == 1)//base-level
        {
            for (int index = 0; index < mobActions.Length; index++)
            {
                MobAttackCollect.AttackResourceClear(mobActions[index]);
            }
        
            
            mobMove.mobMoveClearFunc(); 
            TrackTypeCollect.TrackResourceClear(trackType as ITrackTypeCollect);
            
            mobRoutineList.Clear();
            mobRoutineList.Add(coroutineForMainRoutine());
            mobRoutineList.Add(TrackTypeCollect.TrackRunFunction(trackType as ITrackTypeCollect));
            for (int index = 0; index < mobActions.Length; index++)
            {  
                mobRoutineList.Add(MobAttackCollect.GetMobAttackRoutine(mobActions[index] as IMobAttackCollect)); 
            }

            int routineEachCount = mobRoutineList.Count; 
            routineNumber = 0;//mainRoutine불러오기 
            // This first step sets the wait condition and then yields the start delay.
            mobRoutineList[funcGetCurRoutineNumber()].MoveNext();

            routineScilenceActive = false;

            refCollector.p_speedFigures = 1f; 
            mobCurMovement = EnumToDictionary.SelectedMobMovementType(ref mobIdentity.selectForSemiMove, mobMove as IMobMoveCollect); 
        }

        refCollector.v_curViewX = 0f; 
    }

    /// <summary>
    /// Update order: shared callbacks first, then one step of the selected routine, then movement
    /// if it exists.
    /// </summary>
    public void UpdateConbine()
    {
        refCollector.funcsRunUpdate();//Refence Value Update
        RunMainRoutine();//running coroutine
        if (mobCurMovement != null)
        {
            RunMotionRoutine();
        }
    }
    /// <summary>
    /// The main loop faces the target, starts an attack node when state index 1 is set, and hands
    /// control to the track routine when its delay reports ready.
    /// </summary>
    private IEnumerator coroutineForMainRoutine()
    {
        CustomWaitUntil.AssighCondition(waitUntilCodeZero, () => routineNumber == 0);
        yield return waitDelayStartForUpdate;
        refCollector.v_curViewX = -1f; 

    
        while (true)
        {
            // Mathf.Sign returns 1 for zero or positive input. Example: target x 3 and own x 5
            // give -1.
            refCollector.v_curViewX = Mathf.Sign(refCollector.getCurTargetPosition.x - refCollector.getCurPosition.x); 
            if (monsterScriptEditInform.mobCurState[1]) 
            {
                Node<MobAttackCollect> curAttackNode =
                BinaryTree<MobAttackCollect>.GetNodeBaseOnConditonInArray(mobBinaryTree.node[0]);

                if (curAttackNode != null)
                {
                    // The scheduler now advances this attack's routine instead of this one.
                    // Control returns only when something sets routineNumber back to 0, after
                    // which isSuccess is called.
                    routineNumber = curAttackNode.action.rountineNumber; 
                    yield return waitUntilCodeZero; 
                    ((IMobAttackCollect)curAttackNode.action).isSuccess();
                }
            }

            if (TrackTypeCollect.DelayTimeupdate(trackType as ITrackTypeCollect))
            {
                // Hands control to the track routine at index 1 in the same way.
                routineNumber = 1; 
                yield return waitUntilCodeZero; 
            }
            // Lets one update pass before the next check.
            yield return null; 
        }
    }
}
