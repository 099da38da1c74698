/*
 * Pooled straight-line bullet aimed from strBullet.startPoint at strBullet.targetPoint with a
 * small random spread. OnEnable fixes the direction and sprite rotation, FixedUpdate holds the
 * velocity at that direction times strBullet.Speed, and Update linecasts one physics step ahead
 * against the ground, player and player-shield layers. The bullet ends after 50 units of travel,
 * on a player or shield hit, or on ground unless strBullet.duration is exactly 1. BulletDisable
 * plays an impact effect at objEndPoint, returns the object to the pool and deactivates it.
 */
using UnityEngine;

public class PrjctBossResrcherTp1 : MonoBehaviour, IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;

    [SerializeField]
    private GameObject objEndPoint;

    private Rigidbody2D rigid;

    private Vector2 dir;

    private Vector2 startPoint;

    private int layerNumber;

    public StrMobExtrnPrjc inform
    {
        set
        {
            strBullet = value;
        }
    }

    private Vector2 getVecFromTarget => (Vector2)base.transform.position - strBullet.targetPoint;

    private void Awake()
    {
        layerNumber = (1 << UnionFactorRead.getLayerNumberInforms.forGround) | (1 << UnionFactorRead.getLayerNumberInforms.forPlayer) | (1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer);
        rigid = base.gameObject.GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        base.transform.position = strBullet.startPoint;
        startPoint = base.transform.position;
        Vector2 vector = getVecFromTarget;
        // Each axis of the unit direction is nudged by up to 0.05 and the result is renormalized,
        // so the aim shifts by only a few degrees.
        vector = vector.normalized + new Vector2(UnityEngine.Random.Range(-0.05f, 0.05f), UnityEngine.Random.Range(-0.05f, 0.05f));
        Vector2 normalized = vector.normalized;
        // Vector2.Angle is unsigned, so the sign of y makes downward shots negative: a direction
        // of (0, -1) gives -90.
        float num = Vector2.Angle(-normalized, Vector2.right) * Mathf.Sign(-normalized.y);
        base.transform.rotation = Quaternion.Euler(0f, 0f, num);
        dir = -normalized;
    }

    private void Update()
    {
        float num = Mathf.Pow(base.transform.position.x - startPoint.x, 2f);
        float num2 = Mathf.Pow(base.transform.position.y - startPoint.y, 2f);
        Vector2 point = (Vector2)base.transform.position + rigid.velocity * Time.fixedDeltaTime;
        RaycastHit2D raycastHit2D = Physics2D.Linecast(base.transform.position, point, layerNumber);
        // 2500 is 50 squared, compared with the squared distance from startPoint.
        if (num + num2 > 2500f)
        {
            BulletDisable();
        }
        else if (!(raycastHit2D.transform != null) || raycastHit2D.transform.gameObject.layer != UnionFactorRead.getLayerNumberInforms.forGround || strBullet.duration == 1f)
        {
            // This branch runs with no hit, a non-ground hit, or duration 1. With duration 1, a
            // ground hit matches neither check, and the bullet keeps flying.
            if (raycastHit2D.transform != null && raycastHit2D.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
            {
                raycastHit2D.transform.TryGetComponent<HitSensor>(out var component);
                component.Hit(strBullet.damage);
                BulletDisable();
            }
            else if (raycastHit2D.transform != null && raycastHit2D.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                raycastHit2D.transform.TryGetComponent<HitSensor>(out var component2);
                component2.Hit(strBullet.damage);
                BulletDisable();
            }
        }
        else
        {
            BulletDisable();
        }
    }

    private void FixedUpdate()
    {
        rigid.velocity = dir * strBullet.Speed;
    }

    public void InitPrjc()
    {
    }

    private void BulletDisable()
    {
        StrMobExtrnEfc paramInform = new StrMobExtrnEfc
        {
            code = 1102101,
            duration = 0.4f,
            rotation = base.transform.eulerAngles,
            point = objEndPoint.transform.position
        };
        MonsterEffectManager.RunExternalEfc(paramInform.code, paramInform);
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(base.gameObject);
        base.gameObject.SetActive(false);
    }
}
