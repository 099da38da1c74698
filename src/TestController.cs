/*
 * Builds a grid of walkable nodes, spaced cellWirth apart, around this object inside a box of half
 * its localScale. While the player stands in that box, it finds a breadth-first route each frame
 * toward the node nearest the player. The coroutine fills the list and an index-keyed dictionary
 * once, links four-way neighbours and sorts the list by distance. Update then calls
 * StartBFSForPathEdge, TraceParentEdge and ClearAccessedPathEdge in that order. The search leaves
 * visited flags and parent links on the shared PathEdge objects, so the reset has to follow before
 * the next search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestController : MonoBehaviour
{
    /////////////////////////////////
    // 25.07.31
    // 플레이어 경로찾기 테스트를 위해 만들어진 컨트롤러
    /////////////////////////////////

    private const float cellWirth = 2f;
    // 25.08.23 격자 모양 길을 탐색하기 위한 리스트와 딕셔너리, 재귀, 큐
    List<PathEdge> listPathEdge = new();
    /// <summary>
    /// The dictionary is keyed by grid index (i, j) stored as a Vector2, not by world position, so
    /// neighbour lookups and SearchClosedPathNodeOnAir find nodes by adding whole-number offsets to
    /// a key.
    /// </summary>
    Dictionary<Vector2, PathEdge> dicPathEdgeonCost = new();
    /// <summary>
    /// Holds the BFS frontier; StartBFSForPathEdge drains it, so it is empty again after each
    /// search.
    /// </summary>
    Queue<PathEdge> searchQue = new();
    /// <summary>
    /// Receives the route traced from the target back toward the start, and is emptied within the
    /// same Update.
    /// </summary>
    Queue<PathEdge> storeQue = new();
    void Awake()
    {
        // 시작 지점에서 격자 모양 길을 그려내는 로직 돌리기.
        StartCoroutine(StartInitialzation());
    }
    /// <summary>
    /// This runs a frame after Awake. Until it finishes the dictionary is empty, so Update finds no
    /// node near the player and does nothing.
    /// </summary>
    IEnumerator StartInitialzation()
    {
        // 한 프레임 끊어서 초기화
        yield return null;

        // +X,-X,+Y, -Y 방향으로 시작점을 기준으로 탐색하여 박스 크기만큼의 영역 확보.
        int i_hat_FirstX = 1;
        int i_hat_SecondX = 1;
        int j_hat_FirstY = 1;
        int j_hat_SecondY = 1;

        float newPosX;
        float newPosY;

        // Each do-while stops at the first cell index k whose position reaches the box edge and
        // leaves the counter at k+1, so the fill loops use counter-1 as an exclusive bound and
        // keep only cells strictly inside. Example: localScale.x 10 gives a half-width of 5; cells
        // at +2 and +4 pass, +6 stops with i_hat_FirstX = 4, so i runs 1 and 2.
        do
        {
            newPosX = this.transform.position.x + (i_hat_FirstX * cellWirth);
            i_hat_FirstX += 1;
        }
        while (newPosX < this.transform.position.x + (this.transform.localScale.x * 0.5f));

        // The body runs at least once, so a half-width of 2 or less leaves the counter at 2, and
        // no cells are made on that side.
        do
        {
            newPosX = this.transform.position.x - (i_hat_SecondX * cellWirth);
            i_hat_SecondX += 1;
        }
        while (newPosX > this.transform.position.x - (this.transform.localScale.x * 0.5f));

        do
        {
            newPosY = this.transform.position.y + (j_hat_FirstY * cellWirth);
            j_hat_FirstY += 1;
        }
        while (newPosY < this.transform.position.y + (this.transform.localScale.y * 0.5f));

        do
        {
            newPosY = this.transform.position.y - (j_hat_SecondY * cellWirth);
            j_hat_SecondY += 1;
        }
        while (newPosY > this.transform.position.y - (this.transform.localScale.y * 0.5f));

        // 자기 자신 경로 설정 (자기자신 비용은 0)
        float posX = transform.position.x;
        float posY = transform.position.y;
        Vector2 point = new Vector2(posX, posY);

        // Index (0, 0) is the origin every other key is measured from. Like any other point, it is
        // skipped if it lies inside ground.
        MakePathEdge(0, 0, point, this);
        Debug.DrawRay(point, Vector2.up * 0.01f, Color.blue, 10f);

        // 1. 제1 사분면 로직 
        for (int i = 1; i < i_hat_FirstX - 1; i++)
        {
            for (int j = 1; j < j_hat_FirstY - 1; j++)
            {
                posX = transform.position.x + (i * cellWirth);
                posY = transform.position.y + (j * cellWirth);
                point = new Vector2(posX, posY);

                // The quadrant loops start at 1 on both axes and the axis loops below cover i = 0
                // or j = 0, so each (i, j) key is produced once.
                MakePathEdge(i, j, point, this);
                Debug.DrawRay(point, Vector2.up * 0.01f, Color.blue, 10f);
            }
        }

        // 2. 제4 사분면 로직
        for (int i = 1; i < i_hat_FirstX - 1; i++)
        {
            for (int j = 1; j < j_hat_SecondY - 1; j++)
            {
                posX = transform.position.x + (i * cellWirth);
                posY = transform.position.y - (j * cellWirth);
                point = new Vector2(posX, posY);

                MakePathEdge(i, -j, point, this);
                Debug.DrawRay(point, Vector2.up * 0.01f, Color.blue, 10f);
            }
        }

        // 3. 제2 사분면 로직 
        for (int i = 1; i < i_hat_SecondX - 1; i++)
        {
            for (int j = 1; j < j_hat_FirstY - 1; j++)
            {
                posX = transform.position.x - (i * cellWirth);
                posY = transform.position.y + (j * cellWirth);
                point = new Vector2(posX, posY);

                MakePathEdge(-i, j, point, this);
                Debug.DrawRay(point, Vector2.up * 0.01f, Color.blue, 10f);
            }
        }

        // 4. 제3 사분면 로직
        for (int i = 1; i < i_hat_SecondX - 1; i++)
        {
            for (int j = 1; j < j_hat_SecondY - 1; j++)
            {
                posX = transform.position.x - (i * cellWirth);
                posY = transform.position.y - (j * cellWirth);
                point = new Vector2(posX, posY);

                MakePathEdge(-i, -j, point, this);
                Debug.DrawRay(point, Vector2.up * 0.01f, Color.blue, 10f);
            }
        }

        // 5. 제 1,4 사분면 로직
        for (int i = 1; i < i_hat_FirstX - 1; i++)
        {
            posX = transform.position.x + (i * cellWirth);
            posY = transform.position.y;
            point = new Vector2(posX, posY);

            MakePathEdge(i, 0, point, this);
            Debug.DrawRay(point, Vector2.up * 0.01f, Color.blue, 10f);
        }

        // 6. 제 2,3 사분면 로직
        for (int i = 1; i < i_hat_SecondX - 1; i++)
        {
            posX = transform.position.x - (i * cellWirth);
            posY = transform.position.y;
            point = new Vector2(posX, posY);

            MakePathEdge(-i, 0, point, this);
            Debug.DrawRay(point, Vector2.up * 0.01f, Color.blue, 10f);
        }
        // 7. 제 1,2 사분면 로직 
        for (int j = 1; j < j_hat_FirstY - 1; j++)
        {
            posX = transform.position.x;
            posY = transform.position.y + (j * cellWirth);
            point = new Vector2(posX, posY);

            MakePathEdge(0, j, point, this);
            Debug.DrawRay(point, Vector2.up * 0.01f, Color.blue, 10f);
        }

        // 8. 제 3,4 사분면 로직
        for (int j = 1; j < j_hat_FirstY - 1; j++)
        {
            posX = transform.position.x;
            posY = transform.position.y - (j * cellWirth);
            point = new Vector2(posX, posY);

            MakePathEdge(0, -j, point, this);
            Debug.DrawRay(point, Vector2.up * 0.01f, Color.blue, 10f);
        }

        // Neighbour links are resolved only after every node is in the dictionary. The sort then
        // reorders listPathEdge by costForOPoint, largest first.
        ConnectAllPathEdge(listPathEdge, dicPathEdgeonCost);
        MergeSort(0, listPathEdge.Count - 1, listPathEdge);
    }
    /// <summary>
    /// Creates one node unless the point overlaps the ground layer, so blocked cells leave gaps in
    /// both collections and in the neighbour links.
    /// </summary>
    static void MakePathEdge(int _ihat, int _jhat, Vector2 _point, TestController testController)
    {
        if(Physics2D.OverlapPoint(_point, (int)UnionFactorRead.getLayerMaskInforms.forDefalutGround))
        {   
            return;
        }

        PathEdge posVector = new PathEdge(_point);

        posVector.i_hat = _ihat;
        posVector.j_hat = _jhat;
        posVector.costVector = new Vector2(_ihat, _jhat);
        // This is the squared world distance to the centre, truncated to int; for example, cell
        // (1, 2) lies at offset (2, 4), giving 20.
        posVector.costForOPoint = (int)(Vector2.SqrMagnitude(_point - (Vector2)testController.transform.position));
        // closedWallLevel is 1 when ground lies one world unit (half a cell) to any side, and 0
        // otherwise; the else-if chain stops at the first hit.
        if(Physics2D.OverlapPoint(_point + Vector2.right, (int)UnionFactorRead.getLayerMaskInforms.forDefalutGround))
        {
            posVector.closedWallLevel = 1;
        }
        else if(Physics2D.OverlapPoint(_point + Vector2.left, (int)UnionFactorRead.getLayerMaskInforms.forDefalutGround))
        {
            posVector.closedWallLevel = 1;
        }
        else if(Physics2D.OverlapPoint(_point + Vector2.up, (int)UnionFactorRead.getLayerMaskInforms.forDefalutGround))
        {
            posVector.closedWallLevel = 1;
        }
        else if(Physics2D.OverlapPoint(_point + Vector2.down, (int)UnionFactorRead.getLayerMaskInforms.forDefalutGround))
        {
            posVector.closedWallLevel = 1;
        }
        else
        {
            posVector.closedWallLevel = 0;
        }
        // Dictionary.Add throws on a repeated key, so each index may reach this call only once.
        testController.dicPathEdgeonCost.Add(posVector.costVector, posVector);
        testController.listPathEdge.Add(posVector);
    }
    /// <summary>
    /// Fills rightAngleEdge slots 0–3 with the right, left, up and down neighbours, found by
    /// offsetting the index key. Slots with no node at that key are left as they are.
    /// </summary>
    static void ConnectAllPathEdge(List<PathEdge> _list, Dictionary<Vector2, PathEdge> _dictionary)
    {
        
        /*
         * 상우하좌를 체크합니다.
         */
        for (int i = 0; i < _list.Count ; i++)
        {
            Debug.Log((_list[i].costVector));
            Vector2 pickCheck = _list[i].costVector + Vector2.right;
            // The int casts truncate the key; with whole-number indices they change nothing, so
            // the key matches the one MakePathEdge stored.
            pickCheck.x = (int)pickCheck.x;
            pickCheck.y = (int)pickCheck.y;
            if(_dictionary.ContainsKey(pickCheck))
            {
                _list[i].rightAngleEdge[0] = _dictionary[pickCheck];
            }

            pickCheck = _list[i].costVector + Vector2.left;
            pickCheck.x = (int)pickCheck.x;
            pickCheck.y = (int)pickCheck.y;
            if(_dictionary.ContainsKey(pickCheck))
            {
                _list[i].rightAngleEdge[1] = _dictionary[pickCheck];
            }

            pickCheck = _list[i].costVector + Vector2.up;
            pickCheck.x = (int)pickCheck.x;
            pickCheck.y = (int)pickCheck.y;
            if(_dictionary.ContainsKey(pickCheck))
            {
                _list[i].rightAngleEdge[2] = _dictionary[pickCheck];
            }

            pickCheck = _list[i].costVector + Vector2.down;
            pickCheck.x = (int)pickCheck.x;
            pickCheck.y = (int)pickCheck.y;
            if(_dictionary.ContainsKey(pickCheck))
            {
                _list[i].rightAngleEdge[3] = _dictionary[pickCheck];
            }
        }
        
    }
    /// <summary>
    /// The comparison is strict: a player exactly on the edge, for example 5 units from the centre
    /// with localScale.x 10, counts as outside.
    /// </summary>
    static bool IsTherePlayerInBox(TestController _controller)
    {
        Vector2 result = UnionFactorRead.getPlayerPosition - (Vector2)_controller.transform.position;
        if(((_controller.transform.localScale.x * 0.5f) > Mathf.Abs(result.x)) && ((_controller.transform.localScale.y * 0.5f) > Mathf.Abs(result.y)))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// A static scratch buffer shared by every Merge call and every instance; Merge empties it
    /// before returning.
    /// </summary>
    static List<PathEdge> listForSort = new();
    /// <summary>
    /// A top-down merge sort over the inclusive range [_valueTp1, _valueTp2]. A range of one item
    /// or none returns at once, and an empty list arrives as (0, -1).
    /// </summary>
    static void MergeSort(int _valueTp1, int _valueTp2, List<PathEdge> _list)
    {
        int checkmidVlue = (_valueTp1 + _valueTp2) / 2;
        if (_valueTp1 >= _valueTp2)
        {
            return;
        }
        // 좌측 나누기
        MergeSort(_valueTp1, checkmidVlue, _list);

        // 우측 나누기
        MergeSort(checkmidVlue + 1, _valueTp2, _list);

        // Merge
        Merge(_valueTp1, _valueTp2, _list);
    }
    static void Merge(int _valueTp1, int _valueTp2, List<PathEdge> _list)
    {
        int i = _valueTp1;
        int resultMidVlaue = (_valueTp1 + _valueTp2) / 2;
        int j = resultMidVlaue + 1;
        if (_valueTp1 >= _valueTp2)
        {
            return;
        }
        while (i <= resultMidVlaue && j <= _valueTp2)
        {
            // Takes from the left half only while it is strictly larger, so the result is
            // descending and ties put the right-half item first. Example: left [9, 4] and right
            // [7, 4] merge to 9, 7, 4 (right), 4 (left).
            if (_list[i].costForOPoint > _list[j].costForOPoint)
            {
                listForSort.Add(_list[i]);
                i++;
            }
            else if (_list[i].costForOPoint <= _list[j].costForOPoint)
            {
                listForSort.Add(_list[j]);
                j++;
            }
        }
        // Only one of the two tails can still hold items, and it is copied in order.
        for (int p = i; p <= resultMidVlaue; p++)
        {
            listForSort.Add(_list[p]);
        }
        for (int p = j; p <= _valueTp2; p++)
        {
            listForSort.Add(_list[p]);
        }

        // Writes the merged run back over the same range, starting at _valueTp1.
        for (int p = 0; p < listForSort.Count; p++)
        {
            _list[_valueTp1 + p] = listForSort[p];
        }

        listForSort.Clear();
    }
    /// <summary>
    /// Turns the player's offset from the centre into a grid index by rounding each axis to the
    /// nearest cell; Mathf.RoundToInt sends a .5 value to the even number. Example: offset (3.1,
    /// -0.9) becomes (1.55, -0.45), so the key is (2, 0). Returns null when that cell was skipped
    /// as ground or lies outside the grid.
    /// </summary>
    static PathEdge SearchClosedPathNodeOnAir(Dictionary<Vector2, PathEdge> _dictnry, Vector2 _stndrPoint, Vector2 _curPoint)
    {
        Vector2 checkPoint = _curPoint - _stndrPoint;

        int checki_hat = Mathf.RoundToInt(checkPoint.x / cellWirth);
        int checkj_hat = Mathf.RoundToInt(checkPoint.y / cellWirth);
        if(_dictnry.ContainsKey(new Vector2(checki_hat, checkj_hat)))
        {
            return _dictnry[new Vector2(checki_hat, checkj_hat)];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// A breadth-first search over rightAngleEdge links that records isVisited and parentEdge on
    /// the shared nodes. It runs until the queue is empty instead of stopping at the target, and it
    /// does not clear its marks, so the caller must reset them before the next search.
    /// </summary>
    public static void StartBFSForPathEdge(PathEdge _startNode, PathEdge _targetNode, Queue<PathEdge> _queue, int _closedWallLevel)
    {
        _queue.Enqueue(_startNode);
        // The start is marked before any neighbour is examined, so no route loops back through it,
        // and its parentEdge is not set here.
        _startNode.isVisited = true;

        while(_queue.Count > 0)
        {
            PathEdge accessNode = _queue.Dequeue();
            for(int i = 0; i < accessNode.rightAngleEdge.Length; i++ )
            {
                if(accessNode.rightAngleEdge[i] == null)
                {
                    continue;
                }
                else
                {
                    // Neighbours with closedWallLevel above the limit are not expanded; Update
                    // passes 1, which admits both levels that MakePathEdge assigns.
                    if(accessNode.rightAngleEdge[i].isVisited == false && accessNode.rightAngleEdge[i].closedWallLevel <= _closedWallLevel)
                    {
                        _queue.Enqueue(accessNode.rightAngleEdge[i]);
                        accessNode.rightAngleEdge[i].parentEdge = accessNode;
                        accessNode.rightAngleEdge[i].isVisited = true;
                    }
                    // This enqueues the target even when its wall level exceeds the limit. If the
                    // first block has already taken it, isVisited is true and this block is
                    // skipped.
                    if(accessNode.rightAngleEdge[i] == _targetNode && accessNode.rightAngleEdge[i].isVisited == false)
                    {
                        _queue.Enqueue(accessNode.rightAngleEdge[i]);
                        accessNode.rightAngleEdge[i].parentEdge = accessNode;
                        accessNode.rightAngleEdge[i].isVisited = true;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Walks parentEdge links from the target, enqueuing each node except the root, whose
    /// parentEdge is null. If only one node was added, the root is appended so both ends are
    /// present. Example: start→A→target yields target, A, while start→target yields target, start.
    /// A target whose parentEdge is null leaves the queue empty.
    /// </summary>
    public static void TraceParentEdge(PathEdge _node, Queue<PathEdge> _resultQueue)
    {
        // 들어오는 노드가 도착 포인트임.
        PathEdge first = _node;
        PathEdge second = _node.parentEdge;

        while(second != null)
        {
            Debug.DrawRay(first.pathPoint, Vector2.up * 0.2f, Color.green, 0.5f);
            _resultQueue.Enqueue(first);
            first = second;
            second = first.parentEdge;
        }
        if(_resultQueue.Count == 1)
        {
            _resultQueue.Enqueue(first);
        }
    }
    /// <summary>
    /// Consumes the given queue, nulling parentEdge and clearing isVisited on each node, so a later
    /// trace stops at nodes the next search leaves unreached.
    /// </summary>
    static void ClearAccessedPathEdge(Queue<PathEdge> _queue)
    {
        // _queue.Count는 변할 수 있음
        for (int i = _queue.Count, j = 0; j < i; j++)
        {
            PathEdge getOut = _queue.Dequeue();
            getOut.parentEdge = null;
            getOut.isVisited = false;
        }
    }
    /// <summary>
    /// Searches from listPathEdge[30], a fixed index into the list sorted farthest-first; a grid of
    /// fewer nodes starts from its last one, the one nearest the centre.
    /// </summary>
    void Update()
    {
        // 현재 박스 이내에 플레이어가 없으면 실행하지 마시오.
        if(IsTherePlayerInBox(this) == false)
        {
            // This check runs every frame, so while the player stays in the box the whole search
            // repeats each frame.
            return;
        }

        // 플레이어 위치를 알고 있는가.
        PathEdge resultSearch = SearchClosedPathNodeOnAir(dicPathEdgeonCost, this.transform.position, UnionFactorRead.getPlayerPosition);

        // 근처에 닿을 수 있는 격자모양 길이 있으면
        if(resultSearch != null)
        {
            // 근처에 닿을 수 있는 격자모양 길에서 출발해 타겟까지 경로 설정
            StartBFSForPathEdge(listPathEdge[Mathf.Min(30, listPathEdge.Count - 1)], resultSearch, searchQue, 1);
            
            // 부모에서부터 경로 설정해서 storeQue에 저장
            TraceParentEdge(resultSearch, storeQue);
            // Resets flags for every node before the next frame's search.
            ClearAccessedPathEdge(new Queue<PathEdge>(listPathEdge));
            // storeQue holds the traced route only within this call and is emptied before the next
            // frame.
            storeQue.Clear();
        }
    }
}
