/*
 * Moves a pooled projectile in a zigzag toward a point 2.5 units above the player, in four stages
 * chosen by curProgrIndex. Stages 0 to 2 each call Move toward the next waypoint: a point 20% of
 * the way to the target pushed 4 units to one side of the start direction, a point 60% of the way
 * pushed 4 units to the other side, then the target itself. Waypoints are recomputed from the
 * player's live position every physics step. Stage 3 holds still for just over 0.1 seconds and
 * returns the object to its queue.
 */
using static UnionFactorRead;
using UnityEngine;


public class ProjectileHndlrStatueCrack : MonoBehaviour ,IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;
    private Rigidbody2D rigid;
    private int curProgrIndex;

    private UnionDelegateVoid[] funcsMoving = new UnionDelegateVoid[4];

    public float speed;
    private float minorValue;
    private Vector2 startPoint;
    private Vector2 startDir;
    private float testTime;

    private Vector2 getTargetPoint => UnionFactorRead.player.transform.position + Vector3.up*2.5f;
    private float getDistanceToTarget => Vector2.Distance(getTargetPoint, startPoint);
    private Vector2 getDirVectorToTarget => ( getTargetPoint- (Vector2)this.transform.position).normalized;
    
    /// <summary>
    /// Mathf.Sign returns 1 for zero, so an offset is always applied; minorValue only picks the
    /// side.
    /// </summary>
    private Vector2 getGapPointTp1 => Vector2.Lerp(startPoint, getTargetPoint, .2f) + GetVectorPerpendclrt((startDir) * Mathf.Sign(minorValue)) * 4f;
    private Vector2 getGapPointTp2 => Vector2.Lerp(startPoint, getTargetPoint, 0.6f) + GetVectorPerpendclrt((startDir) * -Mathf.Sign(minorValue)) * 4f;

    public StrMobExtrnPrjc inform { set => strBullet = value; }

    private void Awake()
    {
        rigid = transform.GetComponent<Rigidbody2D>();

        funcsMoving[0] = () => this.Move(getGapPointTp1, startPoint);
        funcsMoving[1] = ()=>this.Move(getGapPointTp2, getGapPointTp1); 
        funcsMoving[2] = ()=>this.Move(getTargetPoint, getGapPointTp2);
        funcsMoving[3] = RunTp4;
    }

    private void OnEnable()
    {



        startPoint = strBullet.startPoint;
        this.transform.position = strBullet.startPoint;
        curProgrIndex = 0;
        testTime = 0f;

       



        // The range is [-0.09, 0.11), so the first bend goes to the counterclockwise side slightly
        // more often.
        this.minorValue = UnityEngine.Random.Range(-.1f, .1f) + 0.01f;
        startDir = getDirVectorToTarget;
    }

    private void FixedUpdate()
    {
        funcsMoving[curProgrIndex]();


        Debug.DrawRay(getGapPointTp1, Vector2.up * 0.1f, Color.red,.5f);
        Debug.DrawRay(getGapPointTp2, Vector2.up * 0.1f, Color.yellow,.5f);
    }


    public void InitPrjc()
    {
       
    }

    void Move(Vector2 _target, Vector2 previPoint)
    {

        


        // Speed is scaled by the remaining distance capped at 1, slowing within 1 unit of the
        // waypoint.
        float figure = Mathf.Min(1, Vector2.Distance(_target, this.transform.position));
        rigid.velocity = ( _target - (Vector2)this.transform.position).normalized * this.speed * figure;


        // Only x is compared: the stage ends when the remaining horizontal gap is under a tenth of
        // the leg's horizontal span; a span of 5 and a gap of 0.4 give 0.08, so it advances.
        if (Mathf.Abs(_target.x - this.transform.position.x) / Mathf.Abs(_target.x - previPoint.x) < 0.1f)
        {
            rigid.velocity = Vector2.zero;
            curProgrIndex++;
        }
    }


    void RunTp4()
    {
        // Called from FixedUpdate, so deltaTime here is the fixed step.
        testTime += Time.deltaTime;
        rigid.velocity = Vector2.zero;


        if (testTime > 0.1f)
        {
            testTime = 0;
            DeactivBullet();
        }
    }
    private void DeactivBullet()
    {
        MonsterPrjctManager.queueStatueCrackBulletTp1.Enqueue(this.gameObject);
        this.gameObject.SetActive(false);

    }




    private static Vector2 GetVectorPerpendclrt(Vector2 _dir)
    {
        return new Vector2(-_dir.y, _dir.x);

    }

}
