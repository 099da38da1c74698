/*
 * Drifts toward the player while spinning, and turns aside player bullets that pass along one of
 * its edges. Each Update clears the previous frame's hits, collects colliders on the player-bullet
 * layer inside a circle of its collider's half-width, and keeps those lying near the segment from
 * pointTp1 to pointTp2. SendBullet moves each kept bullet to the same fraction of the segment from
 * pointTp1 to pointTp3 and fires it perpendicular to that segment. When duration runs out,
 * BulletDisable sends out any bullets still held, returns the object to the pool queue for its
 * code and deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;


public class BlockPrjcHndlrStatueSpace : MonoBehaviour ,IMobExternalPrjc
{

    /// <summary>
    /// Fixed buffer for OverlapCircleNonAlloc, so at most 30 colliders are seen per frame.
    /// </summary>
    Collider2D[] cols = new Collider2D[30];
    /// <summary>
    /// Slot indices already redirected in the current pass; it is emptied together with cols at the
    /// top of each Update.
    /// </summary>
    Dictionary<int, int> dicIndex = new Dictionary<int, int>();
    
    private StrMobExtrnPrjc strBullet;
    public Rigidbody2D rigid;
    public Collider2D collider2d;
    [SerializeField] private GameObject pointTp1;
    [SerializeField] private GameObject pointTp2;
    [SerializeField] private GameObject pointTp3;
        
    private float power;
    private float duration;
    private float timeForRotation;
    
    private Vector2 vecForPlayer ;
    private float distanceForPlayer;



    

    public StrMobExtrnPrjc inform { set => strBullet = value;}

 
    public void InitPrjc()
    {
    }

    private void OnEnable()
    {
        // Start point and duration come from the data last set through inform, so it has to be set
        // before the object is enabled.
        this.transform.position = strBullet.startPoint;
        rigid.velocity = Vector2.zero;

        power = Random.Range(8f, 104f / 10f);

        duration = strBullet.duration;
    }

    private void Update()
    {
        duration -= Time.deltaTime;



        
        // BulletDisable runs before the clearing loop, so it still sees the slots kept from the
        // previous frame, which are the bullets redirected then.
        if (duration <= 0f)
        {
            BulletDisable();
        }

        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i] != null)
            {
                cols[i] = null;
                dicIndex.Remove(i);
            }
        }
        
        // OnEnable does not reset this, so the spin angle carries over between pool reuses.
        timeForRotation += Time.deltaTime;
        vecForPlayer = UnionFactorRead.getPlayerPosition - (Vector2)transform.position;



        // Recomputed every frame because the object rotates.
        Vector2 lineTp1 = pointTp2.transform.position - pointTp1.transform.position;
        


        Physics2D.OverlapCircleNonAlloc(this.transform.position,collider2d.bounds.extents.x,cols,
                (1 << UnionFactorRead.getLayerNumberInforms.bulletForPlayer));
        for (int i = 0; i < cols.Length; i++)
        {
            
            if (cols[i]  != null && dicIndex.ContainsKey(i) == false)
            {
                Vector2 lineTp2 = (Vector2)cols[i].transform.position - (Vector2)pointTp1.transform.position;
                
                // f3 = f1 / f2 is the bullet's projection onto the edge as a fraction of its
                // length. Example: lineTp1 = (2,0) and a bullet at pointTp1 + (1,0.1) give f1 = 2,
                // f2 = 4, f3 = 0.5, and the distance from (1,0) to (1,0.1) is 0.1, so it is
                // redirected.
                float f1 = DmgAreaCombineHandler.CalculateInnerProduct(lineTp1, lineTp2);
                float f2 = DmgAreaCombineHandler.CalculateInnerProduct(lineTp1, lineTp1);
                
                float f3 = f1 / f2;
                if (f3 < 1)
                {
                    float distanceBtnLine1And2 = Vector2.Distance(f3*lineTp1,lineTp2);

                    // Only the stretch from a quarter of the edge to its end catches bullets,
                    // within 0.3 units; anything else is nulled so BulletDisable will not resend
                    // it.
                    if (f3 >= 0.25f && distanceBtnLine1And2 < 0.3f)
                    {
                        Rigidbody2D rigidTemp;
                        cols[i].transform.TryGetComponent<Rigidbody2D>(out rigidTemp);
                        if (rigidTemp == null)
                        {
                            // A collider without a Rigidbody2D cannot be redirected, so its slot
                            // is cleared.
                            cols[i] = null;
                            
                           
                        }
                        else
                        {
                          
                            SendBullet(f3, rigidTemp);
                            
                            // Add would throw on a duplicate key, but the map was emptied at the
                            // top of Update.
                            dicIndex.Add(i,i);
                        }
                        
                    }
                    else
                    {
                        cols[i] = null;
                    }
                    
                }
                else
                {
                    cols[i] = null;
                }
                
            }
        }
    }

   
    private void FixedUpdate()
    {
        // Spins 40 degrees per second of accumulated time.
        this.transform.eulerAngles = new Vector3(0f,0f , timeForRotation *40f);

        // Speed is 3 times the horizontal gap to the player capped at 1; a gap of 0.5 gives 1.5.
        // It uses the vector from the last Update.
        distanceForPlayer = Mathf.Min(1f, Mathf.Abs(vecForPlayer.x));
        rigid.velocity = vecForPlayer.normalized * distanceForPlayer * 3f;
        
    }

    private void OnDestroy()
    {
        for (var i = 0; i < cols.Length; i++)
        {
            cols[i] = null;
        }

        cols = null;
        rigid = null;
       
        dicIndex = null;
    }

    void SendBullet(float _figure , Rigidbody2D _rigid)
    {
        // With pointTp3 - pointTp1 = (0,2) and fraction 0.5 the bullet lands at pointTp1 + (0,1)
        // and leaves along (-1,0), the segment turned 90 degrees counterclockwise.
        Vector2 fpFitterVector = _figure *(pointTp3.transform.position - pointTp1.transform.position);
        Vector2 inputVec = (Vector2)fpFitterVector +
                           new Vector2( pointTp1.transform.position.x, pointTp1.transform.position.y);
        Vector2 outputVec =new Vector2( -fpFitterVector.y,fpFitterVector.x).normalized;
        
        // The old speed is kept with a floor of 3; a bullet at speed 2 leaves at 3.
        float previVelocity = _rigid.velocity.magnitude;
        if (previVelocity < 3f)
        {
            previVelocity = 3f;
        }
        
        
        if (_rigid.TryGetComponent(out Bullet script))
        {
            script.ChangeStartPoint(inputVec);
        }
        _rigid.transform.position = inputVec;
        _rigid.velocity = new Vector2(outputVec.x* previVelocity ,outputVec.y * previVelocity);
    }

    void BulletDisable()
    {

        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i] != null)
            {
                
                Rigidbody2D rigidTemp;
                cols[i].transform.TryGetComponent<Rigidbody2D>(out rigidTemp);
                // Leftover bullets are sent out from the midpoint of the pointTp1 to pointTp3
                // segment.
                SendBullet(0.5f,rigidTemp);
                
                
                
                cols[i] = null;
                dicIndex.Remove(i);
            }
        }
        dicIndex.Clear();
        MonsterPrjctManager.dicAllExternalPrj[this.strBullet.code].Enqueue(this.gameObject);
        this.gameObject.SetActive(false);
    }
}
