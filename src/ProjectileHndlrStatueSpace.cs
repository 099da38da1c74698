/*
 * Spirals a pooled projectile toward targetPoint, steering 45 degrees to one side of the target
 * direction each physics step, at a speed carried in the data's duration field. While it overlaps
 * a Shield or Player HitSensor it deals damage, at most once per 0.5 seconds, and after 4 seconds
 * it returns to queueStatueSpaceTp1. Update only advances the damage timer; FixedUpdate does
 * steering and lifetime.
 */
using UnityEngine;


public class ProjectileHndlrStatueSpace : MonoBehaviour,IdamageBox,IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;

    private float curDamage;
    private float curKnockBack;
    private Vector2 dirVerticality;
    private float attckCycle;

    [HideInInspector]public Vector2 targetPoint;
    [HideInInspector] public float prjctimeSpeed;

    private Rigidbody2D rigid;



    private float curTime;

    public StrMobExtrnPrjc inform { set => strBullet = value; }

    public float damage { get => curDamage; set => curDamage = value; }
    public float knockBack { get => curKnockBack; set => curKnockBack = value; }



    public void Awake()
    {
        rigid = this.GetComponent<Rigidbody2D>();
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col != null && attckCycle > 0.5f)
        {
            GameObject obj = col.transform.gameObject;


            HitSensor script;
            // Shield is tested before Player; both branches deal the same damage and reset the
            // timer.
            if (
                obj.TryGetComponent<HitSensor>(out script) && script.objectType == ObjectType.Shield)
            {
                this.attckCycle = 0;
                script.Hit(strBullet.damage, 0f);
            }
            else if (
                obj.TryGetComponent<HitSensor>(out script) && script.objectType == ObjectType.Player)
            {
                attckCycle = 0;
                script.Hit(strBullet.damage, 0f);
            }
        }


       
    }

    private void FixedUpdate()
    {
        // The larger of the two capped axis gaps scales speed, so it slows only within 1 unit on
        // both axes; gaps of (0.5, 0.2) give 0.5.
        float firstFigure = Mathf.Min(1f, Mathf.Abs(targetPoint.x - this.transform.position.x));
        float lastFigure = Mathf.Min(1f, Mathf.Abs(targetPoint.y - this.transform.position.y));

        float figute = Mathf.Max(firstFigure, lastFigure);
        
        
        Vector2 firstVecForTarget = (targetPoint - (Vector2)this.transform.position).normalized;
        
        // With dirVerticality (-1,1) this is the target direction turned 90 degrees
        // counterclockwise, with (1,-1) clockwise; adding it and normalizing gives a heading 45
        // degrees off target.
        var lastVecForDir = new Vector2(firstVecForTarget.y * dirVerticality.x, 
            firstVecForTarget.x * dirVerticality.y);

        var vecPerFinal = firstVecForTarget + lastVecForDir;
        
        rigid.velocity = vecPerFinal.normalized * prjctimeSpeed * figute;

        curTime += Time.deltaTime;
        if (curTime > 4f)
        {
            curTime = 0;
            DeactivBullet();
        }

    }

    private void OnEnable()
    {
        this.transform.position = strBullet.startPoint;
        targetPoint = strBullet.targetPoint;
        prjctimeSpeed = strBullet.duration;
        // Reset so the first hit after enabling waits 0.5 seconds.
        attckCycle = 0f;

        // punchPower 1 turns counterclockwise; any other value turns clockwise.
        if (strBullet.punchPower == 1)
            dirVerticality = new Vector2(-1, 1);
        else
            dirVerticality = new Vector2(1, -1);


    }

    private void Update()
    {
        attckCycle += Time.deltaTime;
    }

    void DeactivBullet()
    {
        curTime = 0;
        MonsterPrjctManager.queueStatueSpaceTp1.Enqueue(this.gameObject);
        this.gameObject.SetActive(false);

    }

    public void InitPrjc()
    {
    }
}
