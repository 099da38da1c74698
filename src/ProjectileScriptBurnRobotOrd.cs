/*
 * Fires a pooled projectile once with an impulse of the data's Speed toward its targetPoint, with
 * up to ±0.05 of jitter per axis, and turns it every physics step to face its velocity. Each
 * Update casts a line centred on the projectile against ground, player and player-shield layers,
 * then checks in order lifetime, a ground hit, a shield hit and a player hit; each ends the
 * projectile, the last two after calling Hit on the struck HitSensor. BulletDisable plays the
 * optional sound, spawns a 0.4-second effect at objEndPoint and returns the object to the pool
 * queue for its code.
 */
using UnityEngine;


public class ProjectileScriptBurnRobotOrd : MonoBehaviour ,IMobExternalPrjc
{

    private StrMobExtrnPrjc strBullet;
    [SerializeField] private GameObject objEndPoint;
    [SerializeField] private AudioSourceController scriptForEfcSound;

    private Rigidbody2D rigid;
    
    /// <summary>
    /// Points from the target to the projectile; OnEnable negates it to get the flight direction.
    /// </summary>
    private Vector2 getVecFromTarget => (Vector2)this.transform.position - strBullet.targetPoint;
    private Vector2 dir;
    private Vector2 startPoint;
    /// <summary>
    /// Holds a bitmask of three layers, used as the cast's layer mask.
    /// </summary>
    private int layerNumber;
    private float curDuration;
    public StrMobExtrnPrjc inform { set => strBullet = value; }

    private void Awake()
    {
        layerNumber = (1 << UnionFactorRead.getLayerNumberInforms.forGround)
            | (1 << UnionFactorRead.getLayerNumberInforms.forPlayer)
            | (1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer);
        rigid = this.gameObject.GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        this.transform.position = strBullet.startPoint;
        startPoint = this.transform.position;
        
        curDuration = 0;

        Vector2 dirForTransform;
        
        float angle1;
        Vector2 normalized = getVecFromTarget.normalized + new Vector2(Random.Range(-.05f, .05f), Random.Range(-0.05f, 0.05f));
        dirForTransform = normalized.normalized;
        // Same heading FixedUpdate later computes with Atan2: the angle from +x to the flight
        // direction, signed by its y; flying straight down gives -90.
        angle1 = Vector2.Angle(-dirForTransform, Vector2.right) * Mathf.Sign(-dirForTransform.y);
        this.transform.rotation = Quaternion.Euler(0, 0, angle1);
        dir = -dirForTransform;
        
        // Zeroed first so the impulse alone sets a reused object's launch speed.
        rigid.velocity = Vector2.zero;
        rigid.AddForce(dir * strBullet.Speed ,ForceMode2D.Impulse);
    }

    private void Update()
    {
        curDuration += Time.deltaTime;



        Vector2 gap = (Vector2)(objEndPoint.transform.position - this.transform.position);

        // The start mirrors objEndPoint through the projectile, so an end point 0.5 units ahead
        // gives a 1-unit cast from 0.5 behind to 0.5 ahead.
        Vector2 tempVec = (Vector2)this.transform.position + new Vector2(-gap.x,-gap.y);

       RaycastHit2D hit = Physics2D.Linecast(tempVec,objEndPoint.transform.position,layerNumber);


        Debug.DrawLine(tempVec, objEndPoint.transform.position, Color.blue, 0.5f);


        // Lifetime is checked before hits, so once it has expired a hit in that frame deals no
        // damage.
        if (curDuration > strBullet.duration)
        {
            BulletDisable();
            return;
        }

        if (hit.transform != null && hit.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
        {
            BulletDisable();
            return;
        }
     
        // Linecast returns only the first collider, so at most one of the hit branches applies per
        // frame.
        if (hit.transform != null && hit.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
        {
            HitSensor script;
            hit.transform.TryGetComponent(out script);
            script.Hit(strBullet.damage, 0f);
            BulletDisable();
            return;
        }


        if (hit.transform != null && hit.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
        {
            HitSensor script;
            hit.transform.TryGetComponent(out script);
            script.Hit(strBullet.damage, 0f);
            BulletDisable();
        }

    }

    private void FixedUpdate()
    {
        Vector2 dir =rigid.velocity.normalized;
        // A zero velocity normalizes to zero and Atan2(0, 0) is 0, so a stopped projectile faces
        // +x.
        float angle1 = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        this.transform.rotation = Quaternion.Euler(0, 0, angle1);

      
    }
   

    public void InitPrjc()
    {
        
    }

    void BulletDisable()
    {

        if (scriptForEfcSound != null)
        {

            scriptForEfcSound.PlayAudio(true);
        }

       
        // The effect appears at objEndPoint, not the centre, with the current rotation.
        StrMobExtrnEfc efc = new StrMobExtrnEfc
            {
                code = decimal.ToInt32(1_1021_01),
                duration = .4f,
                rotation = this.transform.eulerAngles,
                point= objEndPoint.transform.position

            };

        MonsterEffectManager.RunExternalEfc(efc.code, efc);


        MonsterPrjctManager.dicAllExternalPrj[this.strBullet.code].Enqueue(this.gameObject);
        this.gameObject.SetActive(false);

    }


   
}
