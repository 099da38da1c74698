/*
 * Each frame until it lands a hit, checks whether the player's position lies inside a polygon made
 * from `points`, which are local offsets turned and scaled by the transform. If it does, the
 * player is damaged and knocked upward once. The check compares two areas: the polygon's own area,
 * built as a fan of triangles from points[0], and the sum of the triangles formed by the player
 * and each edge. For a convex outline the two sums match only when the player is inside. OnEnable
 * clears the hit flag so a re-enabled box can hit again, and OnDrawGizmos draws the same outline.
 */
using UnityEngine;

public class DamageBoxHandlerRecklessRush : MonoBehaviour
{
    public Vector2[] points;
    [HideInInspector] public float damageValue;
    [HideInInspector] public float knockBackValue;
    /// <summary>
    /// Both area sums are built with += during one Update and set back to 0 at its end, so they
    /// never carry over between frames.
    /// </summary>
    private float originAreaTp1;
    private float curAreaTp1;
    private bool onceHit;
    
    private void OnEnable() 
    {
        onceHit = false;   
    }

    private void Update() 
    {
        if(onceHit) return;
        // Fan triangulation takes triangles (0, i, i+1) for i = 1 to n-2. For example, 4 points
        // give 2 triangles, and fewer than 3 points give an area of 0.
        for(int _i = 1; _i < points.Length; _i++)
        {
            if(_i < points.Length - 1)
            {
                Vector2 vecSide1 = CalcltVec(points[_i]) - CalcltVec(points[0]);
                Vector2 vecSide2 = CalcltVec(points[_i + 1]) - CalcltVec(points[0]);
                originAreaTp1 += CalcltAreaStandardLocal(vecSide1, vecSide2);
            }
        }
        // Covers every edge, with the last one wrapping from points[n-1] back to points[0]. Each
        // edge is moved to world space by adding the position before it is measured from the
        // player.
        for(int _i = 0; _i < points.Length; _i++)
        {
            if(_i < points.Length - 1)
            {
                curAreaTp1 += CalcltAreaStandardPlayer(CalcltVec(points[_i])
                + (Vector2)transform.position, CalcltVec(points[_i + 1]) + (Vector2)transform.position);
            }
            else if(_i == points.Length - 1)
            {
                curAreaTp1 += CalcltAreaStandardPlayer(CalcltVec(points[_i])
                + (Vector2)transform.position, CalcltVec(points[0]) + (Vector2)transform.position);
            }
        }
        // Both areas are compared within 0.1; outside the polygon the player-based sum is larger.
        // A sum of 0 means no points, so it never counts as a hit.
        if(Mathf.Abs(curAreaTp1 - originAreaTp1) < 0.1f
        && curAreaTp1 > 0)
        {
            // Passing the area test is not enough on its own: a collider on the player layer must
            // also cover the player's position, and it must carry a HitSensor of type Player.
            Collider2D playerCol = Physics2D.OverlapPoint(UnionFactorRead.player.transform.position,
            (int)UnionFactorRead.getLayerMaskInforms.forPlayer);
            if(playerCol != null && playerCol.transform.gameObject.TryGetComponent
            (out HitSensor hitSensor))
            {
                if(hitSensor.objectType == ObjectType.Player)
                {
                    onceHit = true;
                    hitSensor.Hit(damageValue, 0, true);
                    hitSensor.KnockBack(Vector2.up, knockBackValue);
                }
            }
        }
        // These resets are required; without them the next frame would add onto old sums and the
        // 0.1 comparison would fail.
        curAreaTp1 = 0;
        originAreaTp1 = 0;
    }

    private void OnDrawGizmos() 
    {
        Gizmos.color = Color.red;
        if(points == null) return;
        for(int _i = 0; _i < points.Length; _i++)
        {
            if(_i < points.Length - 1)
            {
                Vector2 dir = CalcltVec(points[_i + 1]) - CalcltVec(points[_i]);
                Gizmos.DrawRay(CalcltVec(points[_i])
                + (Vector2)transform.position, dir);
            }
            else
            {
                Vector2 dir2 = CalcltVec(points[0]) - CalcltVec(points[points.Length - 1]);
                Gizmos.DrawRay((Vector2)transform.position
                + CalcltVec(points[points.Length - 1]), dir2); 
            }
        }
    }

    private float CalcltAreaStandardLocal(Vector2 _side1, Vector2 _side2)
    {
        // Half the absolute cross product is the triangle's area. For example, sides (2,0) and
        // (0,3) give |6|/2 = 3.
        return Mathf.Abs((_side1.x * _side2.y - _side1.y * _side2.x)/2);
    }
    private float CalcltAreaStandardPlayer(Vector2 _side1, Vector2 _side2)
    {
        // Both ends are taken relative to the player, so the triangle has the player as its third
        // corner.
        _side1 = (Vector2)UnionFactorRead.player.transform.position - _side1;
        _side2 = (Vector2)UnionFactorRead.player.transform.position - _side2;
        return Mathf.Abs((_side1.x * _side2.y - _side1.y * _side2.x)/2);
    }

    private Vector2 CalcltVec(Vector2 _vec)
    {
        // Multiplying the sign by the absolute value gives back the original component, so the
        // result is right*x*scale.x + up*y*scale.y: turned and scaled, but not moved. For example,
        // with a 90° rotation and scale 1, (1,0) becomes (0,1).
        float sign = Mathf.Sign(_vec.x);
        float sign1 = Mathf.Sign(_vec.y);
        return (Vector2)(transform.right * Mathf.Abs(_vec.x) * sign * transform.lossyScale.x
        + transform.up * Mathf.Abs(_vec.y) * sign1 * transform.lossyScale.y);
    }
}
