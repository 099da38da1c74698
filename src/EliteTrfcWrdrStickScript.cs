/*
 * Hurts the player who comes close to the segment between two marker objects while EnableCol is
 * set. CalculateCollision projects the player onto the segment and casts a short ray from the
 * nearest point. readyHit allows one hit per enabled period and is re-armed only while EnableCol
 * is false.
 */
using UnityEngine;

public class EliteTrfcWrdrStickScript : MonoBehaviour
{
    [SerializeField]
    private GameObject[] twoPoints = new GameObject[2];
    public bool EnableCol;
    public bool readyHit;
    public float velocityFigures;

    private float dmgFigure;

    private Vector2 getPointA => (Vector2)twoPoints[0].transform.position;

    private Vector2 getPointB => (Vector2)twoPoints[1].transform.position;
    private float ratio;
    private void OnDrawGizmos()
    {
        if (EnableCol)
        {
            Gizmos.DrawLine(getPointA, getPointB);
        }
    }

    private void Update()
    {
        CalculateCollision();

        if (!EnableCol)
        {
            readyHit = true;
        }

    }

    private void CalculateCollision()
    {
        if (!EnableCol)
        {
            return;
        }

        Vector2 vectorAToB = (getPointB - getPointA);
        Vector2 vectorAToP = UnionFactorRead.getPlayerPosition - getPointA;

        // Projection ratio of the player onto A→B. For A (0,0), B (4,0) and player (1,0.3), it is
        // 4/16 = 0.25, giving the nearest point (1,0). Outside 0..1 the player is past an end and
        // nothing happens.
        ratio = (vectorAToP.x * vectorAToB.x + vectorAToP.y * vectorAToB.y)
            / (vectorAToB.x * vectorAToB.x + vectorAToB.y * vectorAToB.y);

        if (ratio > 1f || ratio < 0f)
        {
            return;
        }

        Vector2 collisionPoint = vectorAToB * ratio;

        Vector2 recPoint = getPointA + collisionPoint;

        //start, end.
        RaycastHit2D dmgBox = Physics2D.Raycast(recPoint,
            (UnionFactorRead.getPlayerPosition - recPoint), 0.2f, (1 << UnionFactorRead.getLayerNumberInforms.forPlayer));

        // The ray is only 0.2 units long, so the player's collider must be that close to the
        // segment for a hit.
        if (dmgBox.transform != null && readyHit)
        {
            readyHit = false;

            #region
            var forceRelease = (getPointB - getPointA).normalized;
            // The push follows the segment direction with its vertical part forced upward. The
            // force is 0.6 × velocityFigures and the damage is dmgFigure × velocityFigures.
            forceRelease.y = Mathf.Abs(forceRelease.y);

            UnionFactorRead.player.GetComponent<HitSensor>()
            .KnockBack(forceRelease, 0.6f * velocityFigures);

            UnionFactorRead.player.GetComponent<HitSensor>()
            .Hit(dmgFigure * velocityFigures, 0f, true);
            #endregion
        }
    }

    public void SetDamageFigure(float _value)
    {
        dmgFigure = _value;
    }
}
