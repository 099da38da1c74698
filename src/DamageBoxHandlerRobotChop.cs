/*
 * Chop damage box that, once per activation, hits the first Player or Shield HitSensor entering
 * its trigger with curDamage and a knockback relative to this transform at curKnockBack.
 */
using UnityEngine;

public class DamageBoxHandlerRobotChop : MonoBehaviour, IdamageBox
{
    #region get set func
    private float curDamage { get; set; }
    private float curKnockBack { get; set; }
    #endregion

    #region 
    public Animator Effector;
    public GameObject impactBox;
    [HideInInspector]
    public bool readyForChop;
    #endregion
    #region flag
    private bool isHitPlayer;
    #endregion

    public float damage
    {
        get { return curDamage; }
        set { curDamage = value; }
    }
    public float knockBack
    {
        get { return curKnockBack; }
        set { curKnockBack = value; }
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        if(_col != null && isHitPlayer == false && 
            _col.TryGetComponent(out HitSensor hitSensor) == true)
        {
            if(hitSensor.objectType == ObjectType.Player || hitSensor.objectType == ObjectType.Shield)
            {
                isHitPlayer = true;
                hitSensor.Hit(curDamage, 0f, true);
                hitSensor.KnockBack(transform, curKnockBack);
            }
        }
    }
    private void OnEnable()
    {
        // Re-arms the single hit each time the box is enabled.
        isHitPlayer = false;
    }

    private void FuncEventWhenEffectAnimOver()
    {
        // Ends the chop: clears the readyForChop bool on Effector, hides impactBox and deactivates
        // this box.
        Effector.SetBool("readyForChop", false);
        impactBox.SetActive(false);
        transform.gameObject.SetActive(false);
    }
}
