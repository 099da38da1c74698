/*
 * A pooled projectile that moves at a fixed velocity, strBullet.targetPoint times strBullet.Speed,
 * until it first damages the player or the player's shield. After that hit it stays active but
 * deals no more damage, and its velocity shrinks every physics step. It returns to the pool only
 * when strBullet.duration has passed since OnEnable.
 */
using UnityEngine;

public class ProjectileScriptDroneFireFight : MonoBehaviour, IMobExternalPrjc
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
        // targetPoint is used as a direction, not a position, and its length scales the speed:
        // (0.6,0.8) with Speed 5 moves at (3,4).
        dir = strBullet.targetPoint;
        onceHit = false;
        curduration = 0f;
    }
    private void Update()
    {
        curduration += Time.deltaTime;

        if(curduration >= strBullet.duration)
        {
            BulletDisable();
        }
    }
    /// <summary>
    /// After a hit, each physics step multiplies velocity by 0.8; at 0.02-second steps about 0.8^50
    /// ≈ 0.00001 of it remains after one second.
    /// </summary>
    private void FixedUpdate()
    {
        if (!onceHit)
            rigid.velocity = dir * strBullet.Speed;
        else
            rigid.velocity = new Vector2(rigid.velocity.x * 0.8f, rigid.velocity.y * 0.8f);
    }
    private void OnTriggerEnter2D(Collider2D _col)
    {
        // One damaging contact per activation. A player or shield collider without a HitSensor
        // leaves onceHit false.
        if (!onceHit && _col.transform)
        {
            if (_col.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer || _col.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
            {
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
