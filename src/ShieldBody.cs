/*
 * Runs one placed shield. It absorbs hits for the player, tracks its health and how long it may
 * stay up, and shuts itself down when either runs out. Awake caches the player, the equipped
 * shield device, a material copy, the gravity scale and the base scales. OnEnable resets
 * per-activation state, because the object comes from a pool and is reused. ShieldProjectile calls
 * SetHealth and SetScale right after fetching it. HitDetection lowers health, updates the damage
 * shader, may lengthen the hold time and may call Disable. Update watches the hold timer, fades
 * the hit flash and calls returnObject.Return once the destroy animation ends, or at once when
 * there is no animator.
 */
using UnityEngine;

public class ShieldBody : MonoBehaviour, IHitSensor
{
    private Player player;
    private Shield shield;

    /// <summary>
    /// Capped at defaultShieldHealth, so the ratio that CheckShieldBullet passes to
    /// ShieldBullet.SetBullet stays between 0 and 1.
    /// </summary>
    private float damagedAmount; // total damage
    /// <summary>
    /// Counts seconds since OnEnable; CheckHoldTime calls Disable once it reaches shieldHoldTime.
    /// </summary>
    private float shieldHoldTimer; // timer
    public System.Action damagedAction;

    [Header("Time")]
    [SerializeField] private bool isIncreaseHoldTime;
    [SerializeField] private float maxIncrease;
    [SerializeField] private float increaseRate;
    /// <summary>
    /// Reread from the device on every OnEnable, then lengthened by hits; increaseTime holds the
    /// extension so far, which stays at or below maxIncrease.
    /// </summary>
    private float shieldHoldTime; // current hold time
    private float increaseTime; // total extended time

    [Header("Health")]
    private float shieldHealth;
    private float defaultShieldHealth;

    /// <summary>
    /// Set by Disable. HitDetection, CheckHoldTime and Update's deactivation check all test it, so
    /// none of them acts again after teardown.
    /// </summary>
    [SerializeField] private bool isDestroy;

    [SerializeField] private Transform[] sizeTransform;
    private Vector3[] defaultSizeArray;

    [Header("Physics")]
    [SerializeField] private Rigidbody2D rigid2D;
    [SerializeField] private Collider2D col2D;

    [SerializeField] private ReturnObject returnObject;

    private float gravityScale;

    [Header("Animation")]
    [SerializeField] private Animator animator;
    [SerializeField] private AnimationClip disableClip; // deactivate animation clip
    [SerializeField] private AnimationClip enableClip; // activate animation clip
    [SerializeField] private ParticleSystem[] particle; // original particle

    [Header("Material")]
    [SerializeField] private SpriteRenderer spriteRenderer;
    private Material material;
    /// <summary>
    /// The two arrays are read as pairs: SetMaterial finds the first index whose ratioHP share of
    /// full health is still met and sends the matching materialHP value to the shader's _HP.
    /// </summary>
    private readonly float[] materialHP = { 1f, 0.9f, 0.8f, 0.7f, 0.6f, 0.5f, 0.4f, 0.3f, 0.2f, 0.1f };
    private readonly float[] ratioHP = { 0.95f, 0.9f, 0.8f, 0.7f, 0.6f, 0.5f, 0.4f, 0.3f, 0.2f, 0.1f };
    /// <summary>
    /// The index last picked by SetMaterial; the search resumes there, so within one activation the
    /// shown _HP level only steps down.
    /// </summary>
    private int arrayCount;

    [Header("Audio Controller")]
    [SerializeField] private AudioController disabledAudio;
    [SerializeField] private AudioController hitAudio;
    [SerializeField] private AudioSourceController hitAudio3D;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        shield = EquipmentManager.Instance.ShieldDevice;

        if (spriteRenderer != null)
        {
            material = Instantiate(spriteRenderer.material);
        }

        if (rigid2D != null)
        {
            gravityScale = rigid2D.gravityScale;
        }

        // Base scales are recorded once here, so SetScale always starts from the original size and
        // repeated calls don't compound.
        defaultSizeArray = new Vector3[sizeTransform.Length];

        for (int i = 0; i < defaultSizeArray.Length; i++)
        {
            defaultSizeArray[i] = sizeTransform[i].localScale;
        }
    }

    private void OnEnable()
    {
        isDestroy = false;

        damagedAmount = 0f;
        increaseTime = 0f;
        shieldHoldTimer = 0f;
        shieldHoldTime = shield.ShieldHoldTime;
        arrayCount = 0;

        if (spriteRenderer != null)
        {
            spriteRenderer.material = material;
        }

        if (rigid2D != null)
        {
            rigid2D.gravityScale = gravityScale;
        }

        // With an animator the collider starts off and CheckAnimation turns it on halfway through
        // the enable clip; without an animator it is on at once.
        if (animator != null && col2D != null)
        {
            col2D.enabled = false;
        }
        
        else if (col2D != null)
        {
            col2D.enabled = true;
        }

        if (animator != null)
        {
            animator.SetBool("init", true);
        }
    }

    private void OnDisable()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.material = material;
        }

        if (animator != null)
        {
            // Clears the flag that Disable set, so the next activation doesn't start in the
            // destroy state.
            animator.SetBool("destroy", false);
        }
    }

    private void Update()
    {
        // CheckHoldTime runs first; if it disables the shield, isDestroy is already true and the
        // device check below skips a second Disable in the same frame.
        CheckHoldTime();
        CheckAnimation();

        if (shield.ShieldActivation == false && isDestroy == false)
        {
            Disable();
        }

        // SetMaterial sets _HitOrNot to 1 and timer to 0.3. Here _Hit_Multiply fades linearly to
        // 0: 0.15 s after a hit it is 0.5, and at 0 the flag is cleared.
        if (spriteRenderer != null && spriteRenderer.material.GetInt("_HitOrNot") == 1)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                spriteRenderer.material.SetFloat("_Hit_Multiply", timer / 0.3f);
            }
            else
            {
                timer = 0;
                spriteRenderer.material.SetFloat("_Hit_Multiply", 0);
                spriteRenderer.material.SetInt("_HitOrNot", 0);
            }
        }
    }

    public void SetHealth(float _health, float _healthRate)
    {
        // _healthRate is a fractional bonus: health 100 with rate 0.2 gives 120, which becomes
        // both the current and the full health.
        _health = _health + (_health * _healthRate);
        shieldHealth = _health;
        defaultShieldHealth = _health;
    }

    public void SetScale(float _scale)
    {
        // Each enabled axis grows by the fraction _scale of its base: base x 2 with _scale 0.5
        // gives 3. Axes the device leaves off stay at base.
        for (int i = 0; i < sizeTransform.Length; i++)
        {
            Vector3 dir = defaultSizeArray[i];

            if (shield.scaleX) { dir = new Vector3(dir.x + (dir.x * _scale), dir.y, dir.z); }
            if (shield.scaleY) { dir = new Vector3(dir.x, dir.y + (dir.y * _scale), dir.z); }

            sizeTransform[i].localScale = dir;
        }
    }

    private float timer = 0;
    private void SetMaterial()
    {
        if (spriteRenderer == null) { return; }

        timer = 0.3f;
        spriteRenderer.material.SetInt("_HitOrNot", 1);
        spriteRenderer.material.SetFloat("_Hit_Multiply", 1);

        // Example with full health 100, health 65 and arrayCount 0: the checks at 95, 90, 80 and
        // 70 fail, 60 passes, so _HP is 0.6 and arrayCount becomes 4. Below 10 no step matches and
        // _HP becomes 0.
        for (int i = arrayCount; i < 10; i++)
        {
            if (shieldHealth >= defaultShieldHealth * ratioHP[i])
            {
                spriteRenderer.material.SetFloat("_HP", materialHP[i]);
                arrayCount = i;
                return;
            }
        }

        spriteRenderer.material.SetFloat("_HP", 0);
    }

    public float HitDetection(float _damage, float _penetrate = 0f, bool _isSound = true)
    {
        // Hits after Disable are ignored and report no damage.
        if (isDestroy) { return 0f; }

        // The 3D source plays only when no hitAudio is assigned.
        if(_isSound)
        {
            if(hitAudio != null)
            {
                hitAudio.PlayAudio();
            }

            else if(hitAudio3D != null)
            {
                hitAudio3D.PlayAudio();
            }
        }

        // Mounted shields pass part of each hit to the player: with divideDamage 0.3, a hit of 10
        // sends 7 to the player and the shield keeps 3.
        if (shield.shieldType == ShieldType.Mount && shield.divideDamage > 0.001f)
        {
            float dividedDamage = _damage * (1f - shield.divideDamage);
            player.HitDetection(dividedDamage, isSound: true);
            _damage -= dividedDamage;
        }

        // With deactiveShieldhealth on, health does not drop, but the damage still reaches the
        // listeners, damagedAmount and the hold-time extension.
        if (!shield.deactiveShieldhealth)
        {
            shieldHealth -= _damage;
        }

        EquipmentManager.Instance.ShieldDevice.damageShield?.Invoke(_damage);
        EquipmentManager.Instance.Ability.Shield.damageShield?.Invoke(_damage);

        damagedAmount += _damage;
        damagedAmount = damagedAmount >= defaultShieldHealth ? defaultShieldHealth : damagedAmount;

        SetMaterial();

        // With increaseRate 0.1 and maxIncrease 2, a hit of 15 adds 1.5 s. A later hit of 10 would
        // add 1, but only the remaining 0.5 is granted and increaseTime stops at 2.
        if (isIncreaseHoldTime && increaseTime < maxIncrease)
        {
            float increase = _damage * increaseRate;

            if (increase + increaseTime >= maxIncrease)
            {
                shieldHoldTime = shieldHoldTime + (maxIncrease - increaseTime);
                increaseTime = maxIncrease;
            }
            else
            {
                shieldHoldTime = shieldHoldTime + increase;
                increaseTime = increaseTime + increase;
            }
        }

        damagedAction?.Invoke();

        if (shieldHealth <= 0f)
        {
            Disable();
        }

        // Returns the damage left after any mount split, which is the share the shield took.
        return _damage;
    }

    /// <summary>
    /// Knockback aimed at the shield is passed to the player.
    /// </summary>
    public void KnockBack(Transform _target, float _power)
    {
        player.KnockBack(_target, _power);
    }

    public void KnockBack(Vector3 _direct, float _power)
    {
        player.KnockBack(_direct, _power);
    }

    public void Disable()
    {
        isDestroy = true;
        disabledAudio.PlayAudio(true);
        shield.endShield?.Invoke();
        EquipmentManager.Instance.Ability.Shield.endShield?.Invoke();

        // Reported only while health remains, as after a timeout or a device deactivation; for
        // example, 30 left of 120 reports 0.25.
        if (shieldHealth > 0)
        {
            shield.remainingAmount?.Invoke(shieldHealth / defaultShieldHealth);
            EquipmentManager.Instance.Ability.Shield.remainingAmount?.Invoke(shieldHealth / defaultShieldHealth);
        }

        CheckShieldBullet();

        shield.IsShield = false;

        if (animator != null)
        {
            animator.SetBool("destroy", true);
        }

        for (int i = 0; i < particle.Length; i++)
        {
            particle[i].Stop();
        }

        // Gravity and collider are switched off for the destroy animation; OnEnable restores both.
        if (rigid2D != null)
        {
            rigid2D.gravityScale = 0f;
        }
        
        if (col2D != null)
        {
            col2D.enabled = false;
        }
    }

    private void CheckShieldBullet()
    {
        if (shield.shieldBulletActivation)
        {
            ShieldBullet shieldBullet = ObjectPoolManager.Instance.GetObject("ShieldBullet", transform.position).GetComponent<ShieldBullet>();
            // The bullet flies along the shield's local right or up, depending on the device's
            // isDirectionRight.
            shieldBullet.SetBullet(damagedAmount, defaultShieldHealth, shield.isDirectionRight ? transform.right : transform.up);
        }
    }

    private void CheckAnimation()
    {
        // Without an animator the object is handed back in the first Update after Disable.
        if (animator == null)
        {
            if (isDestroy) { returnObject.Return(); }
            return;
        }

        if (animator.GetBool("destroy"))
        {
            // Hands back once the disable clip is 95% played.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(disableClip.name))
            {
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                {
                    returnObject.Return();
                }
            }
        }

        if (animator.GetBool("init"))
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(enableClip.name))
            {
                // The collider is switched on from the clip's midpoint; init is cleared when the
                // clip completes.
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                {
                    animator.SetBool("init", false);
                }

                else if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5f)
                {
                    if (col2D != null)
                    {
                        col2D.enabled = true;
                    }
                }
            }
        }
    }

    private void CheckHoldTime()
    {
        if (isDestroy) { return; }

        shieldHoldTimer += Time.deltaTime;

        // For example, a 5 s hold time lengthened by 1.5 s disables the shield 6.5 s after
        // OnEnable.
        if (shieldHoldTimer >= shieldHoldTime)
        {
            Disable();
        }
    }
}
