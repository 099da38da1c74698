/*
 * Grid node that adds grid indices, a cost vector, a cost value and a wall level to the visit flag
 * and parent link, with four straight-direction neighbours.
 */
using UnityEngine;

public class PathEdge
{
    public int i_hat;
    public int j_hat;
    public Vector2 pathPoint;
    public Vector2 costVector;
    public bool isVisited = false;
    public int costForOPoint;
    public int closedWallLevel = 0;
    public PathEdge parentEdge;

    public PathEdge[] rightAngleEdge = new PathEdge[4]; //[0] : +x , [1] : +y, [2] : -x, [3] : -y

    public PathEdge(Vector2 _point)
    {
        pathPoint = _point;
    }
}
