/*
 * Pooled beam that moves to its start point and takes its damage from the projectile data on
 * enable. After a 0.8 s warm-up it turns on its sound object and damages a player or shield
 * staying in its trigger, at most once every 0.1 s. When its particle system stops, it returns to
 * its own pool queue and switches off.
 */
using UnityEngine;

public class DmgBoxHndlrStatueFace : MonoBehaviour, IdamageBox, IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;

    private float curDamage;

    public float damage { get => curDamage; set => curDamage = value; }

    private float curKnockBack;
    public float knockBack
    {
        get { return curKnockBack; }
        set { curKnockBack = value; }
    }

    [SerializeField] ParticleSystem particle;
    
    [SerializeField] private GameObject objForEfcSound;

    private float attckDelay;

    float attckCycle;

    public StrMobExtrnPrjc inform { set => strBullet = value; }

    private void OnEnable() 
    {
        attckDelay = 0;
        // Both timers restart here because the object is reused from the pool.
        attckCycle = 0;
        transform.position = strBullet.startPoint;
        curDamage = strBullet.damage;
    }

    void OnTriggerStay2D(Collider2D col) 
    {
        if(attckDelay < 0.8f)
        {
            return;
        }

        if(col != null)
        {
            GameObject _obj = col.transform.gameObject;
            // attckCycle is shared by all colliders, so a player and a shield overlapping together
            // still get only one hit per 0.1 s between them.
            if(attckCycle > 0.1f && _obj.TryGetComponent(out HitSensor hitSensor))
            {
                if(hitSensor.objectType == ObjectType.Player ||
                hitSensor.objectType == ObjectType.Shield)
                {
                    attckCycle = 0;
                    hitSensor.Hit(curDamage, 0, true);
                }
            }
        }
    }

    private void Update() 
    {
        attckDelay += Time.deltaTime;
        attckCycle += Time.deltaTime;

        if(particle.isStopped)
        {
            DeactivBullet();
        }

        if(attckDelay > 0.8f)
        {
            objForEfcSound.SetActive(true);
        }
    }

    public void InitPrjc() { }

    private void DeactivBullet()
    {
        attckDelay = 0;
        objForEfcSound.SetActive(false);
        // Goes back to a dedicated queue instead of the code-keyed pool dictionary used by the
        // other projectiles.
        MonsterPrjctManager.queueStatueFaceTp1.Enqueue(this.gameObject);
        gameObject.SetActive(false);
    }
}
