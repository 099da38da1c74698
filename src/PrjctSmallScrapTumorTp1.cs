/*
 * Fires a small projectile from startPoint toward targetPoint with a slightly jittered impulse. It
 * returns to its pool with an impact effect when its time runs out or it touches ground, the
 * player's shield or the player. Shield and player contacts deal damage without knockback, and all
 * other layers are ignored.
 */
using UnityEngine;

public class PrjctSmallScrapTumorTp1 : MonoBehaviour, IMobExternalPrjc
{
    // ====================================================== //

    private StrMobExtrnPrjc strBullet;
    public StrMobExtrnPrjc inform { set { strBullet = value; } }

    private Rigidbody2D rigid;

    private Vector2 dir;
    private float curDuration = 0f;

    // ====================================================== //
    private Vector2 getVecFromTarget { get { return (Vector2)transform.position - strBullet.targetPoint; } }
    // ====================================================== //

    private void Awake()
    {
        // The Rigidbody2D is fetched from this object, so the object has to carry one.
        rigid = gameObject.GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        // Velocity is reset before the impulse, so nothing left over from a previous use adds to
        // this one.
        transform.position = strBullet.startPoint;
        rigid.velocity = Vector2.zero;

        curDuration = 0f;

        // This depends on the position set above: it yields startPoint minus targetPoint, so
        // negating it below points from start to target.
        Vector2 dirVec = getVecFromTarget;
        // Each axis gets up to 0.05 of jitter before renormalizing, which tilts the shot by about
        // 3 degrees at most.
        dir = -(dirVec.normalized + new Vector2(Random.Range(-.05f, .05f), Random.Range(-.05f, .05f))).normalized;
        rigid.AddForce(dir * strBullet.Speed, ForceMode2D.Impulse);
    }

    private void Update()
    {
        curDuration += Time.deltaTime;

        if (curDuration >= strBullet.duration)
        {
            BulletDisable();
        }
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        if (_col != null)
        {
            // Contacts count only while the lifetime limit has not been passed.
            if (curDuration <= strBullet.duration)
            {
                if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
                {
                    BulletDisable();
                    return;
                }
                else
                {
                    HitSensor playerHitSnsr;
                    if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
                    {
                        // Damage is dealt before the projectile is disabled, and the return ends
                        // the handler so one contact is handled only once.
                        _col.transform.TryGetComponent(out playerHitSnsr);
                        playerHitSnsr.Hit(strBullet.damage, 0f, true);

                        BulletDisable();
                        return;
                    }
                    else if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
                    {
                        _col.transform.TryGetComponent(out playerHitSnsr);
                        playerHitSnsr.Hit(strBullet.damage, 0f, true);

                        BulletDisable();
                        return;
                    }
                }
            }
        }
    }

    ///////////////////////////////////////////////////

    public void InitPrjc()
    {

    }

    ///////////////////////////////////////////////////

    private void BulletDisable()
    {
        RunEffect(transform.position);
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(this.gameObject);
        this.gameObject.SetActive(false);
    }

    private void RunEffect(Vector2 _point)
    {
        StrMobExtrnEfc strAttckEfc = new StrMobExtrnEfc();
        strAttckEfc.code = 16100601;
        strAttckEfc.duration = .4f;
        // The effect copies the projectile's current rotation and is spawned before the object is
        // queued and switched off.
        strAttckEfc.rotation = transform.eulerAngles;
        strAttckEfc.point = _point;

        MonsterEffectManager.RunExternalEfc(strAttckEfc.code, strAttckEfc);
    }
}
