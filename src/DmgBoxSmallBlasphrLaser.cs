/*
 * Rotatable rectangular laser area that repeatedly damages the player while the player's position
 * lies inside it. Each frame, Update turns the four local corner offsets into world points using
 * the transform's right and up axes plus its position, then stores edge vectors from corner 0 for
 * IsPlayerInBox. Hits are spaced by the knockBack value, read as seconds. OnEnable places the
 * laser at a random x between minX and maxX.
 */
using UnityEngine;

public class DmgBoxSmallBlasphrLaser : MonoBehaviour, IdamageBox
{
    [SerializeField]
    private float minX, maxX;
    /// <summary>
    /// Seconds since the last hit. It keeps growing while the player is outside, so the first
    /// contact after a gap hits at once.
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
    /// Working copy of the four inspector corners, created in Start and refreshed every Update so
    /// that runtime edits to the corner fields take effect.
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
        transform.position = new Vector2(Random.Range(minX, maxX), transform.position.y);
    }

    public void Update()
    {
        curTime += Time.deltaTime;

        Vector2 BasisTp1 = (Vector2)transform.right;
        Vector2 BasisTp2 = (Vector2)transform.up;

        pointsEdge[0] = pointEdgeTp1;
        pointsEdge[1] = pointEdgeTp2;
        pointsEdge[2] = pointEdgeTp3;
        pointsEdge[3] = pointEdgeTp4;

        // Skips all work when corner 0 lies within 1 unit of corner 1 or corner 2. The distances
        // are measured on the unrotated local offsets.
        if (Vector2.Distance(pointsEdge[0], pointsEdge[1]) < 1f
            || Vector2.Distance(pointsEdge[0], pointsEdge[2]) < 1f)
        {
            return;
        }

        for (int k = 0; k < pointsEdge.Length; k++)
        {
            Vector2 newPoint = DmgAreaCombineHandler.ReturnLinearTransform(BasisTp1, BasisTp2, pointsEdge[k]);
            ConvertedPoints[k] = newPoint + (Vector2)transform.position;
        }
        for (int k = 0; k < localVector.Length; k++)
        {
            localVector[k] = ConvertedPoints[k + 1] - ConvertedPoints[0];
        }

        if (IsPlayerInBox())
        {
            // curKnockBack acts as the hit interval: with 0.5, the player takes curDamage at most
            // every half second while inside.
            if (curTime >= curKnockBack)
            {
                curTime = 0;
                UnionFactorRead.player.GetComponent<HitSensor>().Hit(curDamage, 0f, true);
            }
        }
    }

    private void OnDrawGizmos()
    {
        // This local array shadows the field, so editor drawing works even before Start has run
        // and never touches the runtime copy. Red rays run from the unrotated corners to the
        // center, blue rays from the rotated ones.
        Vector2[] pointsEdge = new Vector2[] { pointEdgeTp1, pointEdgeTp2, pointEdgeTp3, pointEdgeTp4 };

        #region 코드 내에서 헝렬 값을 수정하기 때문에, 원본을 변경하지 않도록 무조건 넣어야함.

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
    /// Projects the player's offset from corner 0 onto each edge vector, and the player counts as
    /// inside only when every ratio (dot product over squared edge length) lies between 0 and 1.
    /// Mathf.Sign returns 1 for zero, so a player exactly on an edge line passes the first check.
    /// </summary>
    private bool IsPlayerInBox()
    {
        #region 해결사항: 프로그램 특성에 따라 박스 회전하면 충돌 처리하지 못하는 문제
        //ConvertedPoints : 기준 포인트 이동된 후 점 3개 정보
        //localVector : 이동 위치값을 반영한 로컬 좌표
        Vector2 pToArbitPoint = (Vector2)UnionFactorRead.getPlayerPosition
            - ConvertedPoints[0];

        //1단계 : 내부 내적 값이 양수면 충돌 처리.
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
    /// Multiplies the point by the matrix whose columns are the two basis vectors. With right (0,1)
    /// and up (-1,0), a 90° turn, the point (2,1) becomes (-1,2).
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
