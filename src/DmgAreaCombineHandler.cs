/*
 * Deals repeated damage to the player while the player stands inside a rotated four-corner area.
 * Start rotates the corner offsets by the object's right and up axes, moves them into world space
 * and stores three edge vectors from the first corner. Update tests the player position against
 * those edges and hits the player at most once every delayFigure seconds. The area is fixed in
 * Start, so moving or rotating the object afterwards does not move it.
 */
using UnityEngine;

public class DmgAreaCombineHandler : MonoBehaviour
{
    /// <summary>
    /// Corner offsets in the object's local axes; exactly four are read, and the first one is the
    /// origin of the area.
    /// </summary>
    [SerializeField] private Vector2[] standardPoints = new Vector2[4];
    private Vector2[] ConvertedPoints = new Vector2[4];
    /// <summary>
    /// Edges from ConvertedPoints[0] to each of the other three corners, filled in Start and read
    /// by IsPlayerInBox.
    /// </summary>
    private Vector2[] localVector = new Vector2[3];
    [SerializeField] private float damageFigure;
    [SerializeField] private float delayFigure;
    /// <summary>
    /// Seconds since the last hit; it keeps counting while the player is outside, so a player who
    /// enters after a long wait is hit on the first frame inside.
    /// </summary>
    private float curTime;


    public void Start()
    {
        Vector2 vecX = transform.right;
        Vector2 vecY = transform.up;
        for (int i = 0; i < standardPoints.Length; ++i)
        {
            Vector2 tp = ReturnLinearTransform(vecX, vecY, standardPoints[i]);

            ConvertedPoints[i] = tp + (Vector2)transform.position;
        }
        for (int i = 0; i < localVector.Length; ++i)
        {
            localVector[i] = ConvertedPoints[i + 1] - ConvertedPoints[0];
        }
    }

    public void Update()
    {
        curTime += Time.deltaTime;

        if (IsPlayerInBox() && curTime >= delayFigure)
        {
            curTime = 0f;
            UnionFactorRead.player.GetComponent<HitSensor>().Hit(damageFigure, 0f, true);
        }
    }
    private void OnDrawGizmos()
    {

        Gizmos.color = Color.red;
        // Red rays show the raw offsets without rotation; the blue rays below show the rotated
        // corners that Start uses, so the two sets match only when the object is unrotated.
        Vector2 cr1 = standardPoints[0] + (Vector2)transform.position;
        Vector2 cr2 = standardPoints[1] + (Vector2)transform.position;
        Vector2 cr3 = standardPoints[2] + (Vector2)transform.position;
        Vector2 cr4 = standardPoints[3] + (Vector2)transform.position;

        Gizmos.DrawRay(cr1, (Vector2)transform.position - (cr1));
        Gizmos.DrawRay(cr2, (Vector2)transform.position - (cr2));
        Gizmos.DrawRay(cr3, (Vector2)transform.position - (cr3));
        Gizmos.DrawRay(cr4, (Vector2)transform.position - (cr4));

        Vector2 vePtSpaceVecX = transform.right;
        Vector2 vePtSpaceVecY = transform.up;

        Vector2 localVe1 = ReturnLinearTransform(vePtSpaceVecX, vePtSpaceVecY, standardPoints[0]);
        Vector2 localVe2 = ReturnLinearTransform(vePtSpaceVecX, vePtSpaceVecY, standardPoints[1]);
        Vector2 localVe3 = ReturnLinearTransform(vePtSpaceVecX, vePtSpaceVecY, standardPoints[2]);
        Vector2 localVe4 = ReturnLinearTransform(vePtSpaceVecX, vePtSpaceVecY, standardPoints[3]);

        Vector2 localPo1 = localVe1 + (Vector2)transform.position;
        Vector2 localPo2 = localVe2 + (Vector2)transform.position;
        Vector2 localPo3 = localVe3 + (Vector2)transform.position;
        Vector2 localPo4 = localVe4 + (Vector2)transform.position;

        Gizmos.color = Color.blue;
        Gizmos.DrawRay(localPo1, (Vector2)transform.position - (localPo1));
        Gizmos.DrawRay(localPo2, (Vector2)transform.position - (localPo2));
        Gizmos.DrawRay(localPo3, (Vector2)transform.position - (localPo3));
        Gizmos.DrawRay(localPo4, (Vector2)transform.position - (localPo4));


    }

    /// <summary>
    /// Projects the player's offset from the first corner onto each edge and accepts only when
    /// every ratio of dot product to squared edge length lies in [0,1]. With edge (2,0) and an
    /// offset of (1,0.5), the ratio is 2/4 = 0.5 and passes; at (3,0) it is 6/4 = 1.5 and fails.
    /// </summary>
    private bool IsPlayerInBox()
    {
        Vector2 playerValue = UnionFactorRead.getPlayerPosition - ConvertedPoints[0];

        for (int j1 = 0; j1 < localVector.Length; ++j1)
        {
            if (Mathf.Sign(DmgAreaCombineHandler.CalculateInnerProduct(playerValue, localVector[j1])) == -1)
            {
                return false;
            }
        }

        for (int i = 0; i < localVector.Length; ++i)
        {
            float inn = DmgAreaCombineHandler.CalculateInnerProduct(playerValue, localVector[i]) / DmgAreaCombineHandler.CalculateInnerProduct(localVector[i], localVector[i]);
            if (inn < 0 || inn > 1)
            {
                return false;
            }
        }

        return true;
    }

    public static float CalculateInnerProduct(Vector2 lineTp1, Vector2 lineTp2)
    {
        return (lineTp1.x * lineTp2.x + lineTp1.y * lineTp2.y);
    }

    /// <summary>
    /// Multiplies the point by the 2x2 matrix whose columns are the two basis vectors; with basis
    /// (0,1) and (-1,0), a 90 degree turn, the point (2,1) becomes (-1,2).
    /// </summary>
    public static Vector2 ReturnLinearTransform(Vector2 _basisTp1, Vector2 _basisTp2, Vector2 _point)
    {
        float x = _basisTp1.x * _point.x + _basisTp2.x * _point.y;
        float y = _basisTp1.y * _point.x + _basisTp2.y * _point.y;

        return new Vector2(x, y);
    }



    public void OnDestroy()
    {
        standardPoints = null;
    }
}
