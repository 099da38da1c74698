/*
 * Polygon damage area that hits the player repeatedly while they stand inside it. It runs the same
 * area check as RecklessRush: a fan area of `points` against the sum of the triangles formed by
 * the player and each edge. The check runs only after a short wait that restarts after each check.
 * On each passing check it damages a Player or Shield sensor and pushes it sideways.
 */
using UnityEngine;

public class DmgBoxHndlrScrapTransmog : MonoBehaviour
{
    public Vector2[] points;
    [HideInInspector] public float damageValue;
    [HideInInspector] public float knockBackValue;
    private float originAreaTp1;
    private float curAreaTp1;
    /// <summary>
    /// Counts up to just past 0.05 s between checks and goes back to 0 after each one, so a player
    /// inside is hit once per check rather than every frame.
    /// </summary>
    private float delayTime;

    private void OnEnable() 
    {
        delayTime = 0f;
    }
    private void Update() 
    {   
        if(delayTime <= 0.05f)
        {
            delayTime += Time.deltaTime;
            return;
        }

        // Fan triangles (0, i, i+1) for i = 1 to n-2 give the polygon's own area, measured without
        // moving it to world space.
        for(int _i = 1; _i < points.Length; _i++)
        {
            if(_i < points.Length - 1)
            {
                Vector2 vecSide1 = CalcltVec(points[_i]) - CalcltVec(points[0]);
                Vector2 vecSide2 = CalcltVec(points[_i + 1]) - CalcltVec(points[0]);
                originAreaTp1 += CalcltAreaStandardLocal(vecSide1, vecSide2);
            }
        }
        // One triangle from the player to each edge, wrapping from the last point back to
        // points[0]. Points are moved to world space first.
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
        // The sum from the player is larger when the player is outside, and a sum of 0 is
        // rejected.
        if(Mathf.Abs(curAreaTp1 - originAreaTp1) < 0.1f && curAreaTp1 > 0)
        {
            Collider2D _col = Physics2D.OverlapPoint(
            UnionFactorRead.player.transform.position,
            (int)UnionFactorRead.getLayerMaskInforms.forPlayer);
            if(_col != null && _col.transform.gameObject.TryGetComponent(out HitSensor hitSensor))
            {
                if(hitSensor.objectType == ObjectType.Player ||
                hitSensor.objectType == ObjectType.Shield)
                {
                    hitSensor.Hit(damageValue, 0, true);
                    Vector2 playerDir = UnionFactorRead.getPlayerPosition - (Vector2)transform.position;
                    playerDir = playerDir.normalized;
                    // With y cleared, x is ±1, or 0 only when the player is straight above or
                    // below. In that case 1/x gives infinity, and no knockback is given.
                    playerDir.y = 0;
                    // For example, a normalized (0.6,0.8) becomes (0.6,0), and knockBackSpecial is
                    // 1/0.6 ≈ 1.67. The call then gets direction (0.6,0) and force ≈ 8.3, and the
                    // product of the two is 5 in x.
                    float knockBackSpecial = Mathf.Abs(1 / playerDir.x);
                    if(playerDir.x != 0) hitSensor.KnockBack(playerDir, 5f * knockBackSpecial);
                }
            }
        }
        // All three values are reset, so each check starts from empty sums and a fresh wait.
        curAreaTp1 = 0;
        delayTime = 0;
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
        // Half the absolute cross product of two sides is the triangle's area.
        return Mathf.Abs((_side1.x * _side2.y - _side1.y * _side2.x)/2);
    }
    private float CalcltAreaStandardPlayer(Vector2 _side1, Vector2 _side2)
    {
        // Measured from the player, so the player is the triangle's third corner.
        _side1 = (Vector2)UnionFactorRead.player.transform.position - _side1;
        _side2 = (Vector2)UnionFactorRead.player.transform.position - _side2;
        return Mathf.Abs((_side1.x * _side2.y - _side1.y * _side2.x)/2);
    }

    private Vector2 CalcltVec(Vector2 _vec)
    {
        // The sign times the absolute value gives back the original component, so the offset is
        // only turned and scaled by the transform.
        float sign = Mathf.Sign(_vec.x);
        float sign1 = Mathf.Sign(_vec.y);
        return (Vector2)(transform.right * Mathf.Abs(_vec.x) * sign * transform.lossyScale.x
        + transform.up * Mathf.Abs(_vec.y) * sign1 * transform.lossyScale.y);
    }
}
