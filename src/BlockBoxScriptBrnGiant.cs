/*
 * Spawns a burst of three projectiles when enabled, then, for strBullet.duration seconds, tests
 * whether the player's position lies inside a polygon attached to this object and hits and pushes
 * the player if so. The vertices in points are turned by CalcltVec into rotated, scaled offsets.
 * The sum of fan-triangle areas about this object's origin is compared with the sum of triangle
 * areas about the player, and near-equal sums mean the player is inside. Tests run about every
 * 0.05 s and stop for the last tenth of the lifetime. At the end the object returns itself to the
 * MonsterPrjctManager pool under strBullet.code.
 */
using UnityEngine;

public class BlockBoxScriptBrnGiant : 
    MonoBehaviour, IMobExternalPrjc
{
    #region
    /// <summary>
    /// Settings handed in through inform; OnEnable reads startPoint, and Update reads duration and
    /// damage.
    /// </summary>
    private StrMobExtrnPrjc strBullet;
    #endregion

    /// <summary>
    /// Polygon vertices in local units, taken in order and closed back to the first. The area
    /// comparison matches the true polygon area only for a convex shape that contains this object's
    /// origin.
    /// </summary>
    public Vector2[] points;
    #region
    [SerializeField]
    private Collider2D col;
    #endregion

    /// <summary>
    /// Accumulators for the two area sums; each test starts them from zero because Update clears
    /// them after every test.
    /// </summary>
    private float originAreaTp1;
    private float curAreaTp1;
    /// <summary>
    /// Seconds since the last polygon test; it grows only in frames that skip the test.
    /// </summary>
    float delayTime;
    float curDuration;

    public StrMobExtrnPrjc inform
    {
        set { strBullet = value; }
    }
    public void InitPrjc()
    {

    }
    /// <summary>
    /// Reads strBullet.startPoint, so inform must be assigned before the object is enabled; also
    /// restarts the lifetime and re-enables the collider that Update turns off near the end.
    /// </summary>
    private void OnEnable()
    {
        transform.position = strBullet.startPoint;
        curDuration = 0;
        col.enabled = true;

        // Random horizontal offset between -0.5 and 0.5, used mirrored by the first two shots so
        // they fan out symmetrically around straight up.
        Vector2 outValue = Vector2.right * Random.Range(-0.5f, 0.5f);
        // All three shots start one unit above the spawn point.
        Vector2 startPoint = (Vector2)transform.position + Vector2.up;

        StrMobExtrnPrjc stress = new StrMobExtrnPrjc();
        stress.code = 1105101;
        stress.damage = 10f;
        stress.Speed = 4.9f;
        stress.startPoint = startPoint;
        // Target is one unit from the start: e.g. outValue (0.3, 0) gives direction (0.3, 1)
        // normalized, about (0.29, 0.96).
        stress.targetPoint = startPoint + 
            (Vector2.up + outValue).normalized;
        stress.scale = new Vector3(0.5f,0.5f, 1f);
        stress.duration = 7f;
        MonsterPrjctManager.ShotPrjc(stress.code, stress);

        stress = new StrMobExtrnPrjc();
        stress.code = 1105101;
        stress.damage = 10f;
        stress.Speed = 4.9f;
        stress.startPoint = startPoint;
        stress.targetPoint = startPoint +
           (Vector2.up + -outValue).normalized;
        stress.scale = new Vector3(0.5f, 0.5f, 1f);
        stress.duration = 7f;
        MonsterPrjctManager.ShotPrjc(stress.code, stress);


        stress = new StrMobExtrnPrjc();
        stress.code = 1105101;
        stress.damage = 10f;
        stress.Speed = 4.9f;
        stress.startPoint = startPoint;
        // Third shot goes straight up; normalizing Vector2.up leaves it unchanged.
        stress.targetPoint = startPoint +
           (Vector2.up).normalized;
        stress.scale = new Vector3(0.5f, 0.5f, 1f);
        stress.duration = 7f;
        MonsterPrjctManager.ShotPrjc(stress.code, stress);
    }
    void Update()
    {
        curDuration += Time.deltaTime;

        if (curDuration > strBullet.duration)
        {
            DeactiveObject();
        }
        else if(curDuration >  strBullet.duration * 0.9f)
        {
            // Past 90 % of the lifetime the collider is switched off; e.g. with duration 10 it
            // goes off after 9 s and the object is pooled after 10 s.
            col.enabled = false;
        }

        // The area test runs only once delayTime exceeds 0.05 s and only in the first 90 % of the
        // lifetime, the same bound as the collider cut-off.
        if (delayTime > 0.05f && curDuration <= strBullet.duration * 0.9f)
        {
            #region 로컬 판정영역
            // Polygon area as a fan from this object's origin: each edge i to i+1, and the last
            // edge back to 0, adds a triangle with the origin. CalcltVec gives offsets, so the
            // position is not added here.
            for (int i = 0; i < points.Length; i++)
            {
                if (i < points.Length - 1)
                {
                    originAreaTp1 +=
                        CalcltAreaStandardLocal(
                            CalcltVec(points[i]),
                            CalcltVec(points[i + 1]));
                }
                else if (i == points.Length - 1)
                {
                    originAreaTp1 +=
                       CalcltAreaStandardLocal(
                           CalcltVec(points[i]),
                           CalcltVec(points[0]));
                }
            }
            #endregion
            #region 월드 판정영역
            // Same edges placed in world space, but each triangle is formed with the player's
            // position. For a convex polygon this sum equals the fan sum when the player is inside
            // and exceeds it when the player is outside.
            for (int i = 0; i < points.Length; i++)
            {
                if (i < points.Length - 1)
                {
                    curAreaTp1 +=
                        CalcltAreaStandardPlayer(
                            CalcltVec(points[i])
                            + (Vector2)transform.position,
                            CalcltVec(points[i + 1]) +
                            (Vector2)transform.position);
                }
                else if (i == points.Length - 1)
                {
                    curAreaTp1 +=
                       CalcltAreaStandardPlayer(
                           CalcltVec(points[i])
                           + (Vector2)transform.position,
                           CalcltVec(points[0]) +
                           (Vector2)transform.position);
                }
            }
            #endregion

            // Areas within 0.1 of each other count as inside, which tolerates small float errors.
            if (Mathf.Abs(curAreaTp1 - originAreaTp1) < 0.1f)
            {
                // Nothing is hit if nothing on the player layer mask overlaps the player's position.
                Collider2D hitCol = Physics2D.OverlapPoint(UnionFactorRead.player.transform.position,
                    UnionFactorRead.getLayerMaskInforms.forPlayer);
                // Only a HitSensor on the overlapped collider whose type is Player or Shield takes
                // the hit.
                if (hitCol != null && hitCol.transform
                    .gameObject.TryGetComponent(out HitSensor hitSensor) == true)
                {
                    if(hitSensor.objectType == ObjectType.Player || hitSensor.objectType ==
                        ObjectType.Shield)
                    {
                        hitSensor.Hit(strBullet.damage, 0f, true);

                        Vector2 kickDir = (UnionFactorRead.getPlayerPosition - (Vector2)transform.position).normalized;
                        // Knockback is horizontal only: y is zeroed without renormalizing.
                        kickDir.y = 0f;

                        // Scaling the power by 1/|x| makes direction times power always have
                        // horizontal size 5: e.g. kickDir (0.6, 0.8) becomes (0.6, 0), the factor
                        // is 1.667, the power is 8.33, and 0.6 × 8.33 = 5.
                        float countXnormal = Mathf.Abs(1f / kickDir.x);

                        hitSensor.KnockBack(kickDir, 5f * countXnormal);
                    }
                }
            }

            // Clear both sums and the delay so the next test starts fresh after another 0.05 s.
            curAreaTp1 = 0f;
            delayTime = 0f;
            originAreaTp1 = 0f;
        }
        else
        {
            delayTime += Time.deltaTime;
        }

    }

    private void OnDrawGizmos()
    {
        
    }

    /// <summary>
    /// Area of the triangle spanned by two offsets from a shared corner, computed as half the
    /// absolute 2D cross product; e.g. (2,0) and (0,3) give |6|/2 = 3.
    /// </summary>
    private float CalcltAreaStandardLocal(Vector2 _side1, Vector2 _side2)
    {
        return Mathf.Abs((_side1.x * _side2.y - _side1.y * _side2.x) / 2f);
    }
    private float CalcltAreaStandardPlayer(Vector2 _side1, Vector2 _side2)
    {
        // Shifts both world points so the player becomes the shared corner of the triangle.
        _side1 -= (Vector2)UnionFactorRead.player.transform.position;
        _side2 -= (Vector2)UnionFactorRead.player.transform.position;
        return Mathf.Abs((_side1.x * _side2.y - _side1.y * _side2.x) / 2f);
    }

    private Vector2 CalcltVec(Vector2 _vec)
    {
        // Sign times absolute value restores the original component. The result is therefore
        // x·lossyScale.x along transform.right plus y·lossyScale.y along transform.up: the local
        // point rotated and scaled into a world-oriented offset, without the position.
        float xSig = Mathf.Sign(_vec.x);
        float ySig = Mathf.Sign(_vec.y);

        return (Vector2)(transform.right * Mathf.Abs(_vec.x) * xSig * transform.lossyScale.x +
            transform.up * Mathf.Abs(_vec.y) * ySig * transform.lossyScale.y);
    }
    /// <summary>
    /// The pool dictionary must already hold an entry for strBullet.code; the object is enqueued
    /// before it is deactivated.
    /// </summary>
    private void DeactiveObject()
    {
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
    }
}
