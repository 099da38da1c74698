/*
 * Damages the player when their position falls inside either of two four-cornered outlines placed
 * relative to this object, tested by comparing triangle areas instead of using colliders. OnEnable
 * sums each outline's reference area. Update waits one second between hits, skips players more
 * than 3 units away on either axis, and repeats the sums from the player's position. A match deals
 * 10 damage plus a knockback up and away from the shelf; OnDrawGizmos draws both outlines.
 */
using UnityEngine;

public class DmgBoxHndlrStatueShelf : MonoBehaviour
{
    /// <summary>
    /// Corner offsets are added to the object's position without rotation or scale. The reference
    /// area is summed from that position, so it has to lie inside each outline.
    /// </summary>
    public Vector2[] topPoints = new Vector2[4];

    public Vector2[] btmPoints = new Vector2[4];

    private float originAreaTp1;

    private float originAreaTp2;

    private float curAreaTp1;

    private float curAreaTp2;

    private float attckCycle;

    private void OnEnable()
    {
        originAreaTp1 = 0f;
        originAreaTp2 = 0f;
        curAreaTp1 = 0f;
        curAreaTp2 = 0f;
        attckCycle = 0f;
        for (int i = 0; i < topPoints.Length; i++)
        {
            if (i < topPoints.Length - 1)
            {
                // Summing the absolute triangle areas from the origin to each edge, the closing
                // edge included, gives the polygon's area when the origin lies inside a convex
                // outline.
                originAreaTp1 += CalcltAreaStandardLocal(topPoints[i], topPoints[i + 1]);
            }
            else
            {
                originAreaTp1 += CalcltAreaStandardLocal(topPoints[0], topPoints[topPoints.Length - 1]);
            }
        }
        for (int j = 0; j < btmPoints.Length; j++)
        {
            if (j < btmPoints.Length - 1)
            {
                originAreaTp2 += CalcltAreaStandardLocal(btmPoints[j], btmPoints[j + 1]);
            }
            else
            {
                originAreaTp2 += CalcltAreaStandardLocal(btmPoints[0], btmPoints[btmPoints.Length - 1]);
            }
        }
    }

    private void Update()
    {
        // After a hit, attckCycle restarts at 0, so the next check waits one second; with no hit
        // it stays at or above 1, and the check runs every frame.
        if (attckCycle < 1f)
        {
            attckCycle += Time.deltaTime;
            return;
        }
        float num = Mathf.Abs(UnionFactorRead.player.transform.position.x - base.transform.position.x);
        float num2 = Mathf.Abs(UnionFactorRead.player.transform.position.y - base.transform.position.y);
        if (!(num > 3f) && !(num2 > 3f))
        {
            for (int i = 0; i < topPoints.Length; i++)
            {
                if (i < topPoints.Length - 1)
                {
                    // Example with corners (-1,-1), (1,-1), (1,1), (-1,1), reference area 4: a
                    // player offset (0.5, 0) gives triangles 1, 0.5, 1 and 1.5, sum 4, a hit. An
                    // offset of (2, 0) gives 1, 1, 1 and 3, sum 6, no hit.
                    curAreaTp1 += CalcltAreaStandardPlayer(topPoints[i], topPoints[i + 1]);
                }
                else
                {
                    curAreaTp1 += CalcltAreaStandardPlayer(topPoints[0], topPoints[topPoints.Length - 1]);
                }
            }
            for (int j = 0; j < btmPoints.Length; j++)
            {
                if (j < btmPoints.Length - 1)
                {
                    curAreaTp2 += CalcltAreaStandardPlayer(btmPoints[j], btmPoints[j + 1]);
                }
                else
                {
                    curAreaTp2 += CalcltAreaStandardPlayer(btmPoints[0], btmPoints[btmPoints.Length - 1]);
                }
            }
            // Compares areas that lie within 0.1 of each other, which tolerates float error; either
            // outline counts as a hit.
            if (Mathf.Abs(curAreaTp1 - originAreaTp1) < 0.1f || Mathf.Abs(curAreaTp2 - originAreaTp2) < 0.1f)
            {
                attckCycle = 0f;
                Collider2D collider2D = Physics2D.OverlapPoint((Vector2)UnionFactorRead.player.transform.position, (int)UnionFactorRead.getLayerMaskInforms.forPlayer);
                if (collider2D != null && collider2D.transform.gameObject.TryGetComponent<HitSensor>(out var component))
                {
                    _ = UnionFactorRead.player.transform.position;
                    _ = base.transform.position;
                    // Normalizing (±3, 3) aims the knockback 45 degrees up and away from the
                    // shelf, on the player's side.
                    Vector2 vector = new Vector2(3f * Mathf.Sign(UnionFactorRead.player.transform.position.x - base.transform.position.x), 3f);
                    vector = vector.normalized;
                    if (component.objectType == ObjectType.Player || component.objectType == ObjectType.Shield)
                    {
                        component.Hit(10f);
                        component.KnockBack(vector, 10f);
                    }
                }
            }
            // The sums grow with +=, so they must be cleared after every check.
            curAreaTp1 = 0f;
            curAreaTp2 = 0f;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        for (int i = 0; i < topPoints.Length; i++)
        {
            if (i < topPoints.Length - 1)
            {
                Gizmos.DrawRay(topPoints[i], topPoints[i + 1] - topPoints[i]);
            }
            else
            {
                Gizmos.DrawRay(topPoints[topPoints.Length - 1], topPoints[0] - topPoints[topPoints.Length - 1]);
            }
        }
        Gizmos.color = Color.yellow;
        for (int j = 0; j < btmPoints.Length; j++)
        {
            if (j < btmPoints.Length - 1)
            {
                Gizmos.DrawRay(btmPoints[j], btmPoints[j + 1] - btmPoints[j]);
            }
            else
            {
                Gizmos.DrawRay(btmPoints[btmPoints.Length - 1], btmPoints[0] - btmPoints[btmPoints.Length - 1]);
            }
        }
    }

    private float CalcltAreaStandardLocal(Vector2 _side1, Vector2 _side2)
    {
        return Mathf.Abs((_side1.x * _side2.y - _side1.y * _side2.x) / 2f);
    }

    private float CalcltAreaStandardPlayer(Vector2 _side1, Vector2 _side2)
    {
        _side1 = _side1 + (Vector2)base.transform.position - (Vector2)UnionFactorRead.player.transform.position;
        _side2 = _side2 + (Vector2)base.transform.position - (Vector2)UnionFactorRead.player.transform.position;
        return Mathf.Abs((_side1.x * _side2.y - _side1.y * _side2.x) / 2f);
    }
}
