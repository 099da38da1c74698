/*
 * Lobs an elite projectile toward a point one unit above targetPoint with a single impulse and
 * turns it to face its motion every frame. It returns to its pool with an impact effect and sound
 * when it times out or touches the player's shield, the player or the ground. Shield contact deals
 * damage, and player contact also knocks upward.
 */
using UnityEngine;

public class PrjctEliteGuardianTp3 : MonoBehaviour, IMobExternalPrjc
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

        rigid.velocity = Vector2.zero;

        // targetPoint is a position here, so the aim runs from startPoint to targetPoint + (0, 1).
        // Start (0, 0) and target (4, 0) give (4, 1) normalized, about (0.97, 0.24).
        Vector2 dirVector = (strBullet.targetPoint + (Vector2.up) - strBullet.startPoint).normalized;
        rigid.AddForce(dirVector * strBullet.Speed, ForceMode2D.Impulse);
    }

    private void Update()
    {
        // Rotation is recomputed from velocity every frame, so the sprite turns whenever the
        // velocity's direction changes.
        RotateForVelocity();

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
                // Deactivation comes first, and the damage call below still runs.
                DeactivateBullet();

                HitSensor playerHitSP;
                col.TryGetComponent<HitSensor>(out playerHitSP);
                playerHitSP.Hit(strBullet.damage, 0f, true);
            }
            else if(col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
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

        // The instance is queued under strBullet.code before the effect and sound start, and it is
        // switched off last.
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(this.gameObject);

        ///////////////////////////////////////////////////
        StrMobExtrnEfc strEfc = new StrMobExtrnEfc();
        strEfc.code = 16110103;
        strEfc.point = transform.position;
        strEfc.duration = .35f;
        MonsterEffectManager.RunExternalEfc(strEfc.code, strEfc);
        audioContrScript.PlayAudio(true);

        ///////////////////////////////////////////////////
        this.gameObject.SetActive(false);
    }
}
