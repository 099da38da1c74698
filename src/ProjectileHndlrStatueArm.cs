/*
 * Flies a pooled arm straight at 20 units per second toward where the player was at enable time,
 * with a random tilt. After a 0.1 second grace period, each Update casts a line between endObj1
 * and endObj2 against ground, player and player-shield layers. It is disabled past about 24.5
 * units of travel, on striking the player or a shield (after calling Hit on any HitSensor there),
 * on striking ground while punchPower is 0, or after the data's duration with nothing hit.
 * BulletDisable returns it to queueStatueArmTp1 and starts an impact effect where it stands.
 */
using UnityEngine;


public class ProjectileHndlrStatueArm : MonoBehaviour ,IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;
    [SerializeField] private GameObject objEndPoint;
    public GameObject endObj1;
    public GameObject endObj2;
    
    private Rigidbody2D  rigid;
    
    private Vector2 getVecFromTarget =>  this.transform.position - UnionFactorRead.player.transform.position;

    private float advTime;
    private Vector2 dir;
    private Vector2 startPoint;
    
    public UnionFactorRead.UnionDelegateVoid<GameObject> funcDisableBullet;
    public StrMobExtrnPrjc inform { set => strBullet = value; }



    private void Awake()
    {
       
        rigid = this.gameObject.GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        this.transform.position = strBullet.startPoint;
        startPoint = this.transform.position;
        
        Vector2 dirForTransform;
        
        
        float angle1;
        // getVecFromTarget points from the player to the arm, so dir, its negation, heads toward
        // the player; each axis gets up to ±0.3 of jitter before renormalizing.
        Vector2 normalized = getVecFromTarget.normalized + new Vector2(Random.Range(-.3f, .3f), Random.Range(-0.3f, 0.3f));
        dirForTransform = normalized.normalized;
        // Signing the angle to down by x maps the local down axis onto the away-from-player
        // vector, so local up faces the flight direction.
        angle1 = Vector2.Angle(dirForTransform, Vector2.down) * Mathf.Sign(dirForTransform.x);
        this.transform.rotation = Quaternion.Euler(0, 0, angle1);
        
        advTime = 0;
        dir = -dirForTransform;
    }

    private void Update()
    {
        // Squared distance from the start point; the limit of 600 is about 24.5 units.
        float pow1 = Mathf.Pow(this.transform.position.x - startPoint.x, 2f);
        float pow2 = Mathf.Pow(this.transform.position.y - startPoint.y ,2f);



        
        advTime+=Time.deltaTime;
        // For the first 0.1 seconds neither the cast nor the range check runs.
        if(advTime < 0.1f)
            return ;
        RaycastHit2D hit= Physics2D.Linecast(endObj1.transform.position , endObj2.transform.position ,
            (1 << UnionFactorRead.getLayerNumberInforms.forGround ) |
            (1 << UnionFactorRead.getLayerNumberInforms.forPlayer )|
            (1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer) );

        

        // Range is checked whatever the cast hits; duration only when it hits nothing.
        if (pow1 + pow2 > 600f)
        {
            BulletDisable();
            return ;
        }

        if (hit.transform != null)
        {

            // With nonzero punchPower a ground hit neither disables nor matches the player test,
            // so the arm keeps flying through ground.
            if (hit.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround &&
                strBullet.punchPower == 0)
            {
                BulletDisable();return ;
            }
               

            if (hit.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer||
                hit.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer )
            {

                HitSensor script ;
                hit.transform.TryGetComponent(out script);

                if (script != null)
                {
                    script.Hit(strBullet.damage, 0f);
                }
                
                
                
                BulletDisable();return ;
            }
        }
        else if (strBullet.duration < advTime)
            BulletDisable();
       
    }

    private void FixedUpdate()
    {

        // Velocity is reassigned every physics step, so collisions cannot change the arm's course
        // or speed.
        rigid.velocity = dir* 20f;
    }

    public void InitPrjc()
    {
        
    }

    void BulletDisable()
    {
        MonsterPrjctManager.queueStatueArmTp1.Enqueue(this.gameObject);
        // The effect takes the arm's current rotation and position and lasts 1 second.
        StrMobExtrnEfc efc = new StrMobExtrnEfc
        {
            code = decimal.ToInt32(1_1092_01),
            duration = 1f,
            rotation = this.transform.eulerAngles,
            point = this.transform.position

        };
        MonsterEffectManager.RunExternalEfc(efc.code,efc);
        this.gameObject.SetActive(false);
    }
}
