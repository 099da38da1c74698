/*
 * A ground crack that runs from this object toward the player. On enable it sets two start points
 * 0.2 units on either side of itself, across the line to the player, and turns itself to face that
 * line. Each frame it reads two moving child objects as the crack's far corners. It treats the
 * player as hit when two things hold: the player is inside the four-sided shape (start1, moving1,
 * moving2, start2), and a ray toward the player reaches them before any ground. The hit is applied
 * once per enable, and the object switches off when its particle system stops.
 */
using UnityEngine;

public class DmgBoxHndlrCrackShork : MonoBehaviour, IdamageBox
{
    private float curDamage;
    public float damage { get => curDamage; set => curDamage = value; }

    private float curKnockBack;
    public float knockBack { get => curKnockBack; set => curKnockBack = value; }

    [SerializeField] private GameObject objPointTp1;
    [SerializeField] private GameObject objPointTp2;
    private ParticleSystem particle;
    private Vector2 startPointTp1;
    private Vector2 startPointTp2;
    private Vector2 vertexTp1;
    private Vector2 vertexTp2;
    private bool isHitRay;
    private bool isHitOnce;

    private Vector2 movablePointTp1;
    private Vector2 movablePointTp2;
    private Vector2 movablePointTp3;

    private Vector2 getVecFromTarget
    {
        get
        {
            return transform.position - UnionFactorRead.player.transform.position;
        }
    }

    private Vector2 getVecToTarget
    {
        get
        {
            return UnionFactorRead.player.transform.position - transform.position;
        }
    }

    private void Awake() 
    {
        particle = GetComponent<ParticleSystem>();
    }

    private void OnEnable()
    {
        // Both moving corners start on this object each time it is enabled.
        objPointTp1.transform.position = (Vector2)transform.position;
        objPointTp2.transform.position = (Vector2)transform.position;

        Run();

        // The angle between "player to self" and straight down, signed by the x side, turns the
        // object around z toward the player.
        float angleMemory = Vector2.Angle(getVecFromTarget.normalized, Vector2.down)
        * Mathf.Sign(getVecFromTarget.x);
        transform.rotation = Quaternion.Euler(0, 0, angleMemory);
        isHitRay = false;
        isHitOnce = false;
    }

    private void Update() 
    {
        RunCycle();
        // The particle system sets the lifetime: once it has stopped, the object switches off.
        if(particle.isStopped)
        {
            gameObject.SetActive(false);
        }

        movablePointTp1 = objPointTp1.transform.position;
        movablePointTp2 = objPointTp2.transform.position;
        movablePointTp3 = Vector2.Lerp(movablePointTp1, movablePointTp2, 0.5f);
        
        // The ray's length is the distance to the midpoint of the moving corners, so it reaches
        // only as far as the crack has spread. Ground in the mask blocks the ray, so a wall
        // between the crack and the player stops the hit.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, getVecToTarget.normalized,
        Vector2.Distance(movablePointTp3, transform.position), 1 << UnionFactorRead.getLayerNumberInforms.forGround | 
        1 << UnionFactorRead.getLayerNumberInforms.forPlayer);

        if(hit.transform != null && hit.transform.gameObject ==  UnionFactorRead.player)
        {
            isHitRay = true;
        }
        else
        {
            isHitRay = false;
        }

        // The fan is measured from this object's position, which lies midway between start1 and
        // start2. Its triangle with that edge would have zero area, so three triangles cover the
        // whole shape.
        float areaMathForMobTp1 = CalcltAreaStandardLocal(startPointTp1, movablePointTp1)
        + CalcltAreaStandardLocal(movablePointTp2, movablePointTp1)
        + CalcltAreaStandardLocal(startPointTp2, movablePointTp2);

        // These four triangles join the player to each edge of the shape. Their sum equals the
        // shape's area only when the player is inside it.
        float areaMathForPlayerTp1 = CalcltAreaStandardPlayer(startPointTp1, startPointTp2)
        + CalcltAreaStandardPlayer(startPointTp1, movablePointTp1)
        + CalcltAreaStandardPlayer(movablePointTp1, movablePointTp2)
        + CalcltAreaStandardPlayer(startPointTp2, movablePointTp2);

        // Both sums are floored to 0.1 steps before comparing. For example, 1.23 and 1.27 both
        // give 12 and match, while 1.29 and 1.31 give 12 and 13 and do not.
        if(!isHitOnce && Mathf.Floor(areaMathForMobTp1 * 10) == Mathf.Floor(areaMathForPlayerTp1 * 10)
        && isHitRay)
        {
            isHitOnce = true;
            // The x part becomes ±5 while y is kept, so after normalizing the push is mostly
            // sideways. For example, (2,1) becomes (5,1), which is about (0.98,0.20).
            Vector2 knockBackDir = new Vector2(getVecToTarget.x / Mathf.Abs(getVecToTarget.x) * 5, getVecToTarget.y).normalized;
            UnionFactorRead.player.GetComponent<HitSensor>().KnockBack(knockBackDir, curKnockBack);
            UnionFactorRead.player.GetComponent<HitSensor>().Hit(curDamage, 0, true);
            UnionFactorRead.player.GetComponent<DebuffController>().StartFainting(1.5f);
        }
    }

    private void RunCycle()
    {
        vertexTp1 = 
        (startPointTp1 +
        getVecToTarget * Time.deltaTime * 30);
        vertexTp2 = 
        (startPointTp2 +
        getVecToTarget * Time.deltaTime * 30);
    }
    private void Run()
    {
        // (-y,x) and (y,-x) are the direction to the player turned 90° each way. For example, with
        // the player straight to the right, start2 is self+(0,0.2) and start1 is self+(0,-0.2).
        startPointTp2 = 
        new Vector2(-getVecToTarget.y, getVecToTarget.x).normalized * 0.2f
        + new Vector2(transform.position.x, transform.position.y);

        startPointTp1 = 
        new Vector2(getVecToTarget.y, -getVecToTarget.x).normalized * 0.2f
        + new Vector2(transform.position.x, transform.position.y);
    }

    /// <summary>
    /// Area of the triangle whose third corner is this object's position.
    /// </summary>
    private float CalcltAreaStandardLocal(Vector2 _side1, Vector2 _side2)
    {
        _side1 = _side1 - new Vector2(transform.position.x, transform.position.y);
        _side2 = _side2 - new Vector2(transform.position.x, transform.position.y);
        return Mathf.Abs((_side1.x * _side2.y - _side1.y * _side2.x)/2);
    }
    /// <summary>
    /// Area of the triangle whose third corner is the player's position.
    /// </summary>
    private float CalcltAreaStandardPlayer(Vector2 _side1, Vector2 _side2)
    {
        _side1 = _side1 - new Vector2(UnionFactorRead.player.transform.position.x, UnionFactorRead.player.transform.position.y);
        _side2 = _side2 - new Vector2(UnionFactorRead.player.transform.position.x, UnionFactorRead.player.transform.position.y);
        return Mathf.Abs((_side1.x * _side2.y - _side1.y * _side2.x)/2);
    }
}
