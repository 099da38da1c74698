/*
 * Push box that lives 0.1 s. The first Player or Shield HitSensor to enter takes curDamage and a
 * knockback pointing from startStandardPoint toward the player, and the box deactivates at once.
 * Otherwise it deactivates itself after 0.1 s.
 */
using UnityEngine;

public class DamageBoxHandlerRobotGuard : MonoBehaviour, IdamageBox
{
    #region field
    private float curKnockBack { set; get; }
    private float activeDelay;
    private float curDamage { get; set; }
    #endregion
    #region flag
    private bool pushing;
    #endregion
    [HideInInspector]
    public Vector2 startStandardPoint;
    public float knockBack
    {
        get { return curKnockBack; }
        set { curKnockBack = value; }
    }

    public float damage
    {
        get { return curDamage;  }
        set { curDamage = value; }
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        if(_col != null && _col.TryGetComponent(out HitSensor hitSensor) ==
            true)
        {
            if(hitSensor.objectType == 
                ObjectType.Player || 
                hitSensor.objectType == ObjectType.Shield)
            {
                if (pushing == false)
                {
                    pushing = true;
                    activeDelay = 0f;

                    hitSensor.Hit(curDamage, 0f, true);

                    Vector2 knockBackDir = 
                        (Vector2)UnionFactorRead.player.transform.position - 
                        startStandardPoint;

                    hitSensor.KnockBack(knockBackDir.normalized, 
                        0f);
                    gameObject.SetActive(false);
                }
            }
        }
    }
    private void Update()
    {
        activeDelay += Time.deltaTime;

        if(activeDelay > 0.1f)
        {
            activeDelay = 0f;
            gameObject.SetActive(false);
        }
    }
    private void OnDisable()
    {
        // Clearing pushing here re-arms the hit for the next activation, whichever path turned the
        // box off.
        pushing = false;
    }
}
