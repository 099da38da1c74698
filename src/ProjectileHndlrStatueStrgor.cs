/*
 * Throws a pooled debris piece once in a random upward direction, impulse strength in [4, 6.8).
 * Each frame the whole object turns by a further power degrees toward its horizontal travel.
 * Touching ground, or a Player or Shield HitSensor (hit first), ends it: a 2-second effect spawns,
 * the object returns to the pool queue for its code and deactivates.
 */
using UnityEngine;


public class ProjectileHndlrStatueStrgor : MonoBehaviour ,IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;
    public Rigidbody2D rigid;

    private float dgr;
    private float power;

    public StrMobExtrnPrjc inform { set => strBullet = value; }

    
    

 
    public void InitPrjc()
    {
       
    }

    private void OnEnable()
    {
        this.transform.position = strBullet.startPoint;
     
        float x1 = UnityEngine.Random.Range(-1f, 1f);
        // y is never negative, so the throw never points down; if both draws are 0 the normalized
        // vector is zero and no impulse is applied.
        float y1 = UnityEngine.Random.Range(0f, 1f);
        power = Random.Range(4f , 68f / 10f);
        
        Vector2 dir = new Vector2(x1, y1).normalized;
        rigid.velocity = Vector2.zero;
        rigid.AddForce( dir * power, ForceMode2D.Impulse);
    }

    private void Update()
    {
        float dir = Mathf.Sign(rigid.velocity.x);
        // Frame-based: with power 5 the angle changes by 5 degrees each rendered frame.
        dgr += dir;

        this.transform.eulerAngles = new Vector3(0, 0, dgr * power);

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
                // Other HitSensor types are ignored and the piece keeps flying.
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
            duration = 2f,
            rotation = this.transform.eulerAngles,
            point = this.transform.position
        };
        
        
        MonsterPrjctManager.dicAllExternalPrj[this.strBullet.code].Enqueue(this.gameObject);
        MonsterEffectManager.RunExternalEfc(efc.code , efc);
        this.gameObject.SetActive(false);

    }
}
