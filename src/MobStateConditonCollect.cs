/*
 * Holds a mob's state checks, a stepwise knockback sequence and its path-following chase routine,
 * all reading and writing one shared MobAllRefObjectsCollect. MobStateConditonCollect offers
 * boolean condition checks. When the mob can be knocked back, it also queues a three-step
 * StateRoutine with MonsterManager once RunKnockBack passes its layer and state checks and fires
 * the before-knockback hooks. StateRoutine resumes from its saved index on each SearchAll call, so
 * a step that returns 0 is retried on the next call. The TrackTypeCollect subclasses supply chase
 * coroutines through ITrackTypeCollect. PathSearchOnFoot walks node by node along a path built by
 * the path-find controller, hands control back by setting p_mainRoutineCode to 0, and waits until
 * it becomes 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobStateConditonCollect
{
    /// <summary>
    /// The three knockback steps, run in order; MonsterManager is handed this routine when a
    /// knockback starts and drops it in FuncKnockBackStep3.
    /// </summary>
    StateRoutine knockBackState = new StateRoutine();

    public StateBlock[] mobStateBlock;
    MobAllRefObjectsCollect refInforms;

    /// <summary>
    /// One-shot flag so MobOFFWhenFirstCycleFrame removes the mob from MobLevelStatCollect only on
    /// its first call.
    /// </summary>
    bool isOffReady = true;

    public bool permitKnockBack;
    Vector2 limitPoint;
    Vector2 startKnockBackPoint;
    /// <summary>
    /// Multiplier on the step count in FuncKnockBackStep2: 1 normally, 0 when pushPerFrame is zero
    /// or negative, which makes the push loop run no steps.
    /// </summary>
    int valueForBlock;
    /// <summary>
    /// 1 when ground lies between the mob and the farthest knockback point, 0 otherwise; set by
    /// IsThereGroundInKnockPath.
    /// </summary>
    int valueForQuater;

    /// <summary>
    /// Push steps already applied; FuncKnockBackStep2 resumes its loop from here on each call.
    /// </summary>
    int curKnockBackCount;
    float pushPerFrame;

    public MobStateConditonCollect(MobAllRefObjectsCollect _ref)
    {
        refInforms = _ref;

        // Only knockback-capable mobs hook the knockback queueing and the death reset, and only
        // they get the three steps; the destroy hook is added for every mob.
        if (refInforms.isInfluencedByKnockBack)
        {
            refInforms.funcsRunBeforeKnockBack += AddKnockBackState;
            refInforms.funcsRunAfterDeath += InitizAfterDeath;

            knockBackState.AddFunction(FuncKnockBackStep1);
            knockBackState.AddFunction(FuncKnockBackStep2);
            knockBackState.AddFunction(FuncKnockBackStep3);
        }
        refInforms.funcsRunOnDestroy += RunDuringDestroy;

    }

    public bool NullState() { return true; }

    //พื้น
    public bool IsInAir()
    {
        // Stores the ground probe's result in v_curStand and its ray count in v_rayCountStand, so
        // code reading those fields sees values from the last time this check ran.
        if (UnionFactorsEdit.IsSideOfObjectOnTheGround(refInforms.getMobObject, refInforms.getMonsterCollider, UnionFactorRead.getLayerMaskInforms.forDefalutGround, out refInforms.v_rayCountStand) == true)
        {
            refInforms.v_curStand = true;
            return false;
        }
        refInforms.v_curStand = false;
        return true;
    }

    //같은 몬스터
    public bool IsAheadSameMob()
    {
        if (refInforms.p_enableTrack == false) return false;

        // The ray starts 1.1 collider widths ahead in the facing direction and points back toward
        // the mob, one collider width long. Example: width 1, facing +1, mob at x 0: the ray
        // starts at x 1.1 and runs back to x 0.1, covering the gap just in front.
        Vector2 rayStartPosition = new Vector2(refInforms.getCurPosition.x + refInforms.getColliderWirth * refInforms.p_dirView * 1.1f, refInforms.getCurPosition.y);
        Vector2 rayDirection = refInforms.getCurPosition - rayStartPosition;

        RaycastHit2D _hit = Physics2D.Raycast(
            rayStartPosition + refInforms.getMonsterCollider.offset,
            rayDirection.normalized,
            refInforms.getColliderWirth,
            (1 << refInforms.p_defalutLayer));

        // A miss leaves transform null, and the null-conditional turns that into a false result.
        MonsterController _script = _hit.transform?.GetComponent<MonsterController>();
        if (_script == null || _script.isOverValueInitialzaion == false) return false;

        // True only for another initialised object of the same breed that sees the player; the
        // object comparison excludes this mob itself.
        if (_script.refCollector.p_breedNumber == refInforms.p_breedNumber &&
             _script.isPlayerInSight == true &&
           _hit.transform.gameObject != refInforms.getMobObject) return true;

        return false;
    }
    public bool IsDetectOnDistance()
    {
        if (refInforms.p_enableTrack)
            return true;

        // Within 4 units of the player the track flag is latched true and returned; nothing in
        // this method clears it again.
        if (Vector2.Distance(UnionFactorRead.player.transform.position, refInforms.getCurPosition) < 4)
            return (refInforms.p_enableTrack = true);

        return false;
    }
    public bool MobOFFWhenFirstCycleFrame()
    {
        if (isOffReady == true)
        {
            isOffReady = false;
            // Returns false on every call, so this check never selects its state; it only performs
            // the one removal.
            MobLevelStatCollect.RemoveMob(refInforms.getMobObject);
        }
        return false;

    }

    public bool IsCustomState()
    {
        // Check and execute arrays are paired by index: the first check that passes runs its
        // matching execute delegate and later checks are skipped, so the execute array needs at
        // least as many entries as the check array.
        if (refInforms.CombineStateCheckFuncs == null) return false;

        for (int i = 0; i < refInforms.CombineStateCheckFuncs.Length; i++)
            if (refInforms.CombineStateCheckFuncs[i].Invoke() == true)
            {
                refInforms.CombineStateExecuteFuncs[i].Invoke();
                return true;
            }
        return false;
    }
    public bool IsReactToPlayerInArea()
    {
        //패스파인더 있으면
        if (refInforms.connectedPathFindScript?.isPlayerInBox == true && refInforms.p_enableTrack == false)
            refInforms.p_enableTrack = true;
        // Always false: this check only latches p_enableTrack when the path-find box reports the
        // player inside.
        return false;
    }
    /// <summary>
    /// Per axis, the ratio is the share of the start-to-limit distance still left at the next
    /// position. Example: start (0,0), limit (10,10): next (5,5) gives (0.5,0.5) and the step is
    /// allowed; next (9,9) gives (0.1,0.1) and the push stops short of the ground.
    /// </summary>
    bool InspectorColisionFromGround(Vector2 _limitPoint, Vector2 _standardPoint, Vector2 _nextFramePoint)
    {
        //지형과 넉백 당하는 몬스터의 좌표를 계산
        Vector2 distanceRatio = (_nextFramePoint - _limitPoint) / (_standardPoint - _limitPoint);
        //X 또는 Y 좌표의 비율이 0.2보다 작다
        if (distanceRatio.x < 0.2f || distanceRatio.y < 0.2f) return false;// 그리고 지금 계산하고 있는 이번프레임 좌표가 너무 가깝다
        return true;
    }

    int IsThereGroundInKnockPath(Vector2 _maxPoint, out Vector2 _limitPoint)
    {
        //시작지점부터 최대까지 도달하는 과정 중 장애물이 몇구간 있는지 체크
        Vector2 _Dir = (_maxPoint - refInforms.getCurPosition).normalized;
        // Casts over the whole knockback distance against the ground layer only; the hit point
        // becomes limitPoint, which FuncKnockBackStep2 only uses when this returns 1.
        RaycastHit2D _hit = Physics2D.Raycast(refInforms.getCurPosition, _Dir, Vector2.Distance(refInforms.getCurPosition, _maxPoint), (1 << UnionFactorRead.getLayerNumberInforms.forGround));
        _limitPoint = _hit.point;
        //접촉형 지형
        if (_hit.transform != null) return 1;
        return 0;

    }
    #region 넉백, 밀리는 상태로 진입하는 함수(넉백)
    public static int RunKnockBack(GameObject gameObject, Vector2 _gethitPoint, float _power)
    {
        MonsterController _script_MC = gameObject.transform.GetComponent<MonsterController>();

        //현재 상태 펀치중 아니고 기절 상태 아니고 우대 레이어에서 플레이어 자신을 빼면 스틱상태에선 멈춰있으니 출발 하지 않는다
        //그냥 일반 경직 상태일때만
        int curNeedCountKnockToRun = (1 << UnionFactorRead.getLayerNumberInforms.landable) |
            (1 << UnionFactorRead.getLayerNumberInforms.stiff) |
            (1 << UnionFactorRead.getLayerNumberInforms.landDisable);
        // Both masks share the landable, stiff and landDisable bits, so they are equal only when
        // the target's own layer is one of those three; any other layer adds an extra bit.
        int curRaywhatISHit = (1 << UnionFactorRead.getLayerNumberInforms.landable) |
             (1 << UnionFactorRead.getLayerNumberInforms.stiff) |
             (1 << UnionFactorRead.getLayerNumberInforms.landDisable) |
            (1 << gameObject.layer);

        float memoryHP = _script_MC.refCollector.getCurHP;
        // Only an eligible layer, no punch rise-up and knockback susceptibility run the
        // before-knockback hooks, which queue the routine; the hit point, direction and bonus
        // below are written in every case.
        if (curNeedCountKnockToRun == curRaywhatISHit && //현재 맞는 대상이 적절하고
            _script_MC.refCollector.p_enablePunch == false &&//펀치 riseUp상태가 아니고
            _script_MC.refCollector.getMobStat.isInfluencedByKnockBack == true)
        {
            _script_MC.refCollector.funcsRunBeforeKnockBack.Invoke();
        }

        _script_MC.refCollector.v_HittedPoint = _gethitPoint;
        // Push direction points from the hit point toward the mob, away from the hit.
        _script_MC.refCollector.v_curDirPunch = ((Vector2)gameObject.transform.position - _gethitPoint).normalized;
        // Bonus is a tenth of the power: power 5 gives 0.5, which FuncKnockBackStep1 adds to the
        // base push of 1 per step. These fields are written after the hooks, so step 1 sees this
        // hit's values only if it runs after this method returns.
        _script_MC.refCollector.getMobStat.curKnockBackBonus = (_power * 0.1f);
        return 1;
    }
    /// <summary>
    /// Takes a direction instead of a hit point; the hit point is rebuilt one unit behind the mob
    /// along that direction, so the stored push direction is the given one normalised.
    /// </summary>
    public static int RunKnockBack(Transform gameTransform, Vector2 _dir, float _power)
    {
        MonsterController _script_MC = gameTransform.transform.GetComponent<MonsterController>();

        //현재 상태 펀치중 아니고 기절 상태 아니고 우대 레이어에서 플레이어 자신을 빼면 스틱상태에선 멈춰있으니 출발 하지 않는다
        //그냥 일반 경직 상태일때만
        int curNeedCountKnockToRun = (1 << UnionFactorRead.getLayerNumberInforms.landable) |
            (1 << UnionFactorRead.getLayerNumberInforms.stiff) |
            (1 << UnionFactorRead.getLayerNumberInforms.landDisable);
        int curRaywhatISHit = (1 << UnionFactorRead.getLayerNumberInforms.landable) |
             (1 << UnionFactorRead.getLayerNumberInforms.stiff) |
              (1 << UnionFactorRead.getLayerNumberInforms.landDisable) |
            (1 << gameTransform.gameObject.layer);

        float memoryHP = _script_MC.refCollector.getCurHP;
        if (curNeedCountKnockToRun == curRaywhatISHit && //현재 맞는 대상이 적절하고
            _script_MC.refCollector.p_enablePunch == false &&//펀치 riseUp상태가 아니고
             _script_MC.refCollector.getMobStat.isInfluencedByKnockBack == true)
        {
            _script_MC.refCollector.funcsRunBeforeKnockBack.Invoke();
        }

        _script_MC.refCollector.v_HittedPoint = (_script_MC.refCollector.getCurPosition - _dir.normalized);
        _script_MC.refCollector.v_curDirPunch = _dir.normalized;
        _script_MC.refCollector.getMobStat.curKnockBackBonus = (_power * 0.1f);
        return 1;
    }
    void AddKnockBackState()
    {
        // Registers the routine with MonsterManager; FuncKnockBackStep3 removes it again.
        MonsterManager.AddListForKnockback(knockBackState);
    }

    void InitizAfterDeath()
    {
        // Clears the step count so a push cut short by death does not carry into the next
        // knockback.
        curKnockBackCount = 0;
    }
    void RunDuringDestroy()
    {
        mobStateBlock = null;
        knockBackState = null;
    }

    int FuncKnockBackStep1()
    {
        curKnockBackCount = 0;
        Vector2 mobPosition = refInforms.getCurPosition;
        startKnockBackPoint = mobPosition;
        valueForBlock = 1;
        // Push per step is 1 plus the hit bonus minus the mob's resistance. Example: bonus 0.5 and
        // resistance 0.3 give 1.2; with a knockback count of 5, ground is searched up to 6 units
        // along the push direction.
        pushPerFrame = 1f + refInforms.getMobStat.curKnockBackBonus - refInforms.getRsstncForPunch;
        valueForQuater = IsThereGroundInKnockPath(mobPosition + refInforms.v_curDirPunch * pushPerFrame * refInforms.getMobKnockBackCount, out limitPoint);
        //안변했던 경우(플레이어가 돌벽에 두고 때린 상황 등에서 힘을 빼고 때림)
        if (pushPerFrame < 0 || pushPerFrame == 0) valueForBlock = 0;

        // Movement stays off until FuncKnockBackStep3 turns it back on.
        refInforms.getMobMove.moveAvailable = false;
        // Returns 1 at once, so StateRoutine moves straight on to step 2 in the same call.
        return 1;

    }
    int FuncKnockBackStep2()
    {
        float startValue = 0;
        // Winged mobs keep the vertical part of the push; for others startValue 0 removes it, so
        // they slide only horizontally. Example: push 1.2 and direction (0.8, 0.6) move a ground
        // mob 0.96 in x and 0 in y.
        if (refInforms.getFootEnum == MobFootGroup.onWing)
            startValue = 1;

        // Each call applies at most one step and returns 0, so StateRoutine calls again next time
        // and the push spreads over getMobKnockBackCount calls. With valueForBlock 0 the loop does
        // not run and step 3 follows in the same call.
        for (int time = curKnockBackCount; time < (refInforms.getMobKnockBackCount * valueForBlock); time++)
        {
            //y = 0 또한 땅에 맞다는 것을 의미한다 이때 단위벡터가 1에서 0으로 바뀔때 그 사이어떤 값도 안들어가기 때문이다
            Vector2 _nextFramePoint = new Vector2(refInforms.getCurPosition.x + refInforms.v_curDirPunch.x * pushPerFrame,
                refInforms.getCurPosition.y + refInforms.v_curDirPunch.y * pushPerFrame * startValue);

            //만약 없었다면 문제될것이 없다
            if (valueForQuater == 0)
            {
                refInforms.getMobRigid.MovePosition(_nextFramePoint);
                curKnockBackCount++;
                return 0;
            }

            // With ground in the path, a step is taken only while more than 20% of the distance to
            // the ground hit remains on both axes. Once a step fails, the remaining iterations
            // compute the same point, fail too, and the method returns 1 to end the push.
            if (InspectorColisionFromGround(limitPoint, startKnockBackPoint, _nextFramePoint) == true)
            {
                refInforms.getMobRigid.MovePosition(_nextFramePoint);
                curKnockBackCount++;
                return 0;
            }

        }
        return 1;
    }
    int FuncKnockBackStep3()
    {
        refInforms.funcPlayHurtAnim.Invoke(false);
        // Waits for the idle clip (true by default); a dead mob does not wait.
        if (!refInforms.isMobHpZero && !refInforms.funcRunAfterKnockBack.Invoke()) return 0;
        // Runs once the wait is over: restores movement, fires the after-knockback hooks, clears
        // permitKnockBack and unregisters the routine.
        refInforms.getMobMove.moveAvailable = true;
        refInforms.funcsRunAfterKnockBack.Invoke();
        permitKnockBack = false;
        MonsterManager.RemoveListForKnockback(knockBackState);

        return 1;
    }
    #endregion

}
/// <summary>
/// Runs a list of int-returning steps as a resumable sequence; curIndex persists between calls.
/// </summary>
public class StateRoutine
{
    public int curIndex;
    List<UnionFactorRead.UnionDelegateInt> listNode = new List<UnionFactorRead.UnionDelegateInt>();
    //기본 셋팅으로 추가하기
    public void AddFunction(UnionFactorRead.UnionDelegateInt _funcInt)
    {
        listNode.Add(_funcInt);
    }
    //기능상실용 빈 함수 추가하기
    public void AddNullFunc()
    {
        // The added step always returns 0, so a routine that reaches it halts there on every call.
        AddFunction(() => { return 0; });
    }

    //인덱스부터 리스트 전부 하나씩 돌리기
    //1이 나오면 다음 함수로  0이 나오면 현재 함수로
    public int SearchAll()
    {
        //넉백 끝
        if (curIndex >= listNode.Count)
        {
            // A finished routine resets to its first step and reports -1 once; the next call
            // starts the sequence again.
            curIndex = 0;
            return -1;
        }

        //현재 함수부터 시작
        for (int id = curIndex; id < listNode.Count; id++)
        {
            // 1 advances to the next step in the same call; 0 ends this call and retries the same
            // step next time; any other value goes on without moving curIndex. With the knockback
            // steps, step 1 returns 1 and step 2 returns 0 while pushing, so calls return -1 until
            // the push ends.
            int chg = listNode[id].Invoke();
            //계속 이동해라.
            if (chg == 1) curIndex++;
            //이출력에 넉백시 필요한 기능 아예 중지
            else if (chg == 0) return -1;
        }
        // Reached when the loop passes the last step; curIndex equals the count if every step
        // returned 1.
        return 1;
    }



}
/// <summary>
/// Base for chase strategies: holds the shared reference collection and two coroutine slots, while
/// the static helpers forward to the ITrackTypeCollect members.
/// </summary>
public class TrackTypeCollect
{
    public System.Collections.IEnumerator mainRoutine;
    public System.Collections.IEnumerator trackRoutine;
    internal MobAllRefObjectsCollect refInforms;
    public TrackTypeCollect(MobAllRefObjectsCollect _ref)
    {
        this.refInforms = _ref;
    }

    //enum으로 함수제네릭 다루기.
    public static System.Collections.IEnumerator TrackRunFunction(ITrackTypeCollect _iTrackTypeCollect)
    {
        return _iTrackTypeCollect.RunFunction();
    }
    public static bool DelayTimeupdate(ITrackTypeCollect _iTrackTypeCollect)
    {
        return _iTrackTypeCollect.isReady();
    }
    public static void TrackResourceClear(ITrackTypeCollect _iTrackTypeCollect)
    {
        _iTrackTypeCollect.TrackResourceClear();
    }


}

public class NullTrack : TrackTypeCollect, ITrackTypeCollect
{
    public NullTrack(MobAllRefObjectsCollect _ref) : base(_ref) { }

    /// <summary>
    /// Hands control back at once by setting p_mainRoutineCode to 0 and ending; isReady is always
    /// false.
    /// </summary>
    public System.Collections.IEnumerator RunFunction()
    {
        refInforms.p_mainRoutineCode = 0;
        yield break;
    }
    public bool isReady() { return false; }

    public void TrackResourceClear()
    {


    }

}
public class AutoJump : TrackTypeCollect, ITrackTypeCollect
{
    public AutoJump(MobAllRefObjectsCollect _ref) : base(_ref) { }

    public System.Collections.IEnumerator RunFunction()
    {
        // Sets p_mainRoutineCode to 0 every frame and never ends; isReady is always false.
        while (true)
        {
            refInforms.p_mainRoutineCode = 0;//For test
            yield return null;

        }
    }
    public bool isReady() { return false; }

    public void TrackResourceClear()
    {

    }

}
public class AStar : TrackTypeCollect, ITrackTypeCollect
{
    public AStar(MobAllRefObjectsCollect _ref) : base(_ref) { }

    /// <summary>
    /// Same as NullTrack: hands control back at once and reports not ready.
    /// </summary>
    public System.Collections.IEnumerator RunFunction()
    {
        refInforms.p_mainRoutineCode = 0;
        yield break;
    }
    public bool isReady() { return false; }

    public void TrackResourceClear()
    {

    }

}
public class PathSearchOnFoot : TrackTypeCollect, ITrackTypeCollect
{
    /// <summary>
    /// Set by Initizt; RunFunction loops only while this is non-null, and RunDuringDestroy clears
    /// it.
    /// </summary>
    GameObject pathFindableBoxObject;
    PathBlock mobPathBlock;
    PathBlock curSearchBlock;
    PathBlock playerBlock;
    GraphPathFindObjectController pathFindRunScript;

    /// <summary>
    /// The first waits until p_mainRoutineCode is 1, the second until the jump token is cleared;
    /// both conditions are assigned in the constructor.
    /// </summary>
    CustomWaitUntil waitRoutineEnd = new CustomWaitUntil();
    CustomWaitUntil waitUntilJump = new CustomWaitUntil();

    /// <summary>
    /// queueForPathBlock holds the path nodes in walking order; queueForBFSearch is the working
    /// queue handed to the search.
    /// </summary>
    Queue<PathBlock> queueForPathBlock = new Queue<PathBlock>();
    Queue<PathBlock> queueForBFSearch = new Queue<PathBlock>();

    Vector2 dirVector = Vector2.zero;

    /// <summary>
    /// Blocks the search touched; RunFunction resets their parent and visited marks after each
    /// search.
    /// </summary>
    Queue<PathBlock> accessedQueue = new Queue<PathBlock>();

    public PathSearchOnFoot(MobAllRefObjectsCollect _ref) : base(_ref)
    {

        CustomWaitUntil.AssighCondition(waitRoutineEnd, () => refInforms.p_mainRoutineCode == 1);
        CustomWaitUntil.AssighCondition(waitUntilJump, () => refInforms.v_tokenJump == false);

        // Only creates the iterator; its body runs when the caller first advances it, and if
        // Initizt has not set pathFindableBoxObject by then, the loop is skipped.
        trackRoutine = this.RunFunction();
        refInforms.funcsRunEnable += Initizt;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }




    #region 길찾기 알고리즘
    public IEnumerator RunFunction()
    {
        pathFindRunScript = refInforms.connectedPathFindScript;
        refInforms.v_tokenJump = false;
        while (pathFindableBoxObject != null)
        {
            // The mob's node comes from its leg-calibrated position, the target's from the target
            // position or, when tracking, from the bottom of the player's collider.
            mobPathBlock = pathFindRunScript.SearchClosedPathNodeOnFoot(pathFindRunScript.dicPathNodeUsedToVector, refInforms.getPositionCalibrateToLeg, 6, 6);
            if (refInforms.p_enableTrack == true)
            {
                Vector2 playerPositionGolay = refInforms.getCurTargetPosition + UnionFactorRead.playerCol.offset + Vector2.down * (UnionFactorRead.playerCol.bounds.extents.y);
                playerBlock = pathFindRunScript.SearchClosedPathNodeOnFoot(pathFindRunScript.dicPathNodeUsedToVector, playerPositionGolay, 6, 6);
            }
            else
                playerBlock = pathFindRunScript.SearchClosedPathNodeOnFoot(pathFindRunScript.dicPathNodeUsedToVector, refInforms.getCurTargetPosition, 6, 6);
            if (mobPathBlock != null && playerBlock != null)
            {
                pathFindRunScript.InsertInfoForFindPath(playerBlock, mobPathBlock, queueForBFSearch, accessedQueue);
                pathFindRunScript.LetsFindPath(mobPathBlock, queueForPathBlock);

                // The count is read once before dequeuing; clearing parent and visited marks lets
                // the next search start from unvisited blocks.
                for (int id = accessedQueue.Count, result = 0; result < id; result++)
                {
                    PathBlock pathBlock = accessedQueue.Dequeue();
                    pathBlock.parentBlock = null;
                    pathBlock.isVisited = false;
                }

            }

            int tempint = queueForPathBlock.Count;
            int movementValue = 0;

            //경로 바꿨으면 다시 찾기
            for (int result = 0; result < tempint; result++)
            {
                curSearchBlock = queueForPathBlock.Dequeue();

                // Steers toward each path node until the node nearest the mob's legs is that node,
                // yielding one frame per pass.
                while (curSearchBlock != pathFindRunScript.SearchClosedPathNodeOnFoot(pathFindRunScript.dicPathNodeUsedToVector
                    , refInforms.getPositionCalibrateToLeg, 6, 6))
                {
                    PathBlock mobSearchBlock = pathFindRunScript.SearchClosedPathNodeOnFoot(pathFindRunScript.dicPathNodeUsedToVector, refInforms.getPositionCalibrateToLeg, 6, 6);

                    //플레이어가 추적상태면
                    if (refInforms.p_enableTrack == true)
                    {
                        Vector2 playerPositionGolay = refInforms.getCurTargetPosition + UnionFactorRead.playerCol.offset + Vector2.down * (UnionFactorRead.playerCol.bounds.extents.y);
                        playerBlock = pathFindRunScript.SearchClosedPathNodeOnFoot(pathFindRunScript.dicPathNodeUsedToVector, playerPositionGolay, 6, 6);
                    }
                    else
                        playerBlock = pathFindRunScript.SearchClosedPathNodeOnFoot(pathFindRunScript.dicPathNodeUsedToVector, refInforms.getCurTargetPosition, 6, 6);

                    if (mobSearchBlock != null)
                    {
                        dirVector = curSearchBlock.localPathPoint - new Vector2(mobSearchBlock.localPathPoint.x, mobSearchBlock.localPathPoint.y);
                        // Abandons the path (queue cleared, tempint 0 ends the outer loop) when
                        // the mob's node is over 2.5 units from the target node, when the player's
                        // node is on the same row and IsTargetThereSameFlat confirms it, or when
                        // the mob has no node.
                        if (Vector2.Distance(mobSearchBlock.pathPoint, curSearchBlock.pathPoint) > 2.5f)//지금 검색하는 노드의 거리가 실제 거리보다 많아질 경우 길을 다시 찾아야함
                        {
                            queueForPathBlock.Clear();
                            tempint = 0;
                            break;
                        }
                        else if (playerBlock != null && playerBlock.pathPoint.y == mobSearchBlock.pathPoint.y &&
                            GraphPathFindObjectController.IsTargetThereSameFlat(
                                Mathf.Sign(playerBlock.pathPoint.x - mobSearchBlock.pathPoint.x),
                                mobSearchBlock, playerBlock) == true)
                        {
                            queueForPathBlock.Clear();
                            tempint = 0;
                            break;
                        }
                    }
                    if (mobSearchBlock == null)
                    {
                        queueForPathBlock.Clear();
                        tempint = 0;
                        break;
                    }

                    Vector2 diffence = curSearchBlock.pathPoint - refInforms.getCurPosition;
                    // Step scale grows with the horizontal gap, capped at 1: a gap of 0.3 gives
                    // 0.7, a gap of 0.6 or more gives 1.
                    float randomValue = Mathf.Min(1, Mathf.Abs(diffence.x) + 0.4f);

                    //간극이 커지면
                    if (Mathf.Abs(diffence.x) > 0.4f)
                        refInforms.v_curViewX = Mathf.Sign(diffence.x);
                    // Facing above changes only for gaps over 0.4. Clamping turns the node offset
                    // into a unit grid direction: (3, -2) becomes (1, -1).
                    dirVector.x = Mathf.Clamp(dirVector.x, -1, 1);
                    dirVector.y = Mathf.Clamp(dirVector.y, -1, 1);

                    // Direction picks the move: sideways walks, straight down drops, zero leaves
                    // the inner loop for the next node, up or diagonal up jumps, and diagonal down
                    // walks on when ground is within 0.1 below the legs, else falls.
                    if (dirVector == new Vector2(1, 0) || dirVector == new Vector2(-1, 0))//평지이동
                    {
                        diffence = dirVector * randomValue;

                        movementValue = 1;
                    }

                    else if (dirVector == new Vector2(0, -1))// 수직 하강
                    {
                        movementValue = 2;
                    }
                    else if (dirVector == Vector2.zero)//제자리
                    {
                        movementValue = 3;
                        break;
                    }
                    else if ((dirVector == new Vector2(-1, 1) || dirVector == new Vector2(1, 1) || dirVector == new Vector2(0, 1)))//점프
                    {
                        movementValue = 4;

                    }

                    else if ((dirVector == new Vector2(1, -1) || dirVector == new Vector2(-1, -1))//낙하 or 걷기낙하
                        )
                    {
                        if (Physics2D.Raycast(refInforms.getPositionCalibrateToLeg, Vector2.down, 0.1f,
                            (1 << UnionFactorRead.getLayerNumberInforms.forGround)).transform != null)
                        {
                            movementValue = 6;

                        }
                        else
                        {
                            movementValue = 5;
                        }
                    }
                    // Jump and fall cases set the jump token and a target one collider height
                    // above the node, then wait until other code clears the token and stop; walk
                    // cases set a scaled track direction and go on after one frame.
                    switch (movementValue)
                    {
                        case 1: RunStateInitialzation(MobMoveStateGroup.Track);
                            refInforms.p_dirTrack = dirVector * randomValue;
                            break;
                        case 2:
                            refInforms.v_tokenJump = true;
                            refInforms.p_vecTub = curSearchBlock.pathPoint + Vector2.up * refInforms.getColliderHeight;
                            RunStateInitialzation(MobMoveStateGroup.Fall);
                            yield return waitUntilJump;
                            refInforms.p_moveState = MobMoveStateGroup.Stop;

                            break;
                        case 3: refInforms.p_moveState = MobMoveStateGroup.Track;
                            refInforms.p_dirTrack = Vector2.zero;
                            break;
                        case 4:
                            refInforms.v_tokenJump = true;
                            refInforms.p_vecTub = curSearchBlock.pathPoint + Vector2.up * refInforms.getColliderHeight;
                            RunStateInitialzation(MobMoveStateGroup.Jump);
                            yield return waitUntilJump;
                            refInforms.p_moveState = MobMoveStateGroup.Stop;
                            break;
                        case 5:

                            refInforms.v_tokenJump = true;
                            refInforms.p_vecTub = curSearchBlock.pathPoint + Vector2.up * refInforms.getColliderHeight;

                            RunStateInitialzation(MobMoveStateGroup.Fall);
                            yield return waitUntilJump;
                            refInforms.p_moveState = MobMoveStateGroup.Stop;
                            break;
                        case 6://떨어지는 낙하
                            RunStateInitialzation(MobMoveStateGroup.Track);
                            refInforms.p_dirTrack = dirVector * randomValue;
                            break;


                    }
                    movementValue = 0;
                    yield return null;

                }
            }
            // After the path ends, the routine waits for any jump to finish, returns to General
            // and sets p_mainRoutineCode 0, then waits until it becomes 1 before searching again.
            yield return waitUntilJump;
            queueForBFSearch.Clear();
            refInforms.p_moveState = MobMoveStateGroup.General;
            refInforms.p_mainRoutineCode = 0;
            yield return waitRoutineEnd;
        }
        // Reached when pathFindableBoxObject is null: control is handed back and the routine
        // waits.
        refInforms.p_mainRoutineCode = 0;

        yield return waitRoutineEnd;

    }


    /// <summary>
    /// True only when both the mob's node and a target node are found. When tracking a player
    /// inside the box, the target node is at the player's feet and a shared flat row gives false;
    /// otherwise the target is v_locatedPoint, searched with 7 and 8.
    /// </summary>
    public bool isReady()
    {
        PathBlock _fres = refInforms.connectedPathFindScript.SearchClosedPathNodeOnFoot
        (refInforms.connectedPathFindScript.dicPathNodeUsedToVector, refInforms.getPositionCalibrateToLeg, 6, 6);
        PathBlock _secd = null;
        if (refInforms.p_enableTrack == true && refInforms.connectedPathFindScript.isPlayerInBox == true)
        {
            Vector2 playerPositionGolay = refInforms.getCurTargetPosition + UnionFactorRead.playerCol.offset + Vector2.down * UnionFactorRead.playerCol.bounds.extents.y;

            _secd = refInforms.connectedPathFindScript.SearchClosedPathNodeOnFoot(refInforms.connectedPathFindScript.dicPathNodeUsedToVector, playerPositionGolay, 6, 6);
            if (_secd != null && _fres != null)
                if (_secd.pathPoint.y == _fres.pathPoint.y &&
                    GraphPathFindObjectController.IsTargetThereSameFlat(
                        Mathf.Sign(_secd.pathPoint.x - _fres.pathPoint.x),
                        _fres, _secd) == true)
                    return false;
        }
        else
            _secd = refInforms.connectedPathFindScript.SearchClosedPathNodeOnFoot(refInforms.connectedPathFindScript.dicPathNodeUsedToVector, refInforms.v_locatedPoint, 7, 8);
        if (_secd == null) return false;

        if (_fres == null) return false;

        return true;

    }

    /// <summary>
    /// Empties both queues and drops the cached nodes, the controller and the jump wait.
    /// </summary>
    public void TrackResourceClear()
    {
        queueForBFSearch.Clear();
        queueForPathBlock.Clear();
        waitUntilJump = null;
        mobPathBlock = null;
        curSearchBlock = null;
        playerBlock = null;
        pathFindRunScript = null;


    }

    void RunStateInitialzation(MobMoveStateGroup _enum)
    {
        // Writes p_moveState only when it changes.
        if (refInforms.p_moveState != _enum)
            refInforms.p_moveState = _enum;
    }
    #endregion
    /// <summary>
    /// Runs from funcsRunEnable; the first call caches the controller and its GameObject, which
    /// lets RunFunction's loop run.
    /// </summary>
    void Initizt()
    {
        if (pathFindRunScript == null)
        {
            pathFindRunScript = refInforms.connectedPathFindScript;
            pathFindableBoxObject = refInforms.connectedPathFindScript.transform.gameObject;
        }
        else refInforms.funcsRunUpdate -= Initizt;
    }
    /// <summary>
    /// Releases references and queues; the null pathFindableBoxObject also ends RunFunction's loop
    /// at its next check.
    /// </summary>
    void RunDuringDestroy()
    {
        mobPathBlock = null;
        curSearchBlock = null;
        playerBlock = null;
        pathFindableBoxObject = null;
        pathFindRunScript = null;
        waitUntilJump = null;
        waitRoutineEnd = null;
        queueForBFSearch.Clear();
        queueForPathBlock.Clear();
        queueForBFSearch = null;
        queueForPathBlock = null;
    }
}
