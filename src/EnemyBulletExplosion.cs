/*
 * Applies one instant area blast: SetExplosion moves the object and at once damages and knocks
 * back each HitSensor among up to five in-range colliders on layerMask. Unless ignoreGround is
 * set, Ground between center and target blocks the hit.
 */
using UnityEngine;

public class EnemyBulletExplosion : MonoBehaviour
{
    [SerializeField] bool isGizmos;

    [Header("Explosion")]
    [SerializeField] EnemyExplosion explosion;
    [SerializeField] LayerMask layerMask;

    [Header("IgnoreGround")]
    [SerializeField] bool ignoreGround;

    Collider2D[] collider2Ds;

    private void Awake()
    {
        collider2Ds = new Collider2D[5];
    }

    private void OnDrawGizmos()
    {
        if (!isGizmos) return;

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, explosion.range);
    }

    private void Explosion()
    {
        var hitCount = Physics2D.OverlapCircleNonAlloc(transform.position, explosion.range, collider2Ds, layerMask);

        if (hitCount == 0) return;

        for(int i = 0; i < hitCount; i++)
        {
            if(collider2Ds[i].TryGetComponent<HitSensor>(out var hitSensor))
            {
                // The line runs to each collider's transform position, so a target whose pivot
                // lies behind ground is blocked even if part of it is exposed.
                if(ignoreGround || !Physics2D.Linecast(transform.position, collider2Ds[i].transform.position, 1 << LayerMask.NameToLayer("Ground")))
                {
                    hitSensor.Hit(ReduceExplosionDamage(collider2Ds[i].transform.position), 0, true);
                    hitSensor.KnockBack(transform, explosion.knockBackPower);
                }
            }
        }
    }

    public void SetExplosion(Vector3 position)
    {
        transform.position = position;
        Explosion();
    }

    private float ReduceExplosionDamage(Vector3 targetPosition)
    {
        float hitDistance = Vector3.Distance(transform.position, targetPosition);
        float startPoint = explosion.range * explosion.startPoint;
        float endPoint = explosion.range * explosion.endPoint;
        // Example: damage 40, range 4, startPoint 0.25, endPoint 0.75, reduceRate 0.5 gives 20 / 2
        // = 10 per unit; a target 2 units away takes 30, one 3.5 away takes 20.
        float reductrion = (explosion.damage * explosion.reduceRate) / (explosion.range * (explosion.endPoint - explosion.startPoint));

        if (hitDistance >= startPoint && hitDistance < endPoint)
            return explosion.damage - reductrion * (hitDistance - startPoint);
        else if (hitDistance >= endPoint)
            return explosion.damage - explosion.damage * explosion.reduceRate;
        return explosion.damage;
    }
}
