/*
 * Short-lived melee box that stays active for 0.5 s after each enable. It hits the player at most
 * once, pushing them straight sideways away from the mob, and then switches itself off.
 */
using UnityEngine;

public class DamageBoxHandlerWasteRobot : MonoBehaviour, IdamageBox
{
    /// <summary>
    /// Must be assigned before a player enters the trigger, because the knockback direction is read
    /// from it.
    /// </summary>
    [HideInInspector] public MobAllRefObjectsCollect refMobInforms;
    
    private const float maxContinuTime = 0.5f;

    private float curDamage;
    public float damage
    {
        get { return curDamage; }
        set{ curDamage = value; }       
    }
    
    private float curKnockBack;
    public float knockBack
    {
        get { return curKnockBack; }
        set{ curKnockBack = value; }       
    }

    private bool isHitted;
    private float curContinuTime;
    private Vector3 originPoint;

    private void OnEnable() 
    {
        isHitted = false;
        // Both values are reset here because the object is switched off and reused rather than
        // destroyed.
        curContinuTime = 0f;
    }
    private void Update()
    {
        curContinuTime += Time.deltaTime;
        if(curContinuTime >= maxContinuTime)
        {
            gameObject.SetActive(false);
        }
    }
    

    private void OnTriggerEnter2D(Collider2D _col) 
    {
        if(_col != null && !isHitted)
        {
            if(_col.TryGetComponent(out HitSensor hitSensor))
            {
                if(hitSensor.objectType == ObjectType.Player)
                {
                    // Only the sign of x from mob to player is kept. For example, with the player
                    // at x=3 and the mob at x=5, the offset is -2, giving (-1,0). Unity's
                    // Mathf.Sign returns 1 for 0, so a player straight above is pushed right.
                    originPoint = UnionFactorRead.player.transform.position
                    -(Vector3)refMobInforms.getCurPosition;
                    originPoint = new Vector2(Mathf.Sign(originPoint.x), 0);
                    isHitted = true;
                    hitSensor.Hit(curDamage, 0, true);
                    hitSensor.KnockBack(originPoint.normalized, curKnockBack);
                    // Turns off at once after the hit, so the 0.5 s timer does not matter once it
                    // has landed.
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
