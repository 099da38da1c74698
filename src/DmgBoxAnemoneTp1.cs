/*
 * Each frame, turns four corner offsets into world space using the object's position and rotation,
 * then checks whether the player's position falls inside the box they outline. While the player is
 * inside, it damages them at most once per knockBack seconds. The inside check projects the
 * player's offset from corner 0 onto the three edges from corner 0 to corners 1–3. Start must run
 * before Update, because Update writes into the pointsEdge array that Start creates.
 */
using UnityEngine;

public class DmgBoxAnemoneTp1 : MonoBehaviour, IdamageBox
{
    /// <summary>
    /// Seconds since the last hit. It keeps growing while the player is outside, so a player who
    /// enters after a long gap is hit on their first frame inside.
    /// </summary>
    private float curTime;

    /// <summary>
    /// Reused buffer that Update refills from the four public offsets every frame, so corner edits
    /// made in the Inspector apply during play.
    /// </summary>
    private Vector2[] pointsEdge;
    public Vector2 pointEdgeTp1;
    public Vector2 pointEdgeTp2;
    public Vector2 pointEdgeTp3;
    public Vector2 pointEdgeTp4;

    /// <summary>
    /// World-space corners: each offset is rotated by the object's right and up axes, then shifted
    /// by its position.
    /// </summary>
    Vector2[] ConvertedPoints = new Vector2[4];

    /// <summary>
    /// Edge vectors from corner 0 to corners 1, 2 and 3, which IsPlayerInBox reads.
    /// </summary>
    Vector2[] localVector = new Vector2[3];

    private float curDamage;
    private float curKnockBack;

    public float damage { get => curDamage; set => curDamage = value; }
    public float knockBack { get => curKnockBack; set => curKnockBack = value; }

    public void Start()
    {
        pointsEdge = new Vector2[] { pointEdgeTp1, pointEdgeTp2, pointEdgeTp3, pointEdgeTp4  };
    }

    public void Update()
    {
        curTime += Time.deltaTime;
        // The right and up axes carry the object's rotation but not its scale, so the offsets stay
        // in world units.
        Vector2 basisTp1 = transform.right;
        Vector2 basisTp2 = transform.up;
        pointsEdge[0] = pointEdgeTp1;
        pointsEdge[1] = pointEdgeTp2;
        pointsEdge[2] = pointEdgeTp3;
        pointsEdge[3] = pointEdgeTp4;

        for (int i = 0; i < pointsEdge.Length; i++)
        {
            Vector2 convertedPoint = DmgAreaCombineHandler.ReturnLinearTransform(basisTp1, basisTp2, pointsEdge[i]);
            ConvertedPoints[i] = convertedPoint + (Vector2)transform.position;
        }
        // Must follow the corner loop, since the edges are differences of this frame's world
        // corners.
        for (int i = 0; i < localVector.Length; i++)
        {
            localVector[i] = ConvertedPoints[i + 1] - ConvertedPoints[0];
        }

        // knockBack serves as the re-hit interval: with knockBack 0.5, a player standing inside is
        // hit at most once every 0.5 s.
        if (IsPlayerInBox() && curTime >= curKnockBack)
        {
            curTime = 0;
            UnionFactorRead.player.GetComponent<HitSensor>().Hit(curDamage, 0, true);
        }
    }

    /// <summary>
    /// Draws only in the editor. Red rays run from each unrotated corner to the pivot and blue rays
    /// from each rotated corner, so the two sets show how rotation moves the box.
    /// </summary>
    private void OnDrawGizmos()
    {
        Vector2[] pointsEdge = new Vector2[] { pointEdgeTp1, pointEdgeTp2, pointEdgeTp3, pointEdgeTp4 };
        Gizmos.color = Color.red;

        Vector2 aboutTransform1_1 = pointsEdge[0] + (Vector2)transform.position;
        Vector2 aboutTransform1_2 = pointsEdge[1] + (Vector2)transform.position;
        Vector2 aboutTransform1_3 = pointsEdge[2] + (Vector2)transform.position;
        Vector2 aboutTransform1_4 = pointsEdge[3] + (Vector2)transform.position;
        Gizmos.DrawRay(aboutTransform1_1, (Vector2)transform.position - aboutTransform1_1);
        Gizmos.DrawRay(aboutTransform1_2, (Vector2)transform.position - aboutTransform1_2);
        Gizmos.DrawRay(aboutTransform1_3, (Vector2)transform.position - aboutTransform1_3);
        Gizmos.DrawRay(aboutTransform1_4, (Vector2)transform.position - aboutTransform1_4);

        Vector2 basisTp1 = transform.right;
        Vector2 basisTp2 = transform.up;

        Vector2 vectorPoint1 = DmgAreaCombineHandler.ReturnLinearTransform(basisTp1, basisTp2, pointsEdge[0]);
        Vector2 vectorPoint2 = DmgAreaCombineHandler.ReturnLinearTransform(basisTp1, basisTp2, pointsEdge[1]);
        Vector2 vectorPoint3 = DmgAreaCombineHandler.ReturnLinearTransform(basisTp1, basisTp2, pointsEdge[2]);
        Vector2 vectorPoint4 = DmgAreaCombineHandler.ReturnLinearTransform(basisTp1, basisTp2, pointsEdge[3]);

        Vector2 aboutBase1Tranform1 = vectorPoint1 + (Vector2)transform.position;
        Vector2 aboutBase1Tranform2 = vectorPoint2 + (Vector2)transform.position;
        Vector2 aboutBase1Tranform3 = vectorPoint3 + (Vector2)transform.position;
        Vector2 aboutBase1Tranform4 = vectorPoint4 + (Vector2)transform.position;
        Gizmos.color = Color.blue;
        Gizmos.DrawRay(aboutBase1Tranform1, (Vector2)transform.position - aboutBase1Tranform1);
        Gizmos.DrawRay(aboutBase1Tranform2, (Vector2)transform.position - aboutBase1Tranform2);
        Gizmos.DrawRay(aboutBase1Tranform3, (Vector2)transform.position - aboutBase1Tranform3);
        Gizmos.DrawRay(aboutBase1Tranform4, (Vector2)transform.position - aboutBase1Tranform4);
    }

    /// <summary>
    /// Accepts the player only if their offset from corner 0 has a non-negative dot product with
    /// every edge, and that dot product divided by the edge's squared length lies within 0..1.
    /// </summary>
    private bool IsPlayerInBox()
    {
        Vector2 PlayerPosViewMouse = UnionFactorRead.getPlayerPosition - ConvertedPoints[0];

        for (int i = 0; i < localVector.Length; i++) //같은 방향 검사
        {
            // Mathf.Sign returns 1 for zero, so a player lying on a line through corner 0
            // perpendicular to an edge passes this step.
            if (Mathf.Sign(DmgAreaCombineHandler.CalculateInnerProduct(PlayerPosViewMouse, localVector[i])) == -1) return false;
        }

        for (int i = 0; i < localVector.Length; i++) //길이 내 검사
        {
            // Example: edge (4,0) and player offset (2,3) give 8 / 16 = 0.5, which is inside;
            // offset (5,3) gives 20 / 16 = 1.25, which fails.
            float V_hat = DmgAreaCombineHandler.CalculateInnerProduct(PlayerPosViewMouse, localVector[i])
                / DmgAreaCombineHandler.CalculateInnerProduct(localVector[i], localVector[i]);
            if (V_hat < 0 || V_hat > 1) return false;
        }

        return true;
    }

    /// <summary>
    /// Returns point.x times the first basis plus point.y times the second, which is the matrix
    /// with the two bases as columns. With right (0,1) and up (-1,0), the point (2,1) becomes
    /// (-1,2).
    /// </summary>
    public static Vector2 ReturnLinearTransform(Vector2 _basisTp1, Vector2 _basisTp2, Vector2 _point)
    {
        float x_tranform = _basisTp1.x * _point.x + _basisTp2.x * _point.y;
        float y_tranform = _basisTp1.y * _point.x + _basisTp2.y * _point.y;

        return new Vector2(x_tranform, y_tranform);
    }

    public void OnDestroy()
    {
        pointsEdge = null;
    }
}
