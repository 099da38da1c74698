/*
 * Launches a boss projectile from startPoint with one impulse along the direction held in
 * targetPoint. It returns to its pool when its lifetime runs out or it touches the player's
 * shield, the player or the ground. Player hits deal damage and an upward knockback, while shield
 * hits deal damage only.
 */
using UnityEngine;

public class PrjctBossTransprtrTp1 : MonoBehaviour, IMobExternalPrjc
{
    // ====================================================== //

    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private AudioSourceController audioContrScript;

    // ====================================================== //

    private StrMobExtrnPrjc strBullet;
    public StrMobExtrnPrjc inform { set { strBullet = value; } }

    private float lifeTime = 0f;

    // ====================================================== //

    private void OnEnable()
    {
        lifeTime = 0f;
        transform.position = strBullet.startPoint;

        // Clears velocity left from the previous use so the impulse starts from rest.
        rigid.velocity = Vector2.zero;

        // targetPoint is normalized and used as a direction, not a position. With
        // ForceMode2D.Impulse the speed gained is Speed divided by the body's mass, so Speed 10 on
        // mass 2 gives 5 units per second.
        Vector2 dirVector = strBullet.targetPoint.normalized;
        rigid.AddForce(dirVector * strBullet.Speed, ForceMode2D.Impulse);
    }

    private void Update()
    {
        lifeTime += Time.deltaTime;
        if (lifeTime >= strBullet.duration)
        {
            DeactivateBullet();
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform != null)
        {
            if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
            {
                // DeactivateBullet runs first, but switching the object off does not stop this
                // method, so the damage below still applies.
                DeactivateBullet();

                HitSensor playerHitSP;
                col.TryGetComponent<HitSensor>(out playerHitSP);
                playerHitSP.Hit(strBullet.damage, 0f, true);
            }
            else if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                DeactivateBullet();

                HitSensor playerHitSP;
                col.TryGetComponent<HitSensor>(out playerHitSP);
                playerHitSP.Hit(strBullet.damage, 0f, true);
                playerHitSP.KnockBack(Vector2.up, strBullet.punchPower);
            }
            else if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
            {
                DeactivateBullet();
            }
        }
    }

    ///////////////////////////////////////////////////

    public void InitPrjc() { }

    /// <summary>
    /// For example, velocity (0, 5) gives Atan2(1, 0) = 90 degrees, turning the sprite to point
    /// straight up.
    /// </summary>
    private void RotateForVelocity()
    {
        // The direction in which the object is currently moving
        Vector2 moveDirection = rigid.velocity.normalized;

        // Calculate the angle between the current direction and the original direction
        float angle = Mathf.Atan2(moveDirection.y, moveDirection.x) * Mathf.Rad2Deg;

        // Set rotation of the object relative to its original rotation
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    private void DeactivateBullet()
    {
        rigid.velocity = Vector2.zero;

        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(this.gameObject);

        ///////////////////////////////////////////////////
        StrMobExtrnEfc strEfc = new StrMobExtrnEfc();
        // The impact effect is spawned at the current position before the object is switched off.
        // Its code, duration and scale are fixed here.
        strEfc.code = 16100501;
        strEfc.point = transform.position;
        strEfc.duration = 0.2f;
        strEfc.scale = new Vector3(1f, 1f, 1f);
        MonsterEffectManager.RunExternalEfc(strEfc.code, strEfc);
        audioContrScript.PlayAudio(true);

        ///////////////////////////////////////////////////
        this.gameObject.SetActive(false);
    }
}
