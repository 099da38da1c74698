/*
 * General pooled damage box placed at strBullet.startPoint when enabled. It hits the first Player
 * HitSensor entering its trigger with strBullet.damage and a knockback along dirForPunch at
 * punchPower. After strBullet.duration it goes back to the MonsterPrjctManager pool under
 * strBullet.code.
 */
using UnityEngine;

public class DmgBoxHandlerUniver : MonoBehaviour, IdamageBox, IMobExternalPrjc
{
    #region
    private StrMobExtrnPrjc strBullet;
    #endregion
    #region flag
    bool onceHit;
    #endregion
    float activeDelay;
    private float curDamage { get; set; }
    private float curKnockBack { get; set; }


    public StrMobExtrnPrjc inform
    {
        set { strBullet = value; }
    }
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
    public void InitPrjc()
    {

    }
    private void OnEnable()
    {
        transform.position = strBullet.startPoint;
        // One hit per activation; the flag is re-armed on every enable.
        onceHit = false;
    }
    private void OnTriggerEnter2D(Collider2D _col)
    {
        if(_col != null && onceHit == false &&
            _col.TryGetComponent(out HitSensor hitSensor) == true)
        {
            if(hitSensor.objectType == 
                ObjectType.Player)
            {
                onceHit = true;
                hitSensor.Hit(strBullet.damage, 0f, true);
                hitSensor.KnockBack(strBullet.dirForPunch, 
                    strBullet.punchPower);
            }
        }
    }
    void Update()
    {
        activeDelay += Time.deltaTime;

        if(activeDelay > strBullet.duration)
        {
            DeActiveDmgBox();
        }
    }
    private void DeActiveDmgBox()
    {
        activeDelay = 0f;

        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        // Drops the settings and defaults dirForPunch to up, so the next user must assign inform
        // before enabling.
        strBullet = new StrMobExtrnPrjc();
        strBullet.dirForPunch = Vector2.up;
        gameObject.SetActive(false);
    }
}
