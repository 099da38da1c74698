/*
 * Builds two navigation graphs over the box covered by this object's transform and answers
 * searches on them. The ground graph samples points at a quarter of the Cell object's scale, keeps
 * those with ground just below them and links each to its nearest neighbours. The air graph places
 * nodes one world unit apart, skips points inside ground, links four neighbours and sorts the
 * nodes by distance from the centre. Both are built one frame after Awake. Searches are
 * breadth-first and leave visited and parent marks on the nodes, which the caller must reset
 * before the next search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnionFactorRead;

public class GraphPathFindObjectController : MonoBehaviour
{
    /// <summary>
    /// Maps a ground node's quantized key (offset from standardPosition, times ten, truncated to
    /// int) to its block. When two samples produce the same key, only the first is stored here.
    /// </summary>
    public Dictionary<Vector2, PathBlock> dicPathNodeUsedToVector = new Dictionary<Vector2, PathBlock>();
    /// <summary>
    /// Every ground node found, including ones whose key was already taken in
    /// dicPathNodeUsedToVector.
    /// </summary>
    public List<PathBlock> allPathBlockList = new List<PathBlock>();
    /// <summary>
    /// Sampled points that are not inside ground and have no ground within one vertical step below
    /// them; they get no key and no links.
    /// </summary>
    public List<PathBlock> allNonePathBlockList = new List<PathBlock>();

    /// <summary>
    /// Air nodes; after construction they are ordered by costForOPoint from largest to smallest.
    /// </summary>
    public List<PathEdge> listPathEdge = new List<PathEdge>();
    /// <summary>
    /// Air nodes keyed by integer grid offset (i, j) from the controller position, so (2, -1) is
    /// two cells right and one cell down.
    /// </summary>
    public Dictionary<Vector2, PathEdge> dicPathEdgeonCost = new Dictionary<Vector2, PathEdge>();
    
    /// <summary>
    /// Set to true only when the ground graph has been built and linked.
    /// </summary>
    [HideInInspector] public bool availablePathFind;
    [HideInInspector] public bool isPlayerInBox;

    [HideInInspector] public float distanceGroundToNode;
    public GameObject Cell;
    private float distanceXCellToCell;
    private float distanceYCellToCell;

    /// <summary>
    /// Both hold the transform position at ground-graph build time; standardPosition is the origin
    /// for every ground key, so SearchClosedPathNodeOnFoot converts against it even if the object
    /// moves later.
    /// </summary>
    private Vector2 startCellPosition;
    private Vector2 standardPosition;
    private float temp;

    /// <summary>
    /// Air grid spacing in world units, also used as the divisor when rounding a world offset to an
    /// air key.
    /// </summary>
    private const float cellWirth = 1f;

    private void Awake()
    {
        StartCoroutine(StartInitialzation());
    }
    IEnumerator StartInitialzation()
    {
        // Waits one frame, so neither graph exists during Awake or the first frame; both are built
        // together in the next step of this coroutine.
        yield return null;
        
        InitizPathSearchOnFoot();
        InitizPathSearchOnAir();
    }
    private void OnDestroy()
    {
        // Breaks the parent and neighbour references between ground blocks before the lists and
        // key map are cleared; the air graph containers are left as they are.
        for (int i = 0; i < allPathBlockList.Count; i++)
        {
            allPathBlockList[i].parentBlock = null;

            if (allPathBlockList[i].rightAngleEdge != null)
            {
                for (int j = 0; j < allPathBlockList[i].rightAngleEdge.Length; j++)
                {
                    allPathBlockList[i].rightAngleEdge[j] = null;
                }

                allPathBlockList[i].rightAngleEdge = null;
            }
            if (allPathBlockList[i].DiagonalEdge != null)
            {
                for (int j = 0; j < allPathBlockList[i].DiagonalEdge.Length; j++)
                {
                    allPathBlockList[i].DiagonalEdge[j] = null;
                }

                allPathBlockList[i].DiagonalEdge = null;
            }
        }

        for (int i = 0; i < allNonePathBlockList.Count; i++)
        {
            allNonePathBlockList[i].parentBlock = null;

            if (allNonePathBlockList[i].rightAngleEdge != null)
            {
                for (int j = 0; j < allNonePathBlockList[i].rightAngleEdge.Length; j++)
                {
                    allNonePathBlockList[i].rightAngleEdge[j] = null;
                }

                allNonePathBlockList[i].rightAngleEdge = null;
            }
            if (allNonePathBlockList[i].DiagonalEdge != null)
            {
                for (int j = 0; j < allNonePathBlockList[i].DiagonalEdge.Length; j++)
                {
                    allNonePathBlockList[i].DiagonalEdge[j] = null;
                }

                allNonePathBlockList[i].DiagonalEdge = null;
            }
        }

        dicPathNodeUsedToVector.Clear();

        allPathBlockList.Clear();
        allNonePathBlockList.Clear();
    }
    private void Update()
    {
        // Recomputed every frame from the position getPlayerPosition returns, tested against this
        // object's box.
        if (IsPointInPathBox(getPlayerPosition, this))
        {
            isPlayerInBox = true;
        }
        else
        {
            isPlayerInBox = false;
        }
    }

    private void InitizPathSearchOnFoot()
    {
        int finalXCount = 1, finalYUpCount = 1, finalXLeftCount = 1, finalYDownCount = 1;

        standardPosition = transform.position;

        // Sampling step is a quarter of the Cell object's scale, so a Cell of scale 2 gives 0.5
        // world units between samples.
        distanceXCellToCell = Cell.transform.localScale.x / 4;
        distanceYCellToCell = Cell.transform.localScale.y / 4;
        startCellPosition = transform.position;

        // Each do-while counts steps until one reaches or passes the box edge; with a half-width
        // of 2 and a step of 0.5, finalXCount ends at 5, and the loops below using finalXCount - 1
        // place samples at 0.5, 1.0 and 1.5 only, strictly inside the box.
        do
        {
            temp = startCellPosition.x + finalXCount * distanceXCellToCell;
            finalXCount++;
        }
        while (temp < transform.position.x + (transform.localScale.x * 0.5f));

        do
        {
            temp = startCellPosition.x - finalXLeftCount * distanceXCellToCell;
            finalXLeftCount++;
        }
        while (temp > transform.position.x - (transform.localScale.x * 0.5f));

        do
        {
            temp = startCellPosition.y + finalYUpCount * distanceYCellToCell;
            finalYUpCount++;
        }
        while (temp < transform.position.y + (transform.localScale.y * 0.5f));

        do
        {
            temp = startCellPosition.y - finalYDownCount * distanceYCellToCell;
            finalYDownCount++;
        }
        while (temp > transform.position.y - (transform.localScale.y * 0.5f));

        // The four quadrant loops start at 1 so they exclude the axes; the axis loops after them
        // cover those, with the centre added once by the right-hand axis loop starting at 0.
        for (int i = 1; i < finalXCount - 1; i++)
        {
            for (int j = 1; j < finalYUpCount - 1; j++)
            {
                float buffx = startCellPosition.x + (i * distanceXCellToCell);
                float buffy = startCellPosition.y + (j * distanceYCellToCell);

                InsertPathNodeToList(new Vector2(buffx, buffy), allPathBlockList);
            }
        }

        for (int i = 1; i < finalXLeftCount - 1; i++)
        {
            for (int j = 1; j < finalYUpCount - 1; j++)
            {
                float buffx = startCellPosition.x - (i * distanceXCellToCell);
                float buffy = startCellPosition.y + (j * distanceYCellToCell);

                InsertPathNodeToList(new Vector2(buffx, buffy), allPathBlockList);
            }
        }

        for (int i = 1; i < finalXLeftCount - 1; i++)
        {
            for (int j = 1; j < finalYDownCount - 1; j++)
            {
                float buffx = startCellPosition.x - (i * distanceXCellToCell);
                float buffy = startCellPosition.y - (j * distanceYCellToCell);

                InsertPathNodeToList(new Vector2(buffx, buffy), allPathBlockList);
            }
        }

        for (int i = 1; i < finalXCount - 1; i++)
        {
            for (int j = 1; j < finalYDownCount - 1; j++)
            {
                float buffx = startCellPosition.x + (i * distanceXCellToCell);
                float buffy = startCellPosition.y - (j * distanceYCellToCell);

                InsertPathNodeToList(new Vector2(buffx, buffy), allPathBlockList);
            }
        }

        for (int i = 1; i < finalYUpCount - 1; i++)
        {
            float buffx = startCellPosition.x;
            float buffy = startCellPosition.y + (i * distanceYCellToCell);

            InsertPathNodeToList(new Vector2(buffx, buffy), allPathBlockList);
        }

        for (int i = 1; i < finalYDownCount - 1; i++)
        {
            float buffx = startCellPosition.x;
            float buffy = startCellPosition.y - (i * distanceYCellToCell);

            InsertPathNodeToList(new Vector2(buffx, buffy), allPathBlockList);
        }

        for (int i = 0; i < finalXCount - 1; i++)
        {
            float buffx = startCellPosition.x + (i * distanceXCellToCell);
            float buffy = startCellPosition.y;

            InsertPathNodeToList(new Vector2(buffx, buffy), allPathBlockList);
        }
        for (int i = 1; i < finalXLeftCount - 1; i++)
        {
            float buffx = startCellPosition.x - (i * distanceXCellToCell);
            float buffy = startCellPosition.y;

            InsertPathNodeToList(new Vector2(buffx, buffy), allPathBlockList);
        }

        // Linking runs only after every sample is inserted, because neighbours are found by key
        // lookup in the completed map.
        ConnectAllBlock(allPathBlockList, dicPathNodeUsedToVector);

        availablePathFind = true;
    }

    /// <summary>
    /// Fills rightAngleEdge as 0 right, 1 left, 2 up, 3 down, and DiagonalEdge as 0 up-right, 1
    /// up-left. Keys are tenths of a world unit, so neighbours are searched up to 8 key units
    /// sideways and 20 key units vertically.
    /// </summary>
    private void ConnectAllBlock(List<PathBlock> _refListBlocks, Dictionary<Vector2, PathBlock> _refPointsDic)
    {
        for (int i = 0; i < _refListBlocks.Count; i++)
        {
            #region 우, 좌 찾아주기
            // Each slot is set only while still null and j grows outward, so the nearest key in
            // that direction wins; a block 3 and 7 units to the right links to the one at 3.
            for (int j = 1; j < 9; j++)
            {
                if (_refPointsDic.ContainsKey(new Vector2(_refListBlocks[i].localPathPoint.x + j, _refListBlocks[i].localPathPoint.y)))
                {
                    if (_refListBlocks[i].rightAngleEdge[0] == null)
                        _refListBlocks[i].rightAngleEdge[0] = _refPointsDic
                                                            [new Vector2(_refListBlocks[i].localPathPoint.x + j, _refListBlocks[i].localPathPoint.y)];
                }

                if (_refPointsDic.ContainsKey(new Vector2(_refListBlocks[i].localPathPoint.x - j, _refListBlocks[i].localPathPoint.y)))
                {
                    if (_refListBlocks[i].rightAngleEdge[1] == null)
                        _refListBlocks[i].rightAngleEdge[1] = _refPointsDic
                                                            [new Vector2(_refListBlocks[i].localPathPoint.x - j, _refListBlocks[i].localPathPoint.y)];
                }
            }
            #endregion

            #region 윗, 아랫 찾아주기
            // Same nearest-first rule vertically, reaching further than the horizontal search.
            for (int k = 1; k < 21; k++)
            {
                if (_refPointsDic.ContainsKey(new Vector2(_refListBlocks[i].localPathPoint.x, _refListBlocks[i].localPathPoint.y + k)))
                {
                    if (_refListBlocks[i].rightAngleEdge[2] == null)
                        _refListBlocks[i].rightAngleEdge[2] = _refPointsDic
                                                            [new Vector2(_refListBlocks[i].localPathPoint.x, _refListBlocks[i].localPathPoint.y + k)];

                }
                if (_refPointsDic.ContainsKey(new Vector2(_refListBlocks[i].localPathPoint.x, _refListBlocks[i].localPathPoint.y - k)))
                {
                    if (_refListBlocks[i].rightAngleEdge[3] == null)
                        _refListBlocks[i].rightAngleEdge[3] = _refPointsDic
                                                            [new Vector2(_refListBlocks[i].localPathPoint.x, _refListBlocks[i].localPathPoint.y - k)];
                }
            }
            #endregion
        }

        #region 대각선 찾아주기
        // Diagonals are only looked for on blocks that have no upward neighbour.
        for (int i = 0; i < _refListBlocks.Count; i++)
        {
            for (int j = 1; j < 21; j++)
            {
                if (_refListBlocks[i].rightAngleEdge[2] == null)
                {
                    // Looks exactly 5 key units sideways, half a world unit. These slots are
                    // overwritten without a null check, so the match with the largest j, the
                    // highest one, is kept.
                    if (_refPointsDic.ContainsKey(new Vector2(_refListBlocks[i].localPathPoint.x + 5, _refListBlocks[i].localPathPoint.y + j)))
                    {
                        _refListBlocks[i].DiagonalEdge[0] = _refPointsDic[new Vector2(_refListBlocks[i].localPathPoint.x + 5, _refListBlocks[i].localPathPoint.y + j)];
                    }
                    if (_refPointsDic.ContainsKey(new Vector2(_refListBlocks[i].localPathPoint.x - 5, _refListBlocks[i].localPathPoint.y + j)))
                    {
                        _refListBlocks[i].DiagonalEdge[1] = _refPointsDic[new Vector2(_refListBlocks[i].localPathPoint.x - 5, _refListBlocks[i].localPathPoint.y + j)];
                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Classifies one sample: inside ground is dropped, ground within one vertical step below makes
    /// a ground block, and no ground below makes an entry in allNonePathBlockList.
    /// </summary>
    private void InsertPathNodeToList(Vector2 _point, List<PathBlock> _refBlock)
    {
        RaycastHit2D buff;
        // The ray's length is one vertical sampling step, so only ground within that distance
        // below the sample counts.
        buff = Physics2D.Raycast(_point, Vector2.down, distanceYCellToCell, (int)getLayerMaskInforms.forDefalutGround);
        if (!Physics2D.OverlapPoint(_point, (int)getLayerMaskInforms.forDefalutGround) && buff.transform != null)
        {
            PathBlock buffBlock = new PathBlock(_point);
            _refBlock.Add(buffBlock);
           
            // The key comes from where the ray hit, raised by 0.3, not from the sample itself.
            // Example: with standardPosition (0, 0) and a hit at (2.34, 1.0), the point becomes
            // (2.34, 1.3), giving key (23, 13) after scaling and truncation.
            _point = buff.point;
            _point.y += 0.3f;
            _point -= standardPosition;

            // The int cast truncates toward zero, so offsets of -0.25 and 0.25 give keys -2 and 2.
            _point.x = (int)(_point.x * 10);
            _point.y = (int)(_point.y * 10);

            buffBlock.localPathPoint = _point;

            // A repeated key keeps the first block in the map; the later block stays in
            // allPathBlockList and is still linked outward, but no other block can link to it.
            if (!dicPathNodeUsedToVector.ContainsKey(_point))
                dicPathNodeUsedToVector.Add(_point, buffBlock);
            return;
        }
        if (!Physics2D.OverlapPoint(_point, (int)getLayerMaskInforms.forDefalutGround) && buff.transform == null)
        {
            PathBlock node = new PathBlock(_point);
            allNonePathBlockList.Add(node);
        }
    }
    
    /// <summary>
    /// Breadth-first search from _targetBlock that sets each newly reached block's parentBlock to
    /// the block it was reached from, so parents point back toward the target. Every reached block
    /// is marked visited and also put in _storeQueue; the marks persist until reset, for example
    /// with PathListResourceClear.
    /// </summary>
    public void InsertInfoForFindPath(PathBlock _targetBlock, PathBlock _curBlock, Queue<PathBlock> _runQueue, Queue<PathBlock> _storeQueue)
    {
        _runQueue.Enqueue(_targetBlock);
        _storeQueue.Enqueue(_targetBlock);
        _targetBlock.isVisited = true;

        while (_runQueue.Count > 0)
        {
            PathBlock node = _runQueue.Dequeue();

            // Stops once the block with the same pathPoint as _curBlock is dequeued. If it is
            // never reached, the search covers everything reachable from the target.
            if (node.pathPoint == _curBlock.pathPoint)
                break;
            for (int i = 0; i < node.rightAngleEdge.Length; i++)
            {
                if (node.rightAngleEdge[i] != null)
                {
                    if (!node.rightAngleEdge[i].isVisited)
                    {
                        _runQueue.Enqueue(node.rightAngleEdge[i]);
                        _storeQueue.Enqueue(node.rightAngleEdge[i]);
                        node.rightAngleEdge[i].parentBlock = node;
                        node.rightAngleEdge[i].isVisited = true;
                    }
                }

                else
                {
                    // Where a direction has no straight neighbour, the diagonal slot with the same
                    // index is tried instead.
                    if (node.DiagonalEdge[i] != null)
                    {
                        if (!node.DiagonalEdge[i].isVisited)
                        {
                            _runQueue.Enqueue(node.DiagonalEdge[i]);
                            _storeQueue.Enqueue(node.DiagonalEdge[i]);
                            node.DiagonalEdge[i].parentBlock = node;
                            node.DiagonalEdge[i].isVisited = true;
                        }
                    }

                }
            }
        }
    }
    /// <summary>
    /// Follows parentBlock from _curBlock, so it needs InsertInfoForFindPath to have run with the
    /// same blocks. The queue receives _curBlock first and then each step toward the target, but
    /// not the target itself, whose parent is null. Example: cur to A to target enqueues cur and A.
    /// </summary>
    public void LetsFindPath(PathBlock _curBlock, Queue<PathBlock> _pathBlockQueue)
    {
        PathBlock buff = _curBlock;
        PathBlock parentPB = _curBlock.parentBlock;

        while (parentPB != null)
        {
            Debug.DrawRay(buff.pathPoint, Vector2.up * 0.5f, Color.green, 10);
            _pathBlockQueue.Enqueue(buff);
            buff = parentPB;
            parentPB = buff.parentBlock;
        }

        // When _curBlock's parent is the target itself, only _curBlock was queued, so the target
        // is appended to give two entries. If _curBlock has no parent, nothing is queued. The
        // check uses the queue's full count, so it assumes the queue arrived empty.
        if (_pathBlockQueue.Count == 1)
            _pathBlockQueue.Enqueue(buff);
    }
    /// <summary>
    /// Resets the search marks on every block in the list so the next search starts clean.
    /// </summary>
    public void PathListResourceClear(List<PathBlock> _refListBlocks)
    {
        for (int i = 0; i < _refListBlocks.Count; i++)
        {
            _refListBlocks[i].isVisited = false;
            _refListBlocks[i].parentBlock = null;
        }
    }
    /// <summary>
    /// Gives the caller new list and map containers holding the same block objects, so search marks
    /// set through the copies still land on this controller's blocks.
    /// </summary>
    public void CopyAllBlocksInformation(ref List<PathBlock> _refListBlocks, ref Dictionary<Vector2, PathBlock> _refPointsDic)
    {
        _refListBlocks = new List<PathBlock>(allPathBlockList);
        _refPointsDic = new Dictionary<Vector2, PathBlock>(dicPathNodeUsedToVector);
    }
    /// <summary>
    /// With _value 1 it walks the chain of right neighbours from _start, and with -1 the chain of
    /// left neighbours, returning true if _end is met. Any other value, or a missing first
    /// neighbour, returns false.
    /// </summary>
    public static bool IsTargetThereSameFlat(float _value, PathBlock _start, PathBlock _end)
    {
        if (_value == 1 && _start.rightAngleEdge[0] != null)
        {
            PathBlock buffBlock = _start.rightAngleEdge[0];
            while (buffBlock != null)
            {
                if (_end == buffBlock)
                    return true;
                buffBlock = buffBlock.rightAngleEdge[0];
            }
        }
        else if(_value == -1 && _start.rightAngleEdge[1] != null)
        {
            PathBlock buffBlock = _start.rightAngleEdge[1];
            while (buffBlock != null)
            {
                if (_end == buffBlock)
                    return true;
                buffBlock = buffBlock.rightAngleEdge[1];
            }
        }
        return false;
    }
    public static bool IsPointInPathBox(Vector2 _point, GraphPathFindObjectController _controller)
    {
        Vector2 differenceVector;
        differenceVector = _point - (Vector2)_controller.transform.position;
        // The box is centred on the position and sized by localScale, ignoring rotation. The test
        // is strict: with scale (4, 2), x offset 1.9 is inside and 2.0 is not.
        if (Mathf.Abs(differenceVector.x) < _controller.transform.localScale.x * 0.5 && Mathf.Abs(differenceVector.y) < _controller.transform.localScale.y * 0.5)
            return true;
        return false;
    }
    /// <summary>
    /// Converts a world point to a ground key the same way InsertPathNodeToList does, but without
    /// the 0.3 raise. It returns the exact key's block if present, otherwise the first block found
    /// in the offset scan, or null.
    /// </summary>
    public PathBlock SearchClosedPathNodeOnFoot(Dictionary<Vector2, PathBlock> _refPointsDic, Vector2 _point, int _maxXKey, int _maxYkey)
    {
        Vector2 standaradPosition = standardPosition;
        _point -= standaradPosition;
        _point.x = (int)(_point.x * 10);
        _point.y = (int)(_point.y * 10);
        
        if (_refPointsDic.ContainsKey(new Vector2(_point.x, _point.y)))
        {
            return _refPointsDic
                [new Vector2(_point.x, _point.y)];
        }

        // Only offsets with both i and j at least 1 are tried, in the order up-right, down-left,
        // down-right, up-left for each (i, j), with i in the outer loop. So the first match need
        // not be the nearest, and keys on the same row or column as the query are never returned.
        for (int i = 1; i < _maxXKey; i++)
        {
            for (int j = 1; j < _maxYkey; j++)
            {
                if (_refPointsDic.ContainsKey(new Vector2(_point.x + i, _point.y + j)))
                    return _refPointsDic
                        [new Vector2(_point.x + i, _point.y + j)];
                if (_refPointsDic.ContainsKey(new Vector2(_point.x - i, _point.y - j)))
                    return _refPointsDic
                        [new Vector2(_point.x - i, _point.y - j)];
                if (_refPointsDic.ContainsKey(new Vector2(_point.x + i, _point.y - j)))
                    return _refPointsDic
                        [new Vector2(_point.x + i, _point.y - j)];
                if (_refPointsDic.ContainsKey(new Vector2(_point.x - i, _point.y + j)))
                    return _refPointsDic
                        [new Vector2(_point.x - i, _point.y + j)];
            }
        }
        return null;
    }

    /// <summary>
    /// Builds the air grid with one-unit spacing around the transform position; each node's key is
    /// its integer offset, passed to MakePathEdge along with its world point.
    /// </summary>
    private void InitizPathSearchOnAir()
    {
        #region 루프 사이즈 구해서 시작점 포인트 구하기
        int finalXCount = 1, finalYUpCount = 1, finalXLeftCount = 1, finalYDownCount = 1;
        float temp;

        do
        {
            temp = transform.position.x + finalXCount * cellWirth;
            finalXCount++;
        }
        while (temp < transform.position.x + (transform.localScale.x * 0.5f));

        do
        {
            temp = transform.position.x - finalXLeftCount * cellWirth;
            finalXLeftCount++;
        }
        while (temp > transform.position.x - (transform.localScale.x * 0.5f));

        do
        {
            temp = transform.position.y + finalYUpCount * cellWirth;
            finalYUpCount++;
        }
        while (temp < transform.position.y + (transform.localScale.y * 0.5f));

        do
        {
            temp = transform.position.y - finalYDownCount * cellWirth;
            finalYDownCount++;
        }
        while (temp > transform.position.y - (transform.localScale.y * 0.5f));
        #endregion

        float PosX = transform.position.x;
        float PosY = transform.position.y;
        // The centre node (0, 0) is created once here, so the quadrant and axis loops below all
        // start at 1.
        MakePathEdge(0, 0, new Vector2(PosX, PosY), this);
        Debug.DrawRay(new Vector2(PosX, PosY), Vector2.up * 0.01f, Color.blue, 10);
        for (int i = 1; i < finalXCount - 1; i++)
        {
            for (int j = 1; j < finalYUpCount - 1; j++)
            {
                float buffx = transform.position.x + (i * cellWirth);
                float buffy = transform.position.y + (j * cellWirth);

                MakePathEdge(i, j, new Vector2(buffx, buffy), this);
                Debug.DrawRay(new Vector2(buffx, buffy), Vector2.up * 0.01f, Color.blue, 10);
            }
        }

        for (int i = 1; i < finalXCount - 1; i++)
        {
            for (int j = 1; j < finalYDownCount - 1; j++)
            {
                float buffx = transform.position.x + (i * cellWirth);
                float buffy = transform.position.y - (j * cellWirth);

                MakePathEdge(i, -j, new Vector2(buffx, buffy), this);
                Debug.DrawRay(new Vector2(buffx, buffy), Vector2.up * 0.01f, Color.blue, 10);
            }
        }


        for (int i = 1; i < finalXLeftCount - 1; i++)
        {
            for (int j = 1; j < finalYUpCount - 1; j++)
            {
                float buffx = transform.position.x - (i * cellWirth);
                float buffy = transform.position.y + (j * cellWirth);

                MakePathEdge(-i, j, new Vector2(buffx, buffy), this);
                Debug.DrawRay(new Vector2(buffx, buffy), Vector2.up * 0.01f, Color.blue, 10);
            }
        }
        for (int i = 1; i < finalXLeftCount - 1; i++)
        {
            for (int j = 1; j < finalYDownCount - 1; j++)
            {
                float buffx = transform.position.x - (i * cellWirth);
                float buffy = transform.position.y - (j * cellWirth);

                MakePathEdge(-i, -j, new Vector2(buffx, buffy), this);
                Debug.DrawRay(new Vector2(buffx, buffy), Vector2.up * 0.01f, Color.blue, 10);
            }
        }

        for (int i = 1; i < finalXCount - 1; i++)
        {
            float buffx = transform.position.x + (i * cellWirth);
            float buffy = transform.position.y;

            MakePathEdge(i, 0, new Vector2(buffx, buffy), this);
            Debug.DrawRay(new Vector2(buffx, buffy), Vector2.up * 0.01f, Color.blue, 10);
        }
        for (int i = 1; i < finalXLeftCount - 1; i++)
        {
            float buffx = transform.position.x - (i * cellWirth);
            float buffy = transform.position.y;

            MakePathEdge(-i, 0, new Vector2(buffx, buffy), this);
            Debug.DrawRay(new Vector2(buffx, buffy), Vector2.up * 0.01f, Color.blue, 10);
        }
        for (int i = 1; i < finalYUpCount - 1; i++)
        {
            float buffx = transform.position.x;
            float buffy = transform.position.y + (i * cellWirth);

            MakePathEdge(0, i, new Vector2(buffx, buffy), this);
            Debug.DrawRay(new Vector2(buffx, buffy), Vector2.up * 0.01f, Color.blue, 10);
        }

        for (int i = 1; i < finalYUpCount - 1; i++)
        {
            float buffx = transform.position.x;
            float buffy = transform.position.y - (i * cellWirth);

            MakePathEdge(0, -i, new Vector2(buffx, buffy), this);
            Debug.DrawRay(new Vector2(buffx, buffy), Vector2.up * 0.01f, Color.blue, 10);
        }

        // Links are made after every node exists, since neighbours are found by key in
        // dicPathEdgeonCost.
        ConnectAllPathEdge(listPathEdge, dicPathEdgeonCost);

        // Sorting only reorders listPathEdge; links and the key map keep referring to the same
        // nodes.
        MergeSort(0, listPathEdge.Count - 1, listPathEdge);
    }

    /// <summary>
    /// Links each air node to the nodes one key away: right, left, up, down in slots 0 to 3,
    /// matching the ground graph's order. Cells skipped for being inside ground have no key, so
    /// their neighbours get no link in that direction.
    /// </summary>
    private static void ConnectAllPathEdge(List<PathEdge> _list, Dictionary<Vector2, PathEdge> _dictionary)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            Vector2 buffVector;

            buffVector = _list[i].costVector + Vector2.right;
            buffVector.x = (int)buffVector.x;
            buffVector.y = (int)buffVector.y;
            if (_dictionary.ContainsKey(buffVector))
            {
                _list[i].rightAngleEdge[0] = _dictionary[buffVector];
            }


            buffVector = _list[i].costVector + Vector2.left;
            buffVector.x = (int)buffVector.x;
            buffVector.y = (int)buffVector.y;
            if (_dictionary.ContainsKey(buffVector))
            {
                _list[i].rightAngleEdge[1] = _dictionary[buffVector];
            }


            buffVector = _list[i].costVector + Vector2.up;
            buffVector.x = (int)buffVector.x;
            buffVector.y = (int)buffVector.y;
            if (_dictionary.ContainsKey(buffVector))
            {
                _list[i].rightAngleEdge[2] = _dictionary[buffVector];
            }


            buffVector = _list[i].costVector + Vector2.down;
            buffVector.x = (int)buffVector.x;
            buffVector.y = (int)buffVector.y;
            if (_dictionary.ContainsKey(buffVector))
            {
                _list[i].rightAngleEdge[3] = _dictionary[buffVector];
            }
        }
    }
    private static void MakePathEdge(int _ihat, int _jhat, Vector2 _point, GraphPathFindObjectController testController)
    {
        // Points inside ground get no node, leaving a hole in the grid.
        if (Physics2D.OverlapPoint(_point, (int)getLayerMaskInforms.forDefalutGround))
        {
            return;
        }
        else
        {
            PathEdge node = new PathEdge(_point);

            node.i_hat = _ihat; node.j_hat = _jhat;
            node.costVector = new Vector2(_ihat, _jhat);
            // Squared distance from the controller position, truncated to int; a node at offset
            // (3, 4) gets 25.
            node.costForOPoint = (int)Vector2.SqrMagnitude(_point -
                   (Vector2)testController.transform.position);

            // The eight probes together cover all eight surrounding cells, one unit away.
            // closedWallLevel is 1 if any of them is inside ground and 0 otherwise.
            if (Physics2D.OverlapPoint
                (_point + Vector2.right, (int)getLayerMaskInforms.forDefalutGround))
            {
                node.closedWallLevel = 1;

            }
            else if (Physics2D.OverlapPoint
                (_point + Vector2.left, (int)getLayerMaskInforms.forDefalutGround))
            {
                node.closedWallLevel = 1;
            }
            else if (Physics2D.OverlapPoint
                (_point + Vector2.up, (int)getLayerMaskInforms.forDefalutGround))
            {
                node.closedWallLevel = 1;
            }
            else if (Physics2D.OverlapPoint
                (_point + Vector2.down, (int)getLayerMaskInforms.forDefalutGround))
            {
                node.closedWallLevel = 1;
            }
            else if (Physics2D.OverlapPoint
                (_point + Vector2.one, (int)getLayerMaskInforms.forDefalutGround))
            {
                node.closedWallLevel = 1;
            }
            else if (Physics2D.OverlapPoint
                (_point + -Vector2.one, (int)getLayerMaskInforms.forDefalutGround))
            {
                node.closedWallLevel = 1;
            }
            else if (Physics2D.OverlapPoint
                (_point + Vector2.right + Vector2.down, (int)getLayerMaskInforms.forDefalutGround))
            {
                node.closedWallLevel = 1;
            }
            else if (Physics2D.OverlapPoint
                (_point + Vector2.left + Vector2.up, (int)getLayerMaskInforms.forDefalutGround))
            {
                node.closedWallLevel = 1;
            }
            else
                node.closedWallLevel = 0;

            // Dictionary.Add throws on a repeated key, so each (i, j) must be produced only once.
            testController.dicPathEdgeonCost.Add(node.costVector, node);
            testController.listPathEdge.Add(node);
        }
    }
    /// <summary>
    /// Rounds the world offset from _stndrPoint to the nearest grid key; an offset of (2.4, -0.6)
    /// gives (2, -1). Keys are offsets from the controller position, so _stndrPoint must be that
    /// position for a match. It returns null for cells skipped as ground or outside the grid.
    /// </summary>
    public static PathEdge SearchClosedPathNodeOnAir(Dictionary<Vector2, PathEdge> _dictnry, Vector2 _stndrPoint, Vector2 _curPoint)
    {
        Vector2 differ = _curPoint - _stndrPoint;

        int a = Mathf.RoundToInt(differ.x / cellWirth);
        int b = Mathf.RoundToInt(differ.y / cellWirth);
        if (_dictnry.ContainsKey(new Vector2(a, b)))
        {
            return _dictnry[new Vector2(a, b)];
        }
        return null;
    }
    /// <summary>
    /// Breadth-first search over the whole reachable grid from _startNode; it does not stop at the
    /// target. A neighbour is entered only if unvisited and its closedWallLevel is at most
    /// _closedWallLevel, except that the target node is entered regardless of its level. Parents
    /// point back toward the start, and every reached node goes into _accessedqueue for
    /// ClearAccessedPathEdge.
    /// </summary>
    public static void StartBFSForPathEdge(PathEdge _startNode, PathEdge _targetNode, Queue<PathEdge> _queue, Queue<PathEdge> _accessedqueue, int _closedWallLevel)
    {
        _queue.Enqueue(_startNode);
        _accessedqueue.Enqueue(_startNode);
        _startNode.isVisited = true;

        while (_queue.Count > 0)
        {
            PathEdge PE = _queue.Dequeue();

            for (int i = 0; i < PE.rightAngleEdge.Length; i++)
            {
                if (PE.rightAngleEdge[i] != null)
                {
                    if (!PE.rightAngleEdge[i].isVisited && PE.rightAngleEdge[i].closedWallLevel <= _closedWallLevel)
                    {
                        _queue.Enqueue(PE.rightAngleEdge[i]);
                        _accessedqueue.Enqueue(PE.rightAngleEdge[i]);
                        PE.rightAngleEdge[i].parentEdge = PE;
                        PE.rightAngleEdge[i].isVisited = true;
                    }
                    else if ((_targetNode == PE.rightAngleEdge[i]) && !PE.rightAngleEdge[i].isVisited)
                    {
                        _queue.Enqueue(PE.rightAngleEdge[i]);
                        _accessedqueue.Enqueue(PE.rightAngleEdge[i]);
                        PE.rightAngleEdge[i].parentEdge = PE;
                        PE.rightAngleEdge[i].isVisited = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Pushes from the given node back along parentEdge onto a stack, so popping yields the path
    /// from next to the start out to that node. Example: start to A to target pushes target then A,
    /// and pops give A, then target.
    /// </summary>
    public static void TraceParentEdge(PathEdge _node, Stack<PathEdge> _resultQueue)
    {
        PathEdge bptPE = _node;
        PathEdge parentPE = _node.parentEdge;

        while (parentPE != null)
        {
            Debug.DrawRay(bptPE.pathPoint, Vector2.up * 0.2f, Color.green, 1);
            _resultQueue.Push(bptPE);
            bptPE = parentPE;
            parentPE = bptPE.parentEdge;
        }

        // When the node is adjacent to the start, only it was pushed, so the start is pushed too
        // and pops give start, then target. A node with no parent pushes nothing.
        if (_resultQueue.Count == 1)
            _resultQueue.Push(bptPE);
    }
    /// <summary>
    /// Resets exactly the nodes one search reached and empties the queue, so it must get that
    /// search's _accessedqueue before the next search.
    /// </summary>
    public static void ClearAccessedPathEdge(Queue<PathEdge> _queue)
    {
        int loopValue = _queue.Count;
        for (int i = 0; i < loopValue; i++)
        {
            PathEdge bPE = _queue.Dequeue();
            bPE.parentEdge = null;
            bPE.isVisited = false;
        }
    }

    /// <summary>
    /// Recursive merge sort over the inclusive range; it sorts by costForOPoint in descending
    /// order. An empty list passes (0, -1) and returns immediately.
    /// </summary>
    private static void MergeSort(int _valueTp1, int _valueTp2, List<PathEdge> _list)
    {
        int middle = (_valueTp1 + _valueTp2) / 2;
        if (_valueTp1 >= _valueTp2) return;
        MergeSort(_valueTp1, middle, _list);
        MergeSort(middle + 1, _valueTp2, _list);
        Merge(_valueTp1, _valueTp2, _list);
    }

    /// <summary>
    /// One buffer shared by every controller; each merge fills it and clears it, so it must be
    /// empty when a merge begins.
    /// </summary>
    private static List<PathEdge> listForSort = new List<PathEdge>();
    private static void Merge(int _valueTp1, int _valueTp2, List<PathEdge> _list)
    {
        int i = _valueTp1;
        int middle = (_valueTp1 + _valueTp2) / 2;
        int m = middle + 1;
        if (_valueTp1 >= _valueTp2) return;

        while (i <= middle && m <= _valueTp2)
        {
            // Taking the larger cost first gives descending order; on a tie the right half's
            // element goes first, so equal costs may change order. Example: halves [1] and [5]
            // merge to [5, 1].
            if (_list[i].costForOPoint > _list[m].costForOPoint)
            {
                listForSort.Add(_list[i]);
                i++;
            }
            else if (_list[i].costForOPoint <= _list[m].costForOPoint)
            {
                listForSort.Add(_list[m]);
                m++;
            }
        }

        for (int k = i; k <= middle; k++)
            listForSort.Add(_list[k]);
        for (int k = m; k <= _valueTp2; k++)
            listForSort.Add(_list[k]);
        // Copies the merged run back over the same range; middle is computed as in MergeSort, so
        // both agree on where the halves split.
        for (int k = 0; k < listForSort.Count; k++)
            _list[_valueTp1 + k] = listForSort[k];

        listForSort.Clear();
    }
}
