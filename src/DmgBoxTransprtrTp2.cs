/*
 * Rectangular area that damages the player at an interval while the player's position is inside
 * it. Update multiplies each inspector corner by the full world scale, so the box grows and flips
 * with the object. It then rotates the corners by the transform's right and up axes, moves them to
 * its position and builds edge vectors from corner 0 for IsPlayerInBox. Hits deal the damage value
 * and are spaced by the knockBack value in seconds.
 */
using UnityEngine;

public class DmgBoxTransprtrTp2 : MonoBehaviour, IdamageBox
{
    /// <summary>
    /// Seconds since the last hit. It keeps running while the player is outside, so re-entering
    /// after the interval hits immediately.
    /// </summary>
    private float curTime;
    public float damage
    {
        get => curDamage;
        set => curDamage = value;
    }
    public float knockBack
    {
        get => curKnockBack;
        set => curKnockBack = value;
    }
    private float curDamage;
    private float curKnockBack;
    /// <summary>
    /// Allocated in Start and overwritten each frame from the inspector corner fields.
    /// </summary>
    private Vector2[] pointsEdge;
    public Vector2 pointEdgeTp1;
    public Vector2 pointEdgeTp2;
    public Vector2 pointEdgeTp3;
    public Vector2 pointEdgeTp4;
    private Vector2[] ConvertedPoints = new Vector2[4];
    private Vector2[] localVector = new Vector2[3];

    public void Start()
    {
        pointsEdge = new Vector2[] { pointEdgeTp1, pointEdgeTp2, pointEdgeTp3, pointEdgeTp4 };
    }

    private void OnEnable()
    {
    }

    public void Update()
    {
        curTime += Time.deltaTime;

        Vector2 BasisTp1 = (Vector2)transform.right;
        Vector2 BasisTp2 = (Vector2)transform.up;

        // Scaling from the inspector values each frame avoids compounding. For example, corner
        // (1,0.5) with world scale (2,-1) becomes (2,-0.5).
        pointsEdge[0] = new Vector2(pointEdgeTp1.x * transform.lossyScale.x, pointEdgeTp1.y * transform.lossyScale.y);
        pointsEdge[1] = new Vector2(pointEdgeTp2.x * transform.lossyScale.x, pointEdgeTp2.y * transform.lossyScale.y);
        pointsEdge[2] = new Vector2(pointEdgeTp3.x * transform.lossyScale.x, pointEdgeTp3.y * transform.lossyScale.y);
        pointsEdge[3] = new Vector2(pointEdgeTp4.x * transform.lossyScale.x, pointEdgeTp4.y * transform.lossyScale.y);

        for (int k = 0; k < pointsEdge.Length; k++)
        {
            Vector2 newPoint = DmgAreaCombineHandler.ReturnLinearTransform(BasisTp1, BasisTp2, pointsEdge[k]);
            ConvertedPoints[k] = newPoint + (Vector2)transform.position;
        }
        for (int k = 0; k < localVector.Length; k++)
        {
            // Edge vectors from corner 0 to corners 1, 2 and 3, which IsPlayerInBox reads through
            // the field.
            localVector[k] = ConvertedPoints[k + 1] - ConvertedPoints[0];
        }


        if (IsPlayerInBox())
        {
            // knockBack is read as the hit interval: with 1, the player loses curDamage once per
            // second while inside.
            if (curTime >= curKnockBack)
            {
                curTime = 0;
                UnionFactorRead.player.GetComponent<HitSensor>().Hit(curDamage, 0f, true);
            }

        }
    }

    private void OnDrawGizmos()
    {
        // Shadows the field so editor drawing runs before Start and never alters the runtime copy.
        // Red rays show the scaled but unrotated corners, blue rays the rotated ones.
        Vector2[] pointsEdge = new Vector2[] { pointEdgeTp1, pointEdgeTp2, pointEdgeTp3, pointEdgeTp4 };

        #region 코드 내에서 행렬 값을 수정하기 때문에, 원본을 변경하지 않도록 무조건 넣어야함.
        pointsEdge[0] = new Vector2(pointEdgeTp1.x * transform.lossyScale.x, pointEdgeTp1.y * transform.lossyScale.y);
        pointsEdge[1] = new Vector2(pointEdgeTp2.x * transform.lossyScale.x, pointEdgeTp2.y * transform.lossyScale.y);
        pointsEdge[2] = new Vector2(pointEdgeTp3.x * transform.lossyScale.x, pointEdgeTp3.y * transform.lossyScale.y);
        pointsEdge[3] = new Vector2(pointEdgeTp4.x * transform.lossyScale.x, pointEdgeTp4.y * transform.lossyScale.y);

        Gizmos.color = Color.red;
        Vector2 pointWorld1 = pointsEdge[0] + (Vector2)transform.position;
        Vector2 pointWorld2 = pointsEdge[1] + (Vector2)transform.position;
        Vector2 pointWorld3 = pointsEdge[2] + (Vector2)transform.position;
        Vector2 pointWorld4 = pointsEdge[3] + (Vector2)transform.position;

        Gizmos.DrawRay(pointWorld1, (Vector2)transform.position - pointWorld1);
        Gizmos.DrawRay(pointWorld2, (Vector2)transform.position - pointWorld2);
        Gizmos.DrawRay(pointWorld3, (Vector2)transform.position - pointWorld3);
        Gizmos.DrawRay(pointWorld4, (Vector2)transform.position - pointWorld4);

        Vector2 BasisTp1 = (Vector2)transform.right;
        Vector2 BasisTp2 = (Vector2)transform.up;

        Vector2 newPoint1 = DmgAreaCombineHandler.ReturnLinearTransform(BasisTp1, BasisTp2, pointsEdge[0]);
        Vector2 newPoint2 = DmgAreaCombineHandler.ReturnLinearTransform(BasisTp1, BasisTp2, pointsEdge[1]);
        Vector2 newPoint3 = DmgAreaCombineHandler.ReturnLinearTransform(BasisTp1, BasisTp2, pointsEdge[2]);
        Vector2 newPoint4 = DmgAreaCombineHandler.ReturnLinearTransform(BasisTp1, BasisTp2, pointsEdge[3]);

        newPoint1 += (Vector2)transform.position;
        newPoint2 += (Vector2)transform.position;
        newPoint3 += (Vector2)transform.position;
        newPoint4 += (Vector2)transform.position;

        Gizmos.color = Color.blue;//변환된 값.
        Gizmos.DrawRay(newPoint1, (Vector2)transform.position - newPoint1);
        Gizmos.DrawRay(newPoint2, (Vector2)transform.position - newPoint2);
        Gizmos.DrawRay(newPoint3, (Vector2)transform.position - newPoint3);
        Gizmos.DrawRay(newPoint4, (Vector2)transform.position - newPoint4);
        #endregion
    }

    /// <summary>
    /// The player counts as inside when the offset from corner 0 projects onto every edge vector
    /// with a ratio, dot product over squared length, between 0 and 1. For example, edge (4,0) and
    /// offset (1,2) give 4/16 = 0.25, which passes for that edge.
    /// </summary>
    private bool IsPlayerInBox()
    {
        #region 
        //ConvertedPoints : 기준 포인트 이동된 후 점 3개 정보.
        //localVector : 이동 위치값을 반영한 로컬 좌표
        Vector2 pToArbitPoint = (Vector2)UnionFactorRead.getPlayerPosition
            - ConvertedPoints[0];

        //1단계 : 내부 내적 값이 양수면 충돌 처리
        for (int i = 0; i < localVector.Length; i++)
        {
            if (Mathf.Sign(DmgAreaCombineHandler.CalculateInnerProduct(pToArbitPoint,
                localVector[i])) == -1f)
            {
                return false;
            }
        }

        //2단계 : 내적 값이 0보다 크거나 같고, 1보다 작거나 같아야 함.
        for (int i = 0; i < localVector.Length; i++)
        {
            float ratio = DmgAreaCombineHandler.CalculateInnerProduct(pToArbitPoint, localVector[i])
                / DmgAreaCombineHandler.CalculateInnerProduct(localVector[i], localVector[i]);

            if (ratio < 0 || ratio > 1f)
            {
                return false;
            }
        }
        return true;
        #endregion
    }

    /// <summary>
    /// Computes basisTp1 × x + basisTp2 × y. With right (1,0) and up (0,1), meaning no rotation,
    /// any point is returned unchanged.
    /// </summary>
    public static Vector2 ReturnLinearTransform(Vector2 _basisTp1, Vector2 _basisTp2, Vector2 _point)
    {
        float x_ = (_basisTp1.x * _point.x) + (_basisTp2.x * _point.y);
        float y_ = (_basisTp1.y * _point.x) + (_basisTp2.y * _point.y);

        return new Vector2(x_, y_);
    }

    public void OnDestroy()
    {
        pointsEdge = null;
    }
}
