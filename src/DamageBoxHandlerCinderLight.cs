/*
 * Damage box for an explosion effect. The first Player HitSensor to enter the trigger takes
 * curDamage and an upward knockBack, and later entries are ignored. Once the ClipExplode animation
 * on layer 0 passes 99 %, the object deactivates itself and clears the hit flag for its next use.
 */
using UnityEngine;

public class DamageBoxHandlerCinderLight : MonoBehaviour, IdamageBox
{
    private float curDamage {  get; set; }
    private float curKnockBack { get; set; }
    private Animator effector;
    string CLIP_Rise = "ClipExplode";
    private bool isHitted;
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
    private void Start()
    {
        effector = transform.GetComponent<Animator>();
    }
    void Update()
    {
        // Needs effector, which is fetched in Start; the state must be named ClipExplode for the
        // object ever to switch off.
        if (IsLoopOverRiseAnim() == true)
        {
            gameObject.SetActive(false);
        }
    }
    private void OnTriggerEnter2D(Collider2D _col)
    {
        if(_col != null && isHitted == false 
            && _col.TryGetComponent(out HitSensor hitSensor) == true)
        {
            if(hitSensor.objectType == ObjectType.Player)
            {
                isHitted = true;
                hitSensor.Hit(curDamage, 0f, true);
                hitSensor.KnockBack(Vector2.up, curKnockBack);
            }
        }
    }
    private bool IsLoopOverRiseAnim()
    {
        if (effector.GetCurrentAnimatorStateInfo(0).IsName(CLIP_Rise) == true)
        {
            if (effector.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                isHitted = false;
                return true;
            }
        }
        return false;
    }
}
