/*
 * Damage box that hits the first player or shield trigger it touches, once per activation, using
 * damage and knockBack values set through its IdamageBox properties. It switches itself off once
 * its Animator's "ClipScrapChop" state is nearly done.
 */
using UnityEngine;

public class DamageBoxHandlerRecklessScrap : MonoBehaviour, IdamageBox
{   
    private Animator effectController;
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

    /// <summary>
    /// Set on a hit and cleared only when Update switches the object off, so there is at most one
    /// hit per showing of the animation.
    /// </summary>
    private bool isHitted;

    private void Start() 
    {
        effectController = gameObject.GetComponent<Animator>();
    }
    private void OnTriggerEnter2D(Collider2D _col) 
    {
        if(_col != null && !isHitted)
        {
            if(_col.TryGetComponent(out HitSensor hitSensor))
            {
                if(hitSensor.objectType == ObjectType.Player ||
                hitSensor.objectType == ObjectType.Shield)
                {
                    isHitted = true;
                    hitSensor.Hit(curDamage, 0, true);
                    // Knockback is given from this box's transform, not from a fixed direction.
                    hitSensor.KnockBack(transform, curKnockBack);
                }
            }
        }
    }

    private void Update() 
    {
        if(IsLoopingClip())
        {
            gameObject.SetActive(false);
            // Cleared here, when the object turns off, so the next activation can hit again.
            isHitted = false;
        }
    }

    private bool IsLoopingClip()
    {
        if(effectController.GetCurrentAnimatorStateInfo(0).IsName("ClipScrapChop"))
        {
            // normalizedTime goes past 1 for a looping state, so this is true from the last 1% of
            // the first pass onward.
            if(effectController.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }
        return false;
    }
}
