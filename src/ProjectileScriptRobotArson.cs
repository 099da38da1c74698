/*
 * A pooled projectile pushed once along strBullet.targetPoint times strBullet.Speed, with a random
 * gravity scale that keeps dropping while velocity is damped each physics step. Update turns it to
 * face its velocity and returns it to the pool once strBullet.duration passes. The first player or
 * shield contact with a HitSensor deals damage, zeroes gravity and damps velocity far harder. Hits
 * do not remove it early.
 */
using UnityEngine;

public class ProjectileScriptRobotArson : MonoBehaviour, IMobExternalPrjc
{
    #region Field
    StrMobExtrnPrjc strBullet;
    Rigidbody2D rigid;
    Vector2 dir;
    float curduration;
    bool onceHit;
    #endregion

    #region Property
    public StrMobExtrnPrjc inform { set => strBullet = value; }
    #endregion

    #region Method
    public void InitPrjc()
    {

    }
    private void Awake()
    {
        rigid = transform.GetComponent<Rigidbody2D>();
    }
    private void OnEnable()
    {
        transform.position = strBullet.startPoint;
        dir = strBullet.targetPoint;
        onceHit = false;
        curduration = 0f;
        // Float range includes both ends, so gravity starts anywhere from -0.8 to 0.8.
        rigid.gravityScale = Random.Range(-0.8f, 0.8f);
        rigid.velocity = Vector2.zero;
        rigid.AddForce(dir * strBullet.Speed, ForceMode2D.Impulse);
    }
    private void Update()
    {
        curduration += Time.deltaTime;

        if (curduration >= strBullet.duration)
        {
            BulletDisable();
        }

        // At zero velocity the normalised vector is zero and Atan2(0,0) is 0, so the rotation
        // snaps to 0 degrees.
        Vector2 vtemp = rigid.velocity.normalized;
        float angle = Mathf.Atan2(vtemp.y, vtemp.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }
    private void FixedUpdate()
    {
        if (!onceHit)
        {
            // Drops by 5 over one second at 0.02-second steps, so gravity pulls ever more strongly
            // against the world gravity direction.
            rigid.gravityScale -= 0.1f;
            // At 0.02-second steps, 0.9 per step leaves about 0.9^50 ≈ 0.005 of the speed after
            // one second.
            rigid.velocity = new Vector2(rigid.velocity.x * 0.9f, rigid.velocity.y * 0.9f);
        }
        else
        {
            rigid.gravityScale = 0f;
            // A factor of 0.1 per step stops the projectile almost at once after the hit.
            rigid.velocity = new Vector2(rigid.velocity.x * 0.1f, rigid.velocity.y * 0.1f);
        }
    }
    private void OnTriggerEnter2D(Collider2D _col)
    {
        if (!onceHit && _col.transform)
        {
            if (_col.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer || _col.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
            {
                // Without a HitSensor the contact is ignored and onceHit stays false.
                if (_col.gameObject.TryGetComponent(out HitSensor hitter))
                {
                    hitter.Hit(strBullet.damage, 0f, true);
                    onceHit = true;
                }
            }
        }
    }
    private void BulletDisable()
    {
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
    }

    #endregion
}
