/*
 * Short-lived damage box. It hits the first Player or Shield HitSensor entering its trigger, then
 * disables damageCol so it cannot hit again, and it switches itself off after 0.8 s of activity.
 */
using UnityEngine;

public class DamageBoxHandlerGiantRobot : MonoBehaviour, IdamageBox
{
    #region 
    private float curDamage { get; set; }
    private float curKnockBack { get; set; }
    #endregion

    #region inspector
    public BoxCollider2D damageCol;
    public Animator Effector;
    public float enableTime;
    #endregion

    #region flag
    /// <summary>
    /// Guards against a second hit within one activation; OnEnable clears it and turns damageCol
    /// back on.
    /// </summary>
    private bool isHitOnce;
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
        if(_col != null && _col.TryGetComponent(out HitSensor hitSensor) ==
            true && isHitOnce == false)
        {
            if(hitSensor.objectType == ObjectType.Player || hitSensor.objectType == 
                ObjectType.Shield)
            {
                hitSensor.Hit(curDamage, 0, true);
                hitSensor.KnockBack(transform, 0);
                damageCol.enabled = false;
                isHitOnce = true;
            }
        }
    }
    void Update()
    {
        // enableTime is public and set in the Inspector, so a nonzero starting value shortens the
        // first activation; it is reset to zero each time the box switches off.
        enableTime += Time.deltaTime;
        if(enableTime >0.8f)
        {
            enableTime = 0f;
            gameObject.SetActive(false);
        }
    }
    private void OnEnable()
    {
        damageCol.enabled = true;
        isHitOnce = false;
    }
    private  bool IsOverLoopDashEndAnim()
    {
        // Returns true and disables damageCol once GravityPunchClip on layer 0 is past 95 %.
        string animName = "GravityPunchClip";

        if (Effector.GetCurrentAnimatorStateInfo(0).IsName(animName) == true)
        {
            if (Effector.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
            {
                damageCol.enabled = false;
                return true;
            }
        }
        return false;
    }
}
