/*
 * Pooled dust explosion placed at strBullet.startPoint on enable. The first Player or Shield
 * HitSensor entering during the first 20 % of strBullet.duration takes strBullet.damage and an
 * upward knockback at punchPower. The box returns to the MonsterPrjctManager pool once the
 * duration is reached.
 */
using UnityEngine;
public class ExplosionBoxHandlerDust : MonoBehaviour, IdamageBox, IMobExternalPrjc
{
    #region
    private StrMobExtrnPrjc strBullet;
    float curDamage { get; set; }
    float curKnockBack { get; set; }
    #endregion
    #region
    bool onceHit;
    float curDuration;
    #endregion
    public StrMobExtrnPrjc inform
    {
        set { strBullet = value; }
    }
    public float knockBack
    {
        get { return curKnockBack; }
        set { curKnockBack = value; }
    }
    public float damage
    {
        get { return curDamage; }
        set { curDamage = value; }
    }
    public void InitPrjc()
    {

    }
    private void OnTriggerEnter2D(Collider2D _col)
    {
        if(_col != null && 
            _col.TryGetComponent(out HitSensor hitSensor) == true)
        {
            if(hitSensor.objectType == 
                ObjectType.Player || hitSensor.objectType == 
                ObjectType.Shield)
            {
                // Example: duration 1 gives a 0.2 s window; entries later in the lifetime do
                // nothing.
                if(onceHit == false && curDuration < 
                    strBullet.duration * 0.2f)
                {
                    onceHit = true;

                    hitSensor.Hit(strBullet.damage, 0f, true);

                    hitSensor.KnockBack(
                        Vector2.up, 
                        strBullet.punchPower);
                }
            }         
        }
    }
    void Update()
    {
        // Checked before this frame's time is added, so the box leaves one frame after curDuration
        // first reaches the duration.
        if (curDuration >= strBullet.duration)
        {
            DeActioveDmgBox();
        }
        curDuration += Time.deltaTime;
    }
    private void OnEnable()
    {
        transform.position = strBullet.startPoint;
        onceHit = false;
    }
    private void DeActioveDmgBox()
    {
        curDuration = 0f;

        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
    }
}
