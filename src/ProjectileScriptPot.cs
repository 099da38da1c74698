/*
 * A pooled thrown object that gets one impulse along the normalised strBullet.targetPoint, scaled
 * by strBullet.Speed, and then moves under its physics body alone. It ends after
 * strBullet.duration or on a trigger contact with the player's shield, the player or ground. The
 * first two deal damage, and the player also takes an upward knockback of strBullet.punchPower.
 * Ending plays a sound, stops the body, plays an effect, enqueues the object under strBullet.code
 * and deactivates it.
 */
using UnityEngine;

public class ProjectileScriptPot : MonoBehaviour, IMobExternalPrjc
{
    #region Field
    [SerializeField] Rigidbody2D rigid;
    [SerializeField] AudioSourceController scriptForEfcSound;
    StrMobExtrnPrjc strBullet;
    float lifeTime;
    #endregion

    #region Property
    public StrMobExtrnPrjc inform { set => strBullet = value; }
    #endregion

    #region Method
    private void OnEnable()
    {
        lifeTime = 0;
        transform.position = strBullet.startPoint;
        // Cleared so the impulse does not add to velocity left from the previous use.
        rigid.velocity = Vector2.zero;
        // Only the angle of targetPoint matters after normalising; a zero targetPoint gives no
        // impulse.
        Vector2 dir = strBullet.targetPoint.normalized;
        rigid.AddForce(dir * strBullet.Speed, ForceMode2D.Impulse);
    }
    private void Update()
    {
        lifeTime += Time.deltaTime;
        if(lifeTime >= strBullet.duration)
        {
            DeactivateBullet();
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.transform != null)
        {
            // 실드 감지
            if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
            {
                // Deactivation comes before the damage call; both run within this same callback.
                DeactivateBullet();
                col.TryGetComponent(out HitSensor hitted);
                hitted.Hit(strBullet.damage, 0, true);
                return;
            }
            // 플레이어 감지
            if(col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                DeactivateBullet();
                col.TryGetComponent(out HitSensor hitted);
                hitted.Hit(strBullet.damage, 0, true);
                // Knockback straight up, with strBullet.punchPower as its strength.
                hitted.KnockBack(Vector2.up, strBullet.punchPower);
                return;
            }
            // 지면 감지
            if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
            {
                DeactivateBullet();
                return;
            }
        }
    }
    #region Iface
    public void InitPrjc()
    {
        
    }
    private void DeactivateBullet()
    {
        // The sound is started before the object is deactivated.
        scriptForEfcSound.PlayAudio(true);
        // Zeroed so the pooled object holds no velocity while inactive.
        rigid.velocity = Vector2.zero;
        StrMobExtrnEfc effect = new StrMobExtrnEfc
        {
            code = 1102101,
            duration = 0.4f,
            rotation = transform.eulerAngles,
            point = transform.position
        };
        MonsterEffectManager.RunExternalEfc(effect.code, effect);
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
    }
    #endregion
    #endregion
}
