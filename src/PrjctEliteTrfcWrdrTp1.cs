/*
 * Throws a projectile in two stages. OnEnable launches it mostly upward with a slight random
 * sideways lean and 70% to 90% of Speed. After 0.4 s, Update slows it to 80% and adds a second
 * impulse along targetPoint. It returns to its pool on timeout or on shield, ground or
 * downward-moving player contact.
 */
using UnityEngine;

public class PrjctEliteTrfcWrdrTp1 : MonoBehaviour, IMobExternalPrjc
{
    // ====================================================== //

    [SerializeField] private Rigidbody2D rigid;

    // ====================================================== //

    private StrMobExtrnPrjc strBullet;
    public StrMobExtrnPrjc inform { set { strBullet = value; } }

    ///////////////////////////////////////////////////

    private float lifeTime = 0f;
    private bool onceEnable = false;

    // ====================================================== //

    private void OnEnable()
    {
        lifeTime = 0f;
        onceEnable = true;
        transform.position = strBullet.startPoint;

        rigid.velocity = Vector2.zero;

        // startPoint cancels out, leaving (rx, 1) normalized with rx in [-0.3, 0.3]. An rx of 0.3
        // gives about (0.29, 0.96), so the launch stays within about 17 degrees of straight up.
        Vector2 dirVector = (strBullet.startPoint + (Vector2.up + new Vector2(Random.Range(-.3f, .3f), 0f)) - strBullet.startPoint).normalized;
        rigid.AddForce(dirVector * strBullet.Speed * Random.Range(.7f, .9f), ForceMode2D.Impulse);
    }

    private void Update()
    {
        RotateForVelocity();

        lifeTime += Time.deltaTime;
        if (lifeTime >= strBullet.duration)
        {
            DeactivateBullet();
        }
        else if (lifeTime >= .4f && onceEnable)
        {
            // This runs once, guarded by onceEnable. Because the duration check comes first, a
            // duration of 0.4 s or less ends the shot before this second push.
            rigid.velocity = new Vector2(rigid.velocity.x * .8f, rigid.velocity.y * .8f);
            onceEnable = false;
            // targetPoint is not normalized, so its length scales the push: (2, 0) with Speed 5
            // adds an impulse of (10, 0).
            rigid.AddForce(strBullet.targetPoint * strBullet.Speed, ForceMode2D.Impulse);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform != null)
        {
            if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
            {
                DeactivateBullet();

                HitSensor playerHitSP;
                col.TryGetComponent<HitSensor>(out playerHitSP);
                playerHitSP.Hit(strBullet.damage, 0f, true);
            }
            else if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                // The player is only hit while the projectile is falling (negative y velocity); on
                // the way up it passes through.
                if (rigid.velocity.y < 0)
                {
                    DeactivateBullet();

                    HitSensor playerHitSP;
                    col.TryGetComponent<HitSensor>(out playerHitSP);
                    playerHitSP.Hit(strBullet.damage, 0f, true);
                    playerHitSP.KnockBack(Vector2.up, strBullet.punchPower);
                }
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

        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(this.gameObject);

        ///////////////////////////////////////////////////
        StrMobExtrnEfc strEfc = new StrMobExtrnEfc();
        // The effect code and the 0.35 s duration are fixed. The effect is spawned at the current
        // position before the object is switched off.
        strEfc.code = 16110201;
        strEfc.point = transform.position;
        strEfc.duration = .35f;
        MonsterEffectManager.RunExternalEfc(strEfc.code, strEfc);

        ///////////////////////////////////////////////////
        this.gameObject.SetActive(false);
    }
}
