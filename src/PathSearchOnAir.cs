/*
 * Drives a flying mob along a path graph toward its target, one coroutine pass at a time. The
 * constructor hooks cleanup into the mob's destroy callbacks and stores RunFunction as the track
 * routine. Each pass finds the graph edges nearest to the mob and to the target and runs a BFS
 * between them. It then traces parent edges into a stack and pops them one by one, writing a
 * steering direction into the shared refInforms every frame. isReady gates new searches with a 0.2
 * s cooldown and a ground check. The BFS queues and the stack are reused across passes, so every
 * pass ends by clearing them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PathSearchOnAir : TrackTypeCollect, ITrackTypeCollect
{
    /// <summary>
    /// Seconds that must build up in curCoolTime before isReady runs its ground test again.
    /// </summary>
    private const float maxCoolTime = 0.2f;
    private float curCoolTime;

    /// <summary>
    /// Reused wait object; RunFunction gives it its condition once and then yields it at the end of
    /// every pass.
    /// </summary>
    private CustomWaitUntil waitRoutineEnd = new CustomWaitUntil();

    /// <summary>
    /// Queue handed to the BFS; it is reused for every search instead of being created again.
    /// </summary>
    private Queue<PathEdge> queueForBFS = new Queue<PathEdge>();
    /// <summary>
    /// Filled during the BFS and then passed to ClearAccessedPathEdge, so the edges it touched are
    /// reset before the next search.
    /// </summary>
    private Queue<PathEdge> queueForClear = new Queue<PathEdge>();
    
    /// <summary>
    /// Holds the traced path; edges are popped last-in first-out while the mob steers.
    /// </summary>
    private Stack<PathEdge> stackForStore = new Stack<PathEdge>();
    
    public PathSearchOnAir(MobAllRefObjectsCollect _ref)
        : base(_ref)
    {
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
        trackRoutine = RunFunction();
    }

    public IEnumerator RunFunction()
    {
        // Each pass sets p_mainRoutineCode to 0 and yields this wait, so the next search starts
        // only after other code sets the code back to 1.
        CustomWaitUntil.AssighCondition(waitRoutineEnd, () => refInforms.p_mainRoutineCode == 1);
        
        // The loop runs while a path-find script is connected; once that reference is null,
        // control falls through to the final reset below.
        while (refInforms.connectedPathFindScript != null)
        {
            Dictionary<Vector2, PathEdge> refDicForPathEdge = refInforms.connectedPathFindScript.dicPathEdgeonCost;
            Vector2 centerPoint = refInforms.connectedPathFindScript.transform.position;

            //Initial
            int countAllNodesForSearch = 0;

            // The mob's own position and the target's position are each snapped to their nearest
            // edge in the connected graph.
            PathEdge curClosedNode = GraphPathFindObjectController.SearchClosedPathNodeOnAir(refDicForPathEdge, centerPoint, refInforms.getCurPosition);
            PathEdge nodeForplayer = GraphPathFindObjectController.SearchClosedPathNodeOnAir(refDicForPathEdge, centerPoint, refInforms.getCurTargetPosition);

            // If either position has no nearest edge, the count stays 0, the for loop is skipped
            // and the pass goes straight to the reset.
            if (curClosedNode != null && nodeForplayer != null)
            {
                GraphPathFindObjectController.StartBFSForPathEdge(curClosedNode, nodeForplayer, 
                                                            queueForBFS, queueForClear, 0);
                // The order matters: trace the parents while the BFS marks are still set, then
                // clear them.
                GraphPathFindObjectController.TraceParentEdge(nodeForplayer, stackForStore);
                GraphPathFindObjectController.ClearAccessedPathEdge(queueForClear);

                // The count is read here because every Pop below shrinks the stack.
                countAllNodesForSearch = stackForStore.Count;
            }

            for (int j = 0; j < countAllNodesForSearch; j++)
            {
                PathEdge curSearchNode = stackForStore.Pop();
                
                // Both nearest edges are looked up again at each waypoint, because the mob and its
                // target keep moving.
                curClosedNode = GraphPathFindObjectController.SearchClosedPathNodeOnAir(refDicForPathEdge, 
                                                            centerPoint, refInforms.getCurPosition);
                PathEdge curTargetEdge = GraphPathFindObjectController.SearchClosedPathNodeOnAir(refDicForPathEdge, 
                                                        centerPoint, refInforms.getCurTargetPosition);

                PathEdge nextSearchNode = curSearchNode.parentEdge;

                // If the mob has left the graph, the whole remaining path is dropped.
                if (curClosedNode == null)
                {
                    countAllNodesForSearch = 0;
                    stackForStore.Clear();
                    break;
                }

                // Each iteration is one frame, and the loop ends when the edge nearest the mob is
                // the waypoint being followed, which means it has arrived.
                while (curSearchNode.pathPoint != curClosedNode.pathPoint)
                {
                    curClosedNode = GraphPathFindObjectController.SearchClosedPathNodeOnAir(refDicForPathEdge, 
                                                        centerPoint, refInforms.getCurPosition);

                    if (curClosedNode == null)
                    {
                        stackForStore.Clear();
                        countAllNodesForSearch = 0;
                        break;
                    }

                    // With no parent edge, the next-point direction falls back to the target's
                    // node.
                    Vector2 dirForNextPoint = nodeForplayer.costVector - curSearchNode.costVector;
                    Vector2 dirForCurPoint = curClosedNode.costVector - curSearchNode.costVector;

                    if (nextSearchNode != null)
                        dirForNextPoint = nextSearchNode.costVector - curSearchNode.costVector;

                    //Exception Control.
                    if ((curClosedNode.closedWallLevel == 0 &&
                        refInforms.p_enableTrack &&
                        !IsThereTwoPointsInProductly(dirForNextPoint, dirForCurPoint) &&
                        IsTherePlayerStraightly(curClosedNode.pathPoint, nodeForplayer.pathPoint)) ||
                        curTargetEdge != nodeForplayer)
                    {
                        // Reached when the target's nearest edge is no longer the planned one, or
                        // when the mob is on a node with closedWallLevel 0, tracking is enabled,
                        // the two directions are not perpendicular and no ground lies between the
                        // mob's node and the target's node. In each case the path is abandoned.
                        countAllNodesForSearch = 0;
                        stackForStore.Clear();
                        break;
                    }

                    // The steering vector points from the mob's current position to the waypoint;
                    // if the two coincide, normalizing the zero vector gives zero.
                    Vector2 dir = curSearchNode.pathPoint - (Vector2)refInforms.getCurPosition;
                    
                    InitiztRunState(MobMoveStateGroup.Track);

                    refInforms.p_dirTrack = dir.normalized;

                    // Waits one frame between steering updates.
                    yield return null;
                }
                yield return null;
            }
            // The direction is cleared and the state reset so that the mob stops tracking when a
            // pass ends.
            refInforms.p_dirTrack = Vector2.zero;
            stackForStore.Clear();
            InitiztRunState(MobMoveStateGroup.General);
            refInforms.p_mainRoutineCode = 0;
            yield return waitRoutineEnd;
        }

        // Reached only after the path-find script reference is null; the same reset runs, and
        // after one final wait the iterator ends.
        stackForStore.Clear();
        InitiztRunState(MobMoveStateGroup.General);
        refInforms.p_mainRoutineCode = 0;
        yield return waitRoutineEnd;
    }

    /// <summary>
    /// Counts time: it returns false until 0.2 s has accumulated, then resets and searches.
    /// </summary>
    public bool isReady()
    {
        curCoolTime += Time.deltaTime;
        //Time Condition on Run function.
        if (curCoolTime < maxCoolTime)
        {
            return false;
        }
        // The cooldown restarts whenever 0.2 s has passed, even if a check below returns false.
        curCoolTime = 0;
        

        if (refInforms.connectedPathFindScript == null)
            return false;

        PathEdge curClosedNode = GraphPathFindObjectController.SearchClosedPathNodeOnAir(refInforms.connectedPathFindScript.dicPathEdgeonCost, 
                                                                refInforms.connectedPathFindScript.transform.position, 
                                                                refInforms.getCurPosition);
        PathEdge nodeForplayer = GraphPathFindObjectController.SearchClosedPathNodeOnAir(refInforms.connectedPathFindScript.dicPathEdgeonCost, 
                                                                refInforms.connectedPathFindScript.transform.position, 
                                                                refInforms.getCurTargetPosition);
        
        if (curClosedNode == null || nodeForplayer == null)
            return false;

        // These are the two corners of the axis-aligned rectangle spanned by the two nodes. For
        // example, mob node (0,0) and target node (3,2) give corners (0,2) and (3,0). Each corner
        // is linecast from the mob's actual position, and the method returns true when ground
        // blocks either line.
        Vector2 dirForCurClosedNodeToNextPoint = new Vector2(curClosedNode.pathPoint.x, nodeForplayer.pathPoint.y);
        Vector2 dirForCurClosedNodeBackNextPoint = new Vector2(nodeForplayer.pathPoint.x, curClosedNode.pathPoint.y);

        //Exception
        if (Physics2D.Linecast(refInforms.getCurPosition, dirForCurClosedNodeToNextPoint, 1 << UnionFactorRead.getLayerNumberInforms.forGround) ||
            Physics2D.Linecast(refInforms.getCurPosition, dirForCurClosedNodeBackNextPoint, 1 << UnionFactorRead.getLayerNumberInforms.forGround))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Empties all three shared containers without dropping them, so the object can still search
    /// afterwards.
    /// </summary>
    public void TrackResourceClear()
    {
        queueForBFS.Clear();
        stackForStore.Clear();
        queueForClear.Clear();
    }

    /// <summary>
    /// Returns true only when none of three ground linecasts hits: the leg from the first point to
    /// each rectangle corner, and the straight segment between the two points.
    /// </summary>
    private bool IsTherePlayerStraightly(Vector2 pointTp1, Vector2 pointTp2)
    {
        Vector2 checkDir1 = new Vector2(pointTp1.x, pointTp2.y);
        Vector2 checkDir2 = new Vector2(pointTp2.x, pointTp1.y);
        return !(Physics2D.Linecast(pointTp1, checkDir1, 1 << UnionFactorRead.getLayerNumberInforms.forGround) ||
                Physics2D.Linecast(pointTp1, checkDir2, 1 << UnionFactorRead.getLayerNumberInforms.forGround) ||
                Physics2D.Linecast(pointTp1, pointTp2, 1 << UnionFactorRead.getLayerNumberInforms.forGround));
    }

    /// <summary>
    /// After this the containers and the wait object are null, so neither RunFunction nor
    /// TrackResourceClear may run again.
    /// </summary>
    private void RunDuringDestroy()
    {
        queueForBFS.Clear();
        stackForStore.Clear();
        queueForClear.Clear();
        queueForBFS = null;
        stackForStore = null;
        queueForClear = null;
        waitRoutineEnd = null;
    }

#region ExceptioForm
    /// <summary>
    /// Exact float dot-product test. (2,0) and (0,-3) give 0 and return true, (1,0.001) and (0,1)
    /// give 0.001 and return false, and a zero vector always returns true.
    /// </summary>
    private bool IsThereTwoPointsInProductly(Vector2 pointTp1, Vector2 pointTp2)
    {
        if (pointTp1.x * pointTp2.x + pointTp1.y * pointTp2.y == 0)
            return true;

        return false;
    }

    //distance exception
    private bool CheckDistance(PathEdge _edge)
    {
        // True when the edge's point lies closer to the mob than getColliderWirth.
        if (Vector2.Distance(_edge.pathPoint, refInforms.getCurPosition) < refInforms.getColliderWirth)
            return true;

        return false;
    }

    /// <summary>
    /// Writes the shared move state only when it changes.
    /// </summary>
    private void InitiztRunState(MobMoveStateGroup _enum)
    {
        if (refInforms.p_moveState != _enum)
        {
            refInforms.p_moveState = _enum;
        }
    }
#endregion
}
