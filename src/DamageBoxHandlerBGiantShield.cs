/*
 * Registers two check/action pairs on the owning MonsterController's refCollector. The first is a
 * timer that, after 8 s, hurts this object through MobLevelStatCollect. The second is a proximity
 * check that damages the player at most every 0.2 s while this object's position sits inside the
 * player collider's extents. Both timers advance only when their checks are called, and both are
 * cleared through funcsRunAfterDeath.
 */
using UnityEngine;

public class DamageBoxHandlerBGiantShield : MonoBehaviour, IdamageBox
{
    private float curKnockBack { get; set; }
    public MonsterController controller;
    private Collider2D boxCol;

    float maxSustainmentTime = 8f;
    float nativeDamage;
    float curSustainmentTime;
    float maxAttackdeley = 0.2f;
    float curAttackdeley;

    public float knockBack
    {
        get { return curKnockBack; }
        set { curKnockBack = value; }
    }
    public float damage
    {
        get { return nativeDamage; }
        set { nativeDamage = value; }
    }
    private void Awake()
    {
        boxCol = transform.GetComponent<Collider2D>();

        // Replaces any existing arrays with two slots. The check and the action at the same index
        // form one pair: slot 0 is the lifetime limit and slot 1 is the attack.
        controller.refCollector.CombineStateCheckFuncs = new UnionFactorRead.UnionDelegateBool[2];
        controller.refCollector.CombineStateExecuteFuncs = new UnionFactorRead.UnionDelegateVoid[2];

        controller.refCollector.CombineStateCheckFuncs[1] = CheckRunAttack;
        controller.refCollector.CombineStateExecuteFuncs[1] = RunAtttack;

        controller.refCollector.CombineStateCheckFuncs[0] = checkSustainmentTime;
        controller.refCollector.CombineStateExecuteFuncs[0] = RunDisable;

        // Clears both timers after death so they restart from zero.
        controller.refCollector.funcsRunAfterDeath += InitialzationWhenDisable;
    }
    private void InitialzationWhenDisable()
    {
        curSustainmentTime = 0f;
        curAttackdeley = 0f;
    }

    private void RunAtttack()
    {
        if(UnionFactorRead.playerCol.TryGetComponent(out HitSensor hitSensor) == true)
        {
            hitSensor.Hit(nativeDamage, 0f, true);
        }
    }

    private void RunDisable()
    {
        MobLevelStatCollect.MobHurtFunc(gameObject, 10000, 1);
    }
    private bool CheckRunAttack()
    {
        Vector2 chase = transform.position - UnionFactorRead.player.transform.position;
        // The delay grows on every call, in range or not, so after a long gap the first contact
        // fires at once.
        curAttackdeley += Time.deltaTime;

        // Compares the offset with the player collider's half-size on each axis, measured from the
        // player's transform position rather than from its bounds center.
        if (UnionFactorRead.playerCol.bounds.extents.x >
            Mathf.Abs(chase.x))
        {
            if (UnionFactorRead.playerCol.bounds.extents.y >
                Mathf.Abs(chase.y))
            {
                if (curAttackdeley > maxAttackdeley)
                {
                    curAttackdeley = 0f;
                    return true;
                }
            }
        }

        return false;
    }

    bool checkSustainmentTime()
    {

        // Returns true once, on the first call after more than 8 s of accumulated calls, then
        // restarts the count.
        if (curSustainmentTime > maxSustainmentTime)
        {
            curSustainmentTime = 0;

            return true;
        }
        else
        {
            curSustainmentTime += Time.deltaTime;

            return false;
        }
    }

}
