/*
 * Rolling hitbox that uses distance instead of collisions: the player is hit when closer to its
 * centre than half the collider's bounds width, at most once every 0.5 seconds.
 */
using UnityEngine;

public class DmgBoxHndlrStatueRollor : MonoBehaviour, IdamageBox
{
    private float curDamage;

    private float curKnockBack;

    public Collider2D col;

    [SerializeField]
    private Rigidbody2D rigid;

    private float delayTime;

    public float damage
    {
        get
        {
            return curDamage;
        }
        set
        {
            curDamage = value;
        }
    }

    public float knockBack
    {
        get
        {
            return curKnockBack;
        }
        set
        {
            curKnockBack = value;
        }
    }

    private Vector2 getDirForTarget => UnionFactorRead.player.transform.position - base.transform.position;

    private void Update()
    {
        delayTime += Time.deltaTime;
        // delayTime keeps growing while the player is out of range, so the first touch after a gap
        // hits at once. The knockback points up, with the roller's horizontal speed as its
        // strength.
        if (delayTime > 0.5f && getDirForTarget.magnitude < col.bounds.extents.x)
        {
            delayTime = 0f;
            UnionFactorRead.player.GetComponent<HitSensor>().Hit(curDamage);
            UnionFactorRead.player.GetComponent<HitSensor>().KnockBack(Vector2.up, Mathf.Abs(rigid.velocity.x));
        }
    }
}
