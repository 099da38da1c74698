/*
 * Steers a projectile at 15 units per second toward targetPoint raised by a random 0.55 to 0.65,
 * and lets it deal one hit to the player. FixedUpdate and the trigger share the stopAllCol flag.
 * After the first player contact the flag stops the steering and blocks further hits. The object
 * keeps existing until duration runs out and it goes back to its pool.
 */
using UnityEngine;

public class PrjctEliteGuardianTp2 : MonoBehaviour, IMobExternalPrjc
{
    // ====================================================== //

    [SerializeField] private Rigidbody2D rigid;

    // ====================================================== //

    private StrMobExtrnPrjc strBullet;
    public StrMobExtrnPrjc inform { set { strBullet = value; } }

    ///////////////////////////////////////////////////

    private float lifeTime = 0f;
    private float valueRandom = 0f;

    private bool stopAllCol = false;

    // ====================================================== //

    private void OnEnable()
    {
        lifeTime = 0f;
        valueRandom = Random.Range(.55f, .65f);
        transform.position = strBullet.startPoint;
        rigid.velocity = Vector2.zero;
        stopAllCol = false;
    }

    private void FixedUpdate()
    {
        if (!stopAllCol)
        {
            Vector2 dirVector = (strBullet.targetPoint + new Vector2(0f, valueRandom) - strBullet.startPoint).normalized;
            // The direction depends only on startPoint, targetPoint and the offset fixed on
            // enable, so it is the same every step.
            rigid.velocity = dirVector * 15;
        }
    }

    private void Update()
    {
        RotateForVelocity();

        lifeTime += Time.deltaTime;
        if (lifeTime >= strBullet.duration) { DeactivateBullet(); }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform != null && !stopAllCol)
        {
            // Only the player layer is handled; shield and ground contacts are ignored and do not
            // end the shot.
            if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                // Set before the hit so this contact is the only one counted during this
                // activation.
                stopAllCol = true;

                HitSensor playerHitSP;
                col.TryGetComponent<HitSensor>(out playerHitSP);
                playerHitSP.Hit(strBullet.damage, 0f, true);
                playerHitSP.KnockBack(Vector2.up, strBullet.punchPower);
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
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(this.gameObject);

        ///////////////////////////////////////////////////
        this.gameObject.SetActive(false);
        // These run after SetActive(false). OnEnable sets the velocity to zero and stopAllCol back
        // to false on the next use.
        rigid.velocity = Vector2.zero;
        stopAllCol = true;
    }
}
