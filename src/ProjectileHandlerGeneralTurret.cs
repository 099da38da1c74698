/*
 * A projectile driven by fields its owner sets directly: each frame its velocity becomes dirVector
 * times projectileSpeed. A trigger contact with a ground or platform layer, or with a Player or
 * Shield HitSensor, calls OverFunc and deactivates the object. Player and shield hits also deal
 * damage and a knockback from the projectile's transform. It never enqueues itself into a pool, so
 * OverFunc is the only finishing hook.
 */
using UnityEngine;

public class ProjectileHandlerGeneralTurret : MonoBehaviour
{
    #region Field
    /// <summary>
    /// Zero by default, so the projectile stays still until the owner assigns a direction.
    /// </summary>
    [HideInInspector] public Vector2 dirVector = new Vector2(0f, 0f);
    [HideInInspector] public float projectileSpeed = 1.0f;
    [HideInInspector] public int arrayIndex;            // MonsterProjectileManager instance의 배열 index
    [HideInInspector] public float damage;              // 투사체 damage
    /// <summary>
    /// Defaults to an empty lambda, so calling it without any assignment does nothing.
    /// </summary>
    public UnionFactorRead.UnionDelegateVoid OverFunc = () => { };      // 범용 작동 종료시 수행할 함수
    Rigidbody2D bulletRigid;
    #endregion

    #region Cycle
    void Start()
    {
        bulletRigid = transform.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Velocity is overwritten every frame; dirVector is used as given, so its length scales
        // the speed.
        bulletRigid.velocity = dirVector * projectileSpeed;
    }

    void OnTriggerEnter2D(Collider2D _col)
    {
        if (_col != null)
        {
            // 지면감지
            if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround || _col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.flatform)
            {
                // Ground does not return early, so the HitSensor check below still runs for the
                // same collider.
                OverFunc();             // 범용 수행 함수
                gameObject.SetActive(false);
            }
            // 오브젝트 감지
            if(_col.TryGetComponent(out HitSensor hitter))
            {
                if(hitter.objectType == ObjectType.Player || hitter.objectType == ObjectType.Shield)
                {
                    hitter.Hit(damage, 0, true);
                    hitter.KnockBack(transform, 0f);
                    OverFunc();
                    gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion
}
