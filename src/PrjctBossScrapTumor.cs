/*
 * Runs a boss projectile whose end is driven by its Animator, plus a separate component that deals
 * its hit. OnEnable copies damage and punch power from inform into ScratScriptTumor. The
 * projectile then enters its death animation on timeout, on activeForDeath, or on player contact
 * while idle. Once that clip nearly ends, it goes back to the pool queue for its code.
 * ScratScriptTumor probes toward the player each frame and lands at most one hit per activation.
 */
using UnityEngine;

// 보부상 보스 」 파편님
public class PrjctBossScrapTumor : MonoBehaviour, IMobExternalPrjc
{
    // ====================================================== //

    [SerializeField] private Animator animtr;
    [SerializeField] private ScratScriptTumor scriptForAttack;
    public bool activeForDeath = false;

    // ====================================================== //

    private StrMobExtrnPrjc strBullet;
    public StrMobExtrnPrjc inform { set { strBullet = value; } }

    private const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    private const string Clip_Death = "ClipDeathTumorBullet";
    private const string Clip_Idle = "ClipIdleTumorBullet";

    private float activeDelay = 0f;
    private bool onceIsRun = false;

    // ====================================================== //

    public void InitPrjc() { }

    /// <summary>
    /// OnEnable reads strBullet, so inform has to be assigned before the object is enabled.
    /// </summary>
    private void OnEnable()
    {
        onceIsRun = false;
        scriptForAttack.SetDamage(strBullet.damage);
        scriptForAttack.SetPunchPower(strBullet.punchPower);
        transform.position = strBullet.startPoint;

        // A targetPoint equal to Vector2.right mirrors the object 180 degrees around Y, and any
        // other value leaves it unrotated. Unity's == on Vector2 allows a tiny tolerance.
        if (strBullet.targetPoint == Vector2.right)
        {
            transform.eulerAngles = new Vector3(0f, 180f, 0f);
        }
        else
        {
            transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        // Contact only counts while the idle clip is playing, so a touch during any other animator
        // state is ignored.
        if (!IsLoopingIdle()) { return; }

        if (_col != null)
        {
            if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                PlayDeathAnim();
            }
        }
    }

    private void Update()
    {
        activeDelay += Time.deltaTime;
        if (activeDelay > strBullet.duration || activeForDeath)
        {
            PlayDeathAnim();
        }

        // onceIsRun keeps the pool enqueue to one per activation.
        if (IsLoopOverDeath() && !onceIsRun)
        {
            DeActiveDmgBox();
        }

    }

    private void DeActiveDmgBox()
    {
        onceIsRun = true;
        activeDelay = 0f;
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(this.gameObject);
        this.gameObject.SetActive(false);
    }

    private void PlayDeathAnim()
    {
        animtr.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    private void StopDeathAnim()
    {
        animtr.SetBool(PARAMETER_BOOLTYPE_01, false);
    }

    private bool IsLoopOverDeath()
    {
        if (animtr.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            // The clip counts as finished once it passes 95% of its first loop, for example after
            // 0.95 s of a 1 s clip. The check also clears the death bool as a side effect.
            if (animtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
            {
                StopDeathAnim();
                return true;
            }
        }
        return false;
    }

    private bool IsLoopingIdle()
    {
        if (animtr.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle))
        {
            return true;
        }

        return false;
    }
}


// 보부상 보스 」 파편님
public class ScratScriptTumor : MonoBehaviour
{
    private float damage;
    private float punchPower;

    private bool onceHit = false;

    private void Update()
    {
        Vector2 dirVec = UnionFactorRead.player.transform.position - transform.position;
        if (!onceHit)
        {
            // The ray is masked to the player layer alone and is only 0.3 units long, so a hit
            // needs the player that close. A mask of 1 << layer sets just that bit, so layer 8
            // gives 256.
            if (Physics2D.Raycast(transform.position, dirVec.normalized, .3f, 1 << UnionFactorRead.getLayerNumberInforms.forPlayer))
            {
                HitSensor playerHitSnsr;
                // The HitSensor comes from the player object itself, not from the collider the ray
                // hit.
                if (UnionFactorRead.player.TryGetComponent(out playerHitSnsr))
                {
                    if (playerHitSnsr.objectType == ObjectType.Player)
                    {
                        UnionFactorRead.player.GetComponent<DebuffController>().StartFainting(1f);
                        onceHit = true;
                        playerHitSnsr.Hit(damage, 0f, true);
                        playerHitSnsr.KnockBack(Vector2.up, punchPower);
                    }
                }
            }
        }
    }

    private void OnEnable()
    {
        onceHit = false;
    }

    public void SetDamage(float value)
    {
        this.damage = value;
    }

    public void SetPunchPower(float value)
    {
        this.punchPower = value;
    }
}
