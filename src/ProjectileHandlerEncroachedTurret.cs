/*
 * A pooled shot fired once from strBullet.startPoint toward strBullet.targetPoint with a slight
 * random spread; after that, the physics body moves it freely. Update returns it to the pool after
 * strBullet.duration. Trigger contacts with ground, the player's shield or the player end it
 * earlier, and the latter two deal strBullet.damage first. Every ending plays the same effect at
 * the shot's position, enqueues it under strBullet.code and deactivates it.
 */
using UnityEngine;

public class ProjectileHandlerEncroachedTurret : MonoBehaviour, IMobExternalPrjc
{
    #region Field
    StrMobExtrnPrjc strBullet;
    Rigidbody2D rigid;
    Vector2 dir;
    Vector2 startPoint;
    int layerNumber;
    float curDuration;
    #endregion

    #region Property
    public StrMobExtrnPrjc inform { set => strBullet = value; }
    Vector2 getVecFromTarget { get => ((Vector2)transform.position) - strBullet.targetPoint; }
    #endregion

    #region Method
    private void Awake()
    {
        layerNumber = 1 << UnionFactorRead.getLayerNumberInforms.forGround | 1 << UnionFactorRead.getLayerNumberInforms.forPlayer | 1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer;
        rigid = gameObject.GetComponent<Rigidbody2D>();
    }
    private void OnEnable()
    {
        transform.position = strBullet.startPoint;      // SetPos
        startPoint = transform.position;
        curDuration = 0f;                               // 초기화

        // Calc Method
        Vector2 fromTarget, computedVector;
        // Unit vector from the target to the shot, jittered by up to ±0.05 on each axis.
        fromTarget = getVecFromTarget.normalized + new Vector2(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f));     // 퍼짐 방지
        computedVector = fromTarget.normalized;
        // Negated so dir points from the shot toward the target.
        dir = -computedVector;
        // A single impulse with no per-step velocity set; gravity and drag on the body act
        // unchecked; velocity left from a past use is cleared first.
        rigid.velocity = Vector2.zero;
        // An impulse of Speed on a body of mass m gives a starting speed of Speed / m; mass 2 and
        // Speed 10 start it at 5 units per second.
        rigid.AddForce(dir * strBullet.Speed, ForceMode2D.Impulse);
    }

    void Update()
    {
        curDuration += Time.deltaTime;

        // A duration of zero or less removes the shot on its first frame.
        if (curDuration >= strBullet.duration)
        {
            BulletDisable();
        }
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        // Contacts only count while curDuration is still within strBullet.duration.
        if (_col != null && curDuration <= strBullet.duration)
        {
            // Ground
            if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
            {
                BulletDisable();
                return;
            }
            // Sheild
            if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
            {
                // The shield's HitSensor takes the damage before the shot is removed.
                _col.transform.TryGetComponent(out HitSensor hitter);
                hitter.Hit(strBullet.damage, 0, true);
                BulletDisable();
                return;
            }
            // Player
            if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                _col.transform.TryGetComponent(out HitSensor hitter);
                hitter.Hit(strBullet.damage, 0, true);
                BulletDisable();
                return;
            }
        }
    }
    #region Iface
    public void InitPrjc()
    {

    }
    /// <summary>
    /// Shared ending for timeout and every contact: effect, pool enqueue, deactivation.
    /// </summary>
    void BulletDisable()
    {
        StrMobExtrnEfc effect = new StrMobExtrnEfc
        {
            code = 1102101,
            duration = 0.4f,
            rotation = transform.eulerAngles,
            point = transform.position
        };
        // efc call
        MonsterEffectManager.RunExternalEfc(effect.code, effect);
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
    }
    #endregion
    #endregion
}
