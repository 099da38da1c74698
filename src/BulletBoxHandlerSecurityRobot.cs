/*
 * A pooled straight shot that, on enable, is placed at the start point, aimed at
 * strBullet.targetPoint with a small random jitter and rotated to face its flight. FixedUpdate
 * holds velocity at dir times strBullet.Speed. Update runs a linecast one physics step ahead
 * against ground, player and player-shield layers and removes the bullet once it is more than 13
 * units from its spawn. Removal plays an effect at objEndPoint, enqueues the object in the pool
 * under strBullet.code and deactivates it.
 */
using UnityEngine;

public class BulletBoxHandlerSecurityRobot : MonoBehaviour, IMobExternalPrjc
{
    #region Field
    StrMobExtrnPrjc strBullet;
    [SerializeField] GameObject objEndPoint;
    Rigidbody2D rigid;
    Vector2 dir;                // direction
    Vector2 startPoint;           // 보스 인식 넘어가기 위한 절댓값 비교 대상
    int layerNumber;
    #endregion

    #region Property
    public StrMobExtrnPrjc inform { set => strBullet = value; }
    Vector2 getVecFromTarget { get => ((Vector2)transform.position) - strBullet.targetPoint; }
    #endregion

    #region Method
    private void Awake()
    {
        // One bit per layer index, so Linecast only reports colliders on these three layers; for
        // example, layers 3, 6 and 8 give 8 | 64 | 256 = 328.
        layerNumber = 1 << UnionFactorRead.getLayerNumberInforms.forGround | 1 << UnionFactorRead.getLayerNumberInforms.forPlayer | 1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer;
        rigid = gameObject.GetComponent<Rigidbody2D>();
    }
    private void OnEnable()
    {
        transform.position = strBullet.startPoint;
        Vector2 fromTarget, computedVector;
        float angle;
        // getVecFromTarget points from the target to the bullet; after normalising, each axis gets
        // up to ±0.05 added, so the aim wobbles by a few degrees at most.
        fromTarget = getVecFromTarget.normalized + new Vector2(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f));     // 퍼짐 방지
        computedVector = fromTarget.normalized;
        // Unsigned angle from +x to the flight direction, given the sign of its y. Flight (0,-1)
        // gives 90 * -1 = -90 degrees. Flight (-1,0) gives 180, because Mathf.Sign(0) is 1.
        angle = Vector2.Angle(-computedVector, Vector2.right) * Mathf.Sign(-computedVector.y);
        transform.rotation = Quaternion.Euler(0, 0, angle);
        dir = -computedVector;
        // Stored after the move, so the range check measures distance from this use's spawn point.
        startPoint = transform.position;
    }
    private void Update()
    {
        // Duration
        float dx = Mathf.Pow(transform.position.x - startPoint.x, 2);   // spawn으로부터 13유닛 넘어가면 Disable
        float dy = Mathf.Pow(transform.position.y - startPoint.y, 2);
        // End point one fixed physics step ahead at the current velocity, so the cast covers the
        // ground the bullet will cross before the next step.
        Vector3 pointer = (Vector2)transform.position + (rigid.velocity * Time.fixedDeltaTime);
        RaycastHit2D checker = Physics2D.Linecast(transform.position, pointer, layerNumber);    // frame에 따라 탐지 누락될수 있으니 다음 프레임 예측선 

        if(dx + dy > 169)       // x * x + y * y > = 13 * 13일 경우 
        {
            BulletDisable();
            return;
        }

        // Only the first collider the linecast meets is tested, in the order ground, shield,
        // player, so ground in front of the player blocks the hit.
        if (checker.transform != null && checker.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
        {
            BulletDisable();
            return;
        }
        if(checker.transform != null && checker.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
        {
            checker.transform.TryGetComponent(out HitSensor hitter);
            hitter.Hit(strBullet.damage, 0, true);
            BulletDisable();
            return;
        }
        if(checker.transform != null && checker.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
        {
            checker.transform.TryGetComponent(out HitSensor hitter);
            hitter.Hit(strBullet.damage, 0, true);
            BulletDisable();
            return;
        }
    }

    void FixedUpdate()
    {
        // Velocity is overwritten every physics step, so gravity, drag and collisions cannot bend
        // the path; a Speed of zero leaves the bullet in place.
        rigid.velocity = dir * strBullet.Speed;
    }
    #region Iface
    public void InitPrjc()
    {

    }

    private void BulletDisable()
    {
        // The effect takes the bullet's current rotation but appears at objEndPoint rather than at
        // the bullet's pivot.
        StrMobExtrnEfc effect = new StrMobExtrnEfc
        {
            code = 1102101,
            duration = 0.4f,
            rotation = transform.eulerAngles,
            point = objEndPoint.transform.position
        };
        MonsterEffectManager.RunExternalEfc(effect.code, effect);
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
    }
    #endregion
    #endregion
}
