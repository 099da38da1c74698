/*
 * Rectangular contact area that damages and knocks back the player while the player's position is
 * inside it, at most once every 0.3 seconds. Update mirrors the four inspector corners by the sign
 * of the world scale and rotates them with the transform's right and up axes. It then offsets them
 * by the transform's position and builds edge vectors from corner 0 for IsPlayerInBox. Damage and
 * knockback are both computed from AniCtrlScriptTransptr.dmgRatioColForplayer. OnDrawGizmos draws
 * the same corners in the editor.
 */
using UnityEngine;

public class DmgBoxTransprtrTp1 : MonoBehaviour, IdamageBox
{
    /// <summary>
    /// Seconds since the last hit. It keeps running while the player is outside, so the first
    /// contact after a pause hits immediately.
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
    private Vector2[] pointsEdge;
    public Vector2 pointEdgeTp1;
    public Vector2 pointEdgeTp2;
    public Vector2 pointEdgeTp3;
    public Vector2 pointEdgeTp4;
    private Vector2[] ConvertedPoints = new Vector2[4];
    private Vector2[] localVector = new Vector2[3];

    /// <summary>
    /// Only the sign of the world scale is used, so a flipped object mirrors the box while its size
    /// stays at the inspector values. Mathf.Sign gives 1 for a zero scale.
    /// </summary>
    private float getSignScaleX => Mathf.Sign(transform.lossyScale.x);
    private float getSignScaleY => Mathf.Sign(transform.lossyScale.y);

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

        // Rebuilt from the inspector values every frame so mirroring follows the current scale
        // without compounding. For example, corner (2,1) with scale (-3,1) becomes (-2,1).
        pointsEdge[0] = new Vector2(pointEdgeTp1.x * getSignScaleX, pointEdgeTp1.y * getSignScaleY);
        pointsEdge[1] = new Vector2(pointEdgeTp2.x * getSignScaleX, pointEdgeTp2.y * getSignScaleY);
        pointsEdge[2] = new Vector2(pointEdgeTp3.x * getSignScaleX, pointEdgeTp3.y * getSignScaleY);
        pointsEdge[3] = new Vector2(pointEdgeTp4.x * getSignScaleX, pointEdgeTp4.y * getSignScaleY);

        for (int k = 0; k < pointsEdge.Length; k++)
        {
            Vector2 newPoint = DmgAreaCombineHandler.ReturnLinearTransform(BasisTp1, BasisTp2, pointsEdge[k]);
            ConvertedPoints[k] = newPoint + (Vector2)transform.position;
        }
        for (int k = 0; k < localVector.Length; k++)
        {
            // Edge vectors from corner 0 to corners 1, 2 and 3, shared with IsPlayerInBox through
            // the field.
            localVector[k] = ConvertedPoints[k + 1] - ConvertedPoints[0];
        }


        if (IsPlayerInBox())
        {
            if (curTime >= 0.3f)
            {
                curTime = 0;

                // Side of the player relative to the box, +1 or -1. A player at exactly the same x
                // counts as +1 and is pushed right.
                float playerDirfig = Mathf.Sign(UnionFactorRead.player.transform.position.x - transform.position.x);
                // Normalizing (±3,3) gives about (±0.71,0.71), a 45° push up and away from the
                // box's x position.
                var knockIntsForce = new Vector2(3 * playerDirfig, 3).normalized;

                // Damage is 10 × the ratio, capped at 70, while the knockback force below uses the
                // uncapped product. A ratio of 8 gives 70 damage and a force of 80.
                var dmgForceBoss = 10 * AniCtrlScriptTransptr.dmgRatioColForplayer;
                if (dmgForceBoss > 70)
                {
                    dmgForceBoss = 70;
                }
                UnionFactorRead.player.GetComponent<HitSensor>().KnockBack(knockIntsForce, 10 * (AniCtrlScriptTransptr.dmgRatioColForplayer));
                UnionFactorRead.player.GetComponent<HitSensor>().Hit(dmgForceBoss, 0f, true);
            }

        }
    }

    private void OnDrawGizmos()
    {
        // This local copy shadows the field, so editor drawing works before Start and leaves the
        // runtime array untouched. Red rays show the mirrored but unrotated corners, blue rays the
        // rotated ones.
        Vector2[] pointsEdge = new Vector2[] { pointEdgeTp1, pointEdgeTp2, pointEdgeTp3, pointEdgeTp4 };

        #region 코드 내에서 헝[렬 값을 수정하기 때문에, 원본을 변경하지 않도록 무적권 넣어야함.
        pointsEdge[0] = new Vector2(pointEdgeTp1.x * getSignScaleX, pointEdgeTp1.y * getSignScaleY);
        pointsEdge[1] = new Vector2(pointEdgeTp2.x * getSignScaleX, pointEdgeTp2.y * getSignScaleY);
        pointsEdge[2] = new Vector2(pointEdgeTp3.x * getSignScaleX, pointEdgeTp3.y * getSignScaleY);
        pointsEdge[3] = new Vector2(pointEdgeTp4.x * getSignScaleX, pointEdgeTp4.y * getSignScaleY);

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
    /// The player's offset from corner 0 must project onto each of the three edge vectors with a
    /// ratio between 0 and 1. Because the edges come from rotated corners, the test follows the
    /// box's rotation.
    /// </summary>
    private bool IsPlayerInBox()
    {
        #region 해결 사항 : 프로그램 특성에 따라 박스 회전하면 충돌 처리하지 못하는 문제
        //ConvertedPoints : 기준 포인트 이동된 후 점 3개 정보
        //localVector : 이동 위치값을 반영한 로컬 좌표
        Vector2 pToArbitPoint = (Vector2)UnionFactorRead.getPlayerPosition
            - ConvertedPoints[0];

        //1단계 : 내부 내적 값이 양수이면 충돌 인정
        for (int i = 0; i < localVector.Length; i++)
        {
            if (Mathf.Sign(DmgAreaCombineHandler.CalculateInnerProduct(pToArbitPoint,
                localVector[i])) == -1f)
            {
                return false;
            }
        }

        //2단계 : 내적 값이 0보다 크거나 같고, 1보다 작거나 같아야함.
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
    /// Returns basisTp1 × point.x + basisTp2 × point.y, which maps a local offset into the frame
    /// spanned by the two basis vectors.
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
