/*
 * Throws a pooled rolling projectile with one impulse along the data's dirForPunch, strength
 * random in [8, 10.4). Each frame its image child spins toward its horizontal travel. Touching
 * ground, or a HitSensor of type Player or Shield, ends it, the sensor being hit first.
 * BulletDisable spawns a 1-second effect, returns the object to the pool queue for its code and
 * deactivates it.
 */
using UnityEngine;


public class ProjectileHndlrStatueRollor : MonoBehaviour ,IMobExternalPrjc
{

    private StrMobExtrnPrjc strBullet;
    public Rigidbody2D rigid;
    public GameObject objForImage;

    private float dgr;
    private float power;
    public StrMobExtrnPrjc inform { set => strBullet = value; }

    
    

 
    public void InitPrjc()
    {
       
    }

    private void OnEnable()
    {
        this.transform.position = strBullet.startPoint;
        Vector2 dirForTransform = strBullet.dirForPunch;
        // Cleared before the impulse so a reused object keeps none of its old velocity.
        rigid.velocity = Vector2.zero;

        power = Random.Range(8f, 104f / 10f);

        rigid.AddForce( dirForTransform.normalized * power,ForceMode2D.Impulse);
    }

    private void Update()
    {

        float dir = Mathf.Sign(rigid.velocity.x);
        // Spin grows per frame, not per second: with power 9 the image turns 18 degrees each
        // frame. dgr is never reset on enable.
        dgr += dir*2f;

        objForImage.transform.eulerAngles = new Vector3(0, 0, dgr*power);
        
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col != null)
        {
            GameObject obj = col.transform.gameObject;

            if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
            {
                BulletDisable();return ;
            }

            HitSensor script;
    
            if (obj.TryGetComponent<HitSensor>(out script))
            {
                // Other HitSensor types are ignored and the roller keeps going.
                if (script.objectType == ObjectType.Player || script.objectType == ObjectType.Shield )
                {
                    script.Hit(strBullet.damage ,0f);
                    BulletDisable();
                }
            }
                

        }

    }

    void BulletDisable()
    {

        StrMobExtrnEfc efc = new StrMobExtrnEfc
        {
            code = decimal.ToInt32(1_1083_01),
            duration = 1f,
            rotation = this.transform.eulerAngles,
            point = this.transform.position
        };

        MonsterPrjctManager.dicAllExternalPrj[this.strBullet.code].Enqueue(this.gameObject);
        
        MonsterEffectManager.RunExternalEfc(efc.code , efc);
        this.gameObject.SetActive(false);
    }
}
