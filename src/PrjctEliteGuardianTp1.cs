/*
 * Drives a fast projectile that finds its hits with a raycast instead of trigger events.
 * FixedUpdate holds the velocity at 30 toward targetPoint, offset by a small random vertical
 * amount chosen on enable. Update turns the sprite along that velocity and casts ahead. On a
 * detected player, shield or ground contact it deals damage where that applies and returns the
 * object to its pool; otherwise it expires after duration.
 */
using UnityEngine;

public class PrjctEliteGuardianTp1 : MonoBehaviour, IMobExternalPrjc
{
    // ====================================================== //

    [SerializeField] private Rigidbody2D rigid;

    // ====================================================== //

    private StrMobExtrnPrjc strBullet;
    public StrMobExtrnPrjc inform { set { strBullet = value; } }

    ///////////////////////////////////////////////////

    private Vector2 vecForBullet { get { return transform.position; } }

    private LayerMask layersDetected;

    private float lifeTime = 0f;
    private float valueRandom = 0f;

    // ====================================================== //

    private void OnEnable()
    {
        lifeTime = 0f;
        // The offset in [-0.4, 0.4] is picked once per activation, so each shot keeps one straight
        // line while shots spread slightly from each other.
        valueRandom = Random.Range(-.4f, .4f);
        transform.position = strBullet.startPoint;
        rigid.velocity = Vector2.zero;
    }

    private void Start()
    {
        // Start runs once per instance, so the mask is built a single time and kept across pool
        // reuse. Because << binds tighter than |, each layer adds one bit.
        layersDetected = 1 << UnionFactorRead.getLayerNumberInforms.forPlayer |
                         1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer |
                         1 << UnionFactorRead.getLayerNumberInforms.forGround;
    }

    private void FixedUpdate()
    {
        Vector2 dirVector = (strBullet.targetPoint + new Vector2(0f, valueRandom) - strBullet.startPoint).normalized;
        rigid.velocity = dirVector * 30;
    }

    private void Update()
    {
        RotateForVelocity();
        if (ShotRayForCol())
        {
            DeactivateBullet();
        }
        else
        {
            // Lifetime is checked before this frame's time is added.
            if (lifeTime >= strBullet.duration) { DeactivateBullet(); }
        }
        lifeTime += Time.deltaTime;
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

        StrMobExtrnEfc strEfc = new StrMobExtrnEfc();
        strEfc.code = 16110101;
        strEfc.point = transform.position;
        strEfc.duration = .3f;
        MonsterEffectManager.RunExternalEfc(strEfc.code, strEfc);

        this.gameObject.SetActive(false);
    }
    
    private bool ShotRayForCol()
    {
        // The ray reaches as far as the bullet moves in one physics step, speed times
        // fixedDeltaTime. At 30 units per second and a 0.02 s step, that is 0.6 units.
        RaycastHit2D hit = Physics2D.Raycast(vecForBullet, rigid.velocity.normalized, Vector2.Distance(Vector2.zero, rigid.velocity) * Time.fixedDeltaTime, layersDetected);

        if (hit.transform != null)
        {
            if (hit.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer ||
                hit.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                HitSensor playerHitSP;
                hit.transform.TryGetComponent<HitSensor>(out playerHitSP);
                playerHitSP.Hit(strBullet.damage, 0f, true);
            }
            // Any hit on the mask ends the shot, including ground, which deals no damage.
            return true;
        }

        return false;
    }
}
