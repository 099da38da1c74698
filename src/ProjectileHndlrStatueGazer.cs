/*
 * Sweeps a beam across a 30-degree arc centred on the direction to the player at enable time,
 * damaging what it reaches. The owner sets funcGetValuePrgr, which yields sweep progress from 0 to
 * 1, and funcGetMuzzleVector, the local muzzle position; both are called every frame. Each Update
 * casts from the beam to endObjPoint, puts efcObj at the first hit on player, ground or shield
 * layers, and hits a HitSensor at most once per 0.1 seconds. The beam switches itself off when the
 * sweep reaches either end.
 */
using static UnionFactorRead;
using UnityEngine;



public class ProjectileHndlrStatueGazer : MonoBehaviour,IdamageBox
{
    private float curDamage;
    private float curKnockBack;

    public UnionDelegateFloat funcGetValuePrgr;
    public UnionDelegateVector2 funcGetMuzzleVector;


    [SerializeField] private GameObject endObjPoint;
    [SerializeField] private GameObject efcObj;
    private Vector2 dirEndPointObj;


    private Vector2 curVecTotarget;
    private float anglePart1;
    private float anglePart2;

   

    private int layerMaskAbleCol;
    
    float curTime;
    float atckDelay;




    public float damage { get => curDamage; set => curDamage = value; }
    public float knockBack { get => curKnockBack; set => curKnockBack = value; }
    Vector2 getVecToTarget => UnionFactorRead.player.transform.position - this.transform.position;

    private void Awake()
    {
        layerMaskAbleCol =
            (1 << UnionFactorRead.getLayerNumberInforms.forPlayer) |
            (1 << UnionFactorRead.getLayerNumberInforms.forGround) |
            (1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer);
    }
    private void OnEnable()
    {
        
        Vector2 normalized = getVecToTarget.normalized;
        // Signed angle from +x to the target; a target straight below gives -90, so the arc spans
        // -105 to -75.
        float angle = Vector2.Angle(normalized, Vector2.right) * Mathf.Sign(normalized.y);
        this.transform.rotation = Quaternion.Euler(0, 0, angle);
        anglePart1 = angle - 15; 
        anglePart2 = angle + 15;
        curTime = 0f;

        curVecTotarget = getVecToTarget;
    }

    private void FixedUpdate()
    {
        curTime += Time.deltaTime;
        float angle;
        // With the player to the left the sweep runs from +15 down to -15 around the centre,
        // otherwise the reverse.
        if (Mathf.Sign(curVecTotarget.x) < 0)
            angle = Mathf.Lerp(anglePart2, anglePart1, funcGetValuePrgr());
        else
            angle = Mathf.Lerp(anglePart1, anglePart2, funcGetValuePrgr());
        

        this.transform.rotation = Quaternion.Euler(0, 0, angle);

        // Exact float equality holds only when Lerp is clamped at an end, meaning progress has
        // reached 0 or 1.
        if (angle ==anglePart2 || angle == anglePart1)
        {
            this.gameObject.SetActive(false);
        }
    }


    private void Update()
    {
        atckDelay += Time.deltaTime;
        this.transform.localPosition = funcGetMuzzleVector();

        dirEndPointObj = (Vector2)((endObjPoint.transform.position - this.transform.position).normalized);

        // The ray length is the current distance to endObjPoint, so the beam reaches only as far
        // as that child.
        RaycastHit2D hit = Physics2D.Raycast(this.transform.position,dirEndPointObj,
            Vector2.Distance(endObjPoint.transform.position, this.transform.position),
            layerMaskAbleCol);
        
        if (hit.transform != null)
        {
            
            
            HitSensor script;
            // The timer resets only when a HitSensor is struck, so the first such hit after a gap
            // lands at once.
            if (atckDelay > 0.1f)
            {
                if (hit.transform.TryGetComponent<HitSensor>(out script))
                {
                    atckDelay = 0;
                    // Damage comes from the IdamageBox property set by the owner; knockback is
                    // passed as 0.
                    script.Hit(damage, 0f);
                }
               
            }
            // The effect also shows on ground hits that have no HitSensor, and is hidden when
            // nothing is hit.
            efcObj.transform.position = hit.point;
            efcObj.SetActive(true);
        }
        else
        {
            efcObj.SetActive(false);
        }
       
    }

   
  
}
