/*
 * Pooled lightning strike. On enable it moves to the start point it was given, and it lives as
 * long as its particle system plays. After a 1 s warm-up it turns on its sound object. It then
 * linecasts to each collider staying in its trigger and queues any player or player shield it
 * reaches, allowing a new entry only after 0.1 s has passed. Update damages one queued object per
 * frame. When the particles stop, it clears its state, returns to the shared pool under its code
 * and switches off.
 */
using System.Collections.Generic;
using UnityEngine;

public class DmgBoxHndlrCrackThunder : MonoBehaviour, IMobExternalPrjc
{
    [SerializeField] private GameObject objForEfcSound;
    private StrMobExtrnPrjc strBullet; 
    
    private ParticleSystem particle;

    /// <summary>
    /// Set to 0 on each enqueue, then counted back up until it passes 0.1; this spaces queued hits
    /// at least 0.1 s apart.
    /// </summary>
    private float delayTime = 0;

    private float startDelay = 0;
    Queue<GameObject> queueHitOB = new Queue<GameObject>();

    public StrMobExtrnPrjc inform { set => strBullet = value; }

    private void Awake() 
    {
        particle = GetComponent<ParticleSystem>();
    }
    

    private void OnEnable() 
    {
        // inform must be set before the object is enabled, since the start point is read here.
        transform.position = strBullet.startPoint;
    }

    private void Update() {
        
        if(!particle.isPlaying)
        {
            DeacticeDmgBox();
        }
        if(delayTime <= 0.1f)
        {
            delayTime += Time.deltaTime;
        }
        if(queueHitOB.Count > 0)
        {
            // At most one object is taken from the queue each frame, and its HitSensor is used
            // without a null check.
            queueHitOB.Dequeue().GetComponent<HitSensor>().Hit(strBullet.damage, 0, true);
        }
        startDelay += Time.deltaTime;

        if(startDelay > 1f)
        {
            objForEfcSound.SetActive(true);
        }
    }

    private void OnTriggerStay2D(Collider2D col) 
    {
        if(delayTime < 0.1f || startDelay < 1)
        {
            return;
        }

        if(col.transform != null)
        {
            // The linecast returns the first player-layer or shield-layer object along the line.
            // So a shield between the strike and the player is queued in place of the player.
            RaycastHit2D _r = Physics2D.Linecast(transform.position, col.transform.position,
            1 << UnionFactorRead.getLayerNumberInforms.forPlayer | 
            1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer);
            
            if(_r.transform == null) return;

            if(_r.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                delayTime = 0;
                queueHitOB.Enqueue(_r.transform.gameObject);
            }
            else if(_r.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
            {
                delayTime = 0;
                queueHitOB.Enqueue(_r.transform.gameObject);
            }
        }

    }

    private void DeacticeDmgBox()
    {
        objForEfcSound.SetActive(false);
        // Returns to the pool before switching off. Resetting startDelay makes the next use wait
        // the full second again, and clearing the queue drops hits still pending.
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        startDelay = 0;
        queueHitOB.Clear();
        gameObject.SetActive(false);
    }

    public void InitPrjc() 
    {
    }
    
    void OnDestroy()
    {
        particle = null;
        queueHitOB.Clear();
        queueHitOB = null;
    }
}
