/*
 * Works like PrjctBossTransprtrTp1: one impulse along the direction in targetPoint, then damage on
 * shield or player contact, with upward knockback for the player only. It returns to the pool on
 * contact, on ground or on timeout. This one also caps vertical speed each frame and uses a
 * smaller impact effect.
 */
using UnityEngine;

public class PrjctBossTransprtrTp2 : MonoBehaviour, IMobExternalPrjc
{
    // ====================================================== //

    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private AudioSourceController audioContrScript;

    // ====================================================== //

    private StrMobExtrnPrjc strBullet;
    public StrMobExtrnPrjc inform { set { strBullet = value; } }

    private float lifeTime = 0f;

    // ====================================================== //

    private void OnEnable()
    {
        lifeTime = 0f;
        transform.position = strBullet.startPoint;

        rigid.velocity = Vector2.zero;

        // targetPoint is a direction here, and normalizing drops its length, so only Speed sets
        // the size of the impulse.
        Vector2 dirVector = strBullet.targetPoint.normalized;
        rigid.AddForce(dirVector * strBullet.Speed, ForceMode2D.Impulse);
    }

    private void Update()
    {
        lifeTime += Time.deltaTime;
        if (lifeTime >= strBullet.duration)
        {
            DeactivateBullet();
        }

        // Caps vertical speed at Speed, keeping its sign and leaving x untouched. With Speed 8, a
        // vertical speed of -12 becomes -8.
        if (Mathf.Abs(rigid.velocity.y) > strBullet.Speed)
        {
            rigid.velocity = new Vector2(rigid.velocity.x, Mathf.Sign(rigid.velocity.y) * strBullet.Speed);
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
                // Deactivation comes first, then damage and knockback, because the method keeps
                // running after SetActive(false).
                DeactivateBullet();

                HitSensor playerHitSP;
                col.TryGetComponent<HitSensor>(out playerHitSP);
                playerHitSP.Hit(strBullet.damage, 0f, true);
                playerHitSP.KnockBack(Vector2.up, strBullet.punchPower);
            }
            else if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
            {
                DeactivateBullet();
            }
        }
    }

    ///////////////////////////////////////////////////

    public void InitPrjc() { }

    private void DeactivateBullet()
    {
        rigid.velocity = Vector2.zero;

        // The instance is enqueued under strBullet.code in the shared queue dictionary before the
        // effect and sound start.
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(this.gameObject);

        ///////////////////////////////////////////////////
        StrMobExtrnEfc strEfc = new StrMobExtrnEfc();
        strEfc.code = 16100501;
        strEfc.point = transform.position;
        strEfc.duration = 0.2f;
        strEfc.scale = new Vector3(.7f, .7f, 1f);
        MonsterEffectManager.RunExternalEfc(strEfc.code, strEfc);
        audioContrScript.PlayAudio(true);

        ///////////////////////////////////////////////////
        this.gameObject.SetActive(false);
    }
}
