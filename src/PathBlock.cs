/*
 * Node of a grid path graph: a point, links to neighbours in four straight and four diagonal
 * directions, a visited flag and a parent link.
 */
using UnityEngine;

public class PathBlock
{ 
    public Vector2 pathPoint;
    public Vector2 localPathPoint;
    public int index;
    public bool isVisited = false;
    public PathBlock parentBlock;

    /// <summary>
    /// Slots stay null where no neighbour is assigned.
    /// </summary>
    public PathBlock[] rightAngleEdge = new PathBlock[4]; //[0] : +x , [1] : +y, [2] : -x, [3] : -y
    public PathBlock[] DiagonalEdge = new PathBlock[4]; //[0] : ++ , [1] : +-, [2] : --, [3] : -+

    public PathBlock(Vector2 _point)
    {
        pathPoint = _point;
    }
}
