/*
 * Drives one pooled enemy projectile from activation to deactivation, choosing its hit detection
 * by BulletMode: physics contacts for Trigger and Collision, linecasts ahead of the rigidbody each
 * physics step for SingleRay and MultipleRay, one instant raycast for HeatScan, and an immediate
 * detonation for Explosion. OnEnable resets per-shot state, aims and launches; Update enforces
 * facing, range and lifetime; FixedUpdate runs the linecast picked once in Awake. All detection
 * paths share the targets list and hitCount, so an object is hit at most once and the shot stops
 * after limitHitCount hits. The stopping paths call DisableBullet, which may spawn a pooled
 * explosion before deactivating the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    [Header("Bullet Information")]
    [SerializeField] EnemyBulletInformation bullet;

    [Header("Layer Setting")]
    [SerializeField] BulletMode bulletMode;
    /// <summary>
    /// Layers that count for hits; the ray modes pass it to the physics queries and the contact
    /// modes test the other object's layer against it bit by bit. For the ray modes, ground can
    /// stop a shot only if the Ground layer is in this mask too, since the casts return nothing
    /// else.
    /// </summary>
    [SerializeField] LayerMask layerMask;
    /// <summary>
    /// When set, Awake looks up the object tagged Player and every activation turns the bullet
    /// toward it before launching.
    /// </summary>
    [SerializeField] bool targetOnPlayer;
    /// <summary>
    /// Only when set does DisableBullet deactivate the object; otherwise ending a shot spawns any
    /// explosion and leaves the object active.
    /// </summary>
    [SerializeField] bool isDisableBullet;

    [Header("HeatScan")]
    [SerializeField] LineRenderer[] line;
    /// <summary>
    /// Hides the heat-scan beam: the shot then skips beam drawing and end-of-beam effects and is
    /// disabled as soon as the scan is resolved.
    /// </summary>
    [SerializeField] bool heatScanInvisible;

    [Header("Components")]
    [SerializeField] Rigidbody2D rig;
    [SerializeField] Collider2D col2D;

    /// <summary>
    /// Hit objects already struck during this shot; cleared on each activation so a pierced target
    /// is not damaged twice by the same bullet.
    /// </summary>
    List<GameObject> targets;
    /// <summary>
    /// Five-slot buffers for the non-allocating casts, so a single cast records at most five hits
    /// and further ones in that cast are not seen.
    /// </summary>
    RaycastHit2D[] rayHit2DCenter;
    RaycastHit2D[] rayHit2DLeft;
    RaycastHit2D[] rayHit2DRight;

    /// <summary>
    /// Linecast detection run each physics step; bound once in Awake and null for modes that detect
    /// in other ways.
    /// </summary>
    System.Action bulletModeAction;

    /// <summary>
    /// Position at activation, the origin for the range limit, heat-scan beams and damage falloff.
    /// </summary>
    Vector3 enablePosition;
    /// <summary>
    /// Seconds since activation, compared against bulletTime; OnDisable zeroes it and hitCount so a
    /// pooled bullet starts each shot fresh.
    /// </summary>
    float limitTimer;
    /// <summary>
    /// Targets damaged this shot; the shot ends once this reaches limitHitCount.
    /// </summary>
    int hitCount;

    /// <summary>
    /// Reads and writes the damage stored in the bullet information, which GetBulletDamage uses as
    /// the full, unreduced value.
    /// </summary>
    public float damage { get => bullet.damage; set => bullet.damage = value; }

    private Transform player;

    private void Awake()
    {
        // Runs once per instance, so an object tagged Player must exist at that point; its
        // transform is taken right away.
        if (targetOnPlayer) player = GameObject.FindWithTag("Player").transform;

        targets = new List<GameObject>(5);
        rayHit2DCenter = new RaycastHit2D[5];
        rayHit2DLeft = new RaycastHit2D[5];
        rayHit2DRight = new RaycastHit2D[5];

        // The mode is read here only, so changing bulletMode after Awake does not change which
        // linecast runs each step.
        switch(bulletMode)
        {
            case BulletMode.SingleRay:
                bulletModeAction += SingleDetection;
                break;
            case BulletMode.MultipleRay:
                bulletModeAction += MultipleDetection;
                break;
            default:
                bulletModeAction = null;
                break;
        }
    }

    private void OnEnable()
    {
        // Aiming comes first because the launch impulse and the heat-scan ray both follow
        // transform.right.
        if (targetOnPlayer) TargetPlayer();

        // Captured after aiming and before any movement, so range and falloff are measured from
        // the exact launch point.
        enablePosition = transform.position;

        targets.Clear();

        // HeatScan resolves its whole path at once and Explosion detonates where it is enabled;
        // every other mode gets a launch impulse along its facing.
        if (bulletMode == BulletMode.HeatScan) HeatScanDetection();
        else if (bulletMode == BulletMode.Explosion) DisableBullet();
        else
        {
            // Velocity left over from the last use is cleared, so the impulse starts from rest.
            if (rig != null)
            {
                rig.velocity = Vector2.zero;
                rig.AddForce(transform.right * bullet.impulsePower, ForceMode2D.Impulse);
            }
        }
    }

    private void OnDisable()
    {
        limitTimer = 0;
        hitCount = 0;
    }

    private void OnDestroy()
    {
        bulletModeAction = null;
    }

    private void Update()
    {
        // Facing is updated before the range and lifetime checks, and the range check runs before
        // the lifetime check in the same frame.
        VelocityRotation();
        LimitDistance();
        LimitTime();
    }

    private void FixedUpdate()
    {
        // Detection runs before this step's extra force is added, using the velocity the rigidbody
        // has now.
        bulletModeAction?.Invoke();

        // Bullets with forcePower above 0.01 keep accelerating along their facing every physics
        // step instead of coasting on the launch impulse.
        if (rig != null && bullet.forcePower > 0.01f)
        {
            rig.AddForce(transform.right * bullet.forcePower, ForceMode2D.Force);
        }
    }

    private void TargetPlayer()
    {
        // Example: a player straight above gives direction (0, 1), Atan2 returns 90 degrees, and
        // the rotation about Z points transform.right upward.
        Vector3 targetDir = (player.position - transform.position).normalized;
        float angle = Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Acts only in Collision mode; OnTriggerEnter2D applies the same rules for Trigger mode.
        if (bulletMode == BulletMode.Collision)
        {
            // Ground stops the bullet unless isWallThrough is set, in which case a ground contact
            // falls through to the ordinary target test.
            if (other.gameObject.layer == LayerMask.NameToLayer("Ground") && bullet.isWallThrough == false)
            {
                rig.velocity = Vector2.zero;

                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position).transform.localEulerAngles = transform.localEulerAngles;

                DisableBullet();
            }
            else
            {
                // Bit test against the mask: an object on layer 8 passes when bit 1 << 8 = 256 is
                // set.
                if ((layerMask.value & (1 << other.gameObject.layer)) != 0)
                {
                    // Objects without a HitSensor, and contacts after the limit, are ignored
                    // without ending the shot.
                    if (other.gameObject.TryGetComponent<HitSensor>(out var hitSensor) && hitCount < bullet.limitHitCount)
                    {
                        // The same hitObject reached through another collider is skipped, so one
                        // target takes damage once per shot.
                        if (targets.Contains(hitSensor.hitObject)) return;
                        targets.Add(hitSensor.hitObject);

                        // Falloff distance here runs from enablePosition to the other object's
                        // position, not to the contact point.
                        hitSensor.Hit(GetBulletDamage(other.transform.position), bullet.penetratingPower, true);
                        hitSensor.KnockBack(transform.right, bullet.knockBackPower);
                        hitCount++;

                        // Reaching the limit ends the shot with the wall-hit effect; below it the
                        // bullet carries on and shows a through-hit effect jittered by up to 0.1
                        // horizontally and 0.12 vertically.
                        if (hitCount >= bullet.limitHitCount)
                        {
                            rig.velocity = Vector2.zero;

                            if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position).transform.localEulerAngles = transform.localEulerAngles;

                            DisableBullet();
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, new Vector2(transform.position.x + Random.Range(-0.1f, 0.1f), transform.position.y + Random.Range(-0.12f, 0.12f)));
                        }
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Trigger-mode counterpart of OnCollisionEnter2D, with the same ground, mask, duplicate
        // and hit-limit rules.
        if (bulletMode == BulletMode.Trigger)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Ground") && bullet.isWallThrough == false)
            {
                rig.velocity = Vector2.zero;

                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position).transform.localEulerAngles = transform.localEulerAngles;

                DisableBullet();
            }
            else
            {
                if ((layerMask.value & (1<<other.gameObject.layer)) != 0)
                {
                    if (other.gameObject.TryGetComponent<HitSensor>(out var hitSensor) && hitCount < bullet.limitHitCount)
                    {
                        if (targets.Contains(hitSensor.hitObject)) return;
                        targets.Add(hitSensor.hitObject);

                        hitSensor.Hit(GetBulletDamage(other.transform.position), bullet.penetratingPower, true);
                        hitSensor.KnockBack(transform.right, bullet.knockBackPower);
                        hitCount++;

                        if (hitCount >= bullet.limitHitCount)
                        {
                            rig.velocity = Vector2.zero;

                            if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position).transform.localEulerAngles = transform.localEulerAngles;

                            DisableBullet();
                        }
                        else
                        {
                            if(!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey)) 
                                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, new Vector2(transform.position.x + Random.Range(-0.1f, 0.1f), transform.position.y + Random.Range(-0.12f, 0.12f)));
                        }
                    }
                }
            }
        }
    }

    private void SingleDetection()
    {
        // Casts from the collider center to where the current velocity carries it in one physics
        // step; velocity (20, 0) with a 0.02 s step looks 0.4 units ahead, so hits along that
        // stretch are found before the bullet moves past them.
        Vector3 velocity = rig.velocity;
        var nextPos = col2D.bounds.center + velocity * Time.fixedDeltaTime;
        // This local hitCount counts cast results and hides the field, so the shot's hit tally is
        // written as this.hitCount below.
        var hitCount = Physics2D.LinecastNonAlloc(col2D.bounds.center, nextPos, rayHit2DCenter, layerMask);

        if (hitCount <= 0) return;

        for (int i = 0; i < hitCount; i++)
        {
            // On ground the bullet snaps to the contact point before stopping, so the wall effect
            // and any explosion from DisableBullet appear at the surface.
            if (i < rayHit2DCenter.Length && rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") && bullet.isWallThrough == false)
            {
                rig.velocity = Vector2.zero;
                transform.position = rayHit2DCenter[i].point;

                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point).transform.localEulerAngles = transform.localEulerAngles;

                DisableBullet();
                return;
            }
            else
            {
                if(i < hitCount && rayHit2DCenter[i].collider.gameObject.TryGetComponent<HitSensor>(out var hitSensor) && this.hitCount < bullet.limitHitCount)
                {
                    // Unlike the contact handlers, a repeated target only skips this result; later
                    // results from the same cast are still processed.
                    if (targets.Contains(hitSensor.hitObject)) continue;
                    targets.Add(hitSensor.hitObject);

                    hitSensor.Hit(GetBulletDamage(rayHit2DCenter[i].point), bullet.penetratingPower, true);
                    hitSensor.KnockBack(transform.right, bullet.knockBackPower);
                    this.hitCount++;

                    if(this.hitCount >= bullet.limitHitCount)
                    {
                        rig.velocity = Vector2.zero;

                        if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point).transform.localEulerAngles = transform.localEulerAngles;

                        DisableBullet();
                        return;
                    }
                    else
                    {
                        if(!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DCenter[i].point + new Vector2(Random.Range(-0.1f, 0.1f), Random.Range(-0.12f, 0.12f)));
                    }
                }
            }
        }
    }

    private void MultipleDetection()
    {
        // Widens the sweep with two linecasts parallel to the center one, offset along
        // transform.up by half the collider bounds' height, so targets near the bullet's edges are
        // also found.
        Vector3 velocity = rig.velocity;
        var nextPos = col2D.bounds.center + velocity * Time.fixedDeltaTime;
        var hitCountCenter = Physics2D.LinecastNonAlloc(col2D.bounds.center, nextPos, rayHit2DCenter, layerMask);
        var hitCountLeft = Physics2D.LinecastNonAlloc(col2D.bounds.center + transform.up * col2D.bounds.extents.y, nextPos + transform.up * col2D.bounds.extents.y, rayHit2DLeft, layerMask);
        var hitCountRight = Physics2D.LinecastNonAlloc(col2D.bounds.center - transform.up * col2D.bounds.extents.y, nextPos - transform.up * col2D.bounds.extents.y, rayHit2DRight, layerMask);

        if (hitCountCenter <= 0 && hitCountLeft <= 0 && hitCountRight <= 0) return;

        // Loops to the largest of the three counts; counts 2, 0 and 3 give three passes, and each
        // ray's index check skips a ray once its results run out.
        int maxCount = hitCountCenter > hitCountLeft ? hitCountCenter : hitCountLeft;
        maxCount = maxCount > hitCountRight ? maxCount : hitCountRight;

        for(int i = 0; i < maxCount; i++)
        {
            // Only the center ray checks for ground; the side rays only look for hit sensors.
            if (i < hitCountCenter && rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") && bullet.isWallThrough == false)
            {
                rig.velocity = Vector2.zero;
                transform.position = rayHit2DCenter[i].point;

                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point).transform.localEulerAngles = transform.localEulerAngles;

                DisableBullet();
                return;
            }
            else
            {
                if(i < hitCountCenter && rayHit2DCenter[i].collider.gameObject.TryGetComponent<HitSensor>(out var hitCenterSensor) && this.hitCount < bullet.limitHitCount)
                {
                    // A repeated target on any ray moves straight to the next index, so the
                    // remaining rays at this index are not examined in that pass.
                    if (targets.Contains(hitCenterSensor.hitObject)) continue;
                    targets.Add(hitCenterSensor.hitObject);

                    hitCenterSensor.Hit(GetBulletDamage(rayHit2DCenter[i].point), bullet.penetratingPower, true);
                    hitCenterSensor.KnockBack(transform.right, bullet.knockBackPower);
                    this.hitCount++;

                    if(this.hitCount >= bullet.limitHitCount)
                    {
                        rig.velocity = Vector2.zero;

                        if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point).transform.localEulerAngles = transform.localEulerAngles;

                        DisableBullet();
                        return;
                    }
                    else
                    {
                        if(!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DCenter[i].point + new Vector2(Random.Range(-0.1f, 0.1f), Random.Range(-0.12f, 0.12f)));
                    }
                }

                if(i < hitCountLeft && rayHit2DLeft[i].collider.gameObject.TryGetComponent<HitSensor>(out var hitLeftSensor) && this.hitCount < bullet.limitHitCount)
                {
                    if (targets.Contains(hitLeftSensor.hitObject)) continue;
                    targets.Add(hitLeftSensor.hitObject);

                    hitLeftSensor.Hit(GetBulletDamage(rayHit2DLeft[i].point), bullet.penetratingPower, true);
                    hitLeftSensor.KnockBack(transform.right, bullet.knockBackPower);
                    this.hitCount++;

                    if(this.hitCount >= bullet.limitHitCount)
                    {
                        rig.velocity = Vector2.zero;

                        if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DLeft[i].point).transform.localEulerAngles = transform.localEulerAngles;

                        DisableBullet();
                        return;
                    }
                    else
                    {
                        if(!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DLeft[i].point + new Vector2(Random.Range(-0.1f, 0.1f), Random.Range(-0.12f, 0.12f)));
                    }
                }

                if(i < hitCountRight && rayHit2DRight[i].collider.gameObject.TryGetComponent<HitSensor>(out var hitRightSensor) && this.hitCount < bullet.limitHitCount)
                {
                    if (targets.Contains(hitRightSensor.hitObject)) continue;
                    targets.Add(hitRightSensor.hitObject);

                    hitRightSensor.Hit(GetBulletDamage(rayHit2DRight[i].point), bullet.penetratingPower, true);
                    hitRightSensor.KnockBack(transform.right, bullet.knockBackPower);
                    this.hitCount++;

                    if(this.hitCount >= bullet.limitHitCount)
                    {
                        rig.velocity = Vector2.zero;
                        // This ending also moves the bullet to the contact point, so any explosion
                        // spawned by DisableBullet starts there.
                        transform.position = rayHit2DRight[i].point;

                        if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DRight[i].point).transform.localEulerAngles = transform.localEulerAngles;

                        DisableBullet();
                        return;
                    }
                    else
                    {
                        if(!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DRight[i].point + new Vector2(Random.Range(-0.1f, 0.1f), Random.Range(-0.12f, 0.12f)));
                    }
                }
            }
        }
    }

    private void HeatScanDetection()
    {
        // Resolves the whole shot in one raycast of bulletRange from the current position along
        // transform.right, walking the results to apply damage until ground or the hit limit stops
        // the beam.
        var hitCount = Physics2D.RaycastNonAlloc(transform.position, transform.right, rayHit2DCenter, bullet.bulletRange, layerMask);

        // Nothing hit: a visible beam runs to full range with the end effect there, while an
        // invisible one ends at once.
        if (hitCount <= 0)
        {
            if (heatScanInvisible == false)
            {
                // The visible case does not disable the bullet here; within this class only
                // LimitTime can later end a heat-scan bullet that is showing its beam.
                HeatScanAnim(enablePosition, enablePosition + transform.right * bullet.bulletRange);

                if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey)) SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, enablePosition + transform.right * bullet.bulletRange);
            }
            else DisableBullet();

            return;
        }

        for (int i = 0; i < hitCount; i++)
        {
            // Ground cuts the beam at the contact point; with isWallThrough set, ground results
            // are treated like any other result.
            if (rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") && bullet.isWallThrough == false)
            {
                if (heatScanInvisible == false)
                {
                    HeatScanAnim(enablePosition, rayHit2DCenter[i].point);

                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point).transform.localEulerAngles = transform.localEulerAngles;
                }                  
                else DisableBullet();

                return;
            }
            else
            {
                if(rayHit2DCenter[i].collider.gameObject.TryGetComponent<HitSensor>(out var hitSensor) && this.hitCount < bullet.limitHitCount)
                {
                    if (targets.Contains(hitSensor.hitObject)) continue;
                    targets.Add(hitSensor.hitObject);

                    hitSensor.Hit(GetBulletDamage(rayHit2DCenter[i].point), bullet.penetratingPower, true);
                    hitSensor.KnockBack(transform.right, bullet.knockBackPower);
                    this.hitCount++;

                    // The beam ends on the target that reaches the limit, drawn from the launch
                    // point to that contact.
                    if (this.hitCount >= bullet.limitHitCount)
                    {
                        if(heatScanInvisible == false)
                        {
                            HeatScanAnim(enablePosition, rayHit2DCenter[i].point);

                            if(!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point).transform.localEulerAngles = transform.localEulerAngles;
                        }
                            
                        else DisableBullet();

                        return;
                    }
                    else
                    {
                        // Through-hit effects here sit exactly on the contact point, without the
                        // jitter used by the moving modes.
                        if(!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DCenter[i].point);
                    }
                }
            }
        }

        // Reached only when the loop finished without returning, so the beam passed every result
        // and is drawn to full range. With limitHitCount of zero or less no target is damaged and
        // this block is skipped, leaving the beam undrawn.
        if (this.hitCount < bullet.limitHitCount)
        {
            if (heatScanInvisible == false)
            {
                HeatScanAnim(enablePosition, enablePosition + transform.right * bullet.bulletRange);

                if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey)) SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, enablePosition + transform.right * bullet.bulletRange);
            }
            else DisableBullet();
        }
    }

    private void HeatScanAnim(Vector3 startPos, Vector3 endPos)
    {
        // Fewer than two renderers means nothing is drawn; the two lines get identical endpoints.
        if(line.Length >= 2)
        {
            line[0].SetPosition(0, startPos);
            line[0].SetPosition(1, endPos);

            line[1].SetPosition(0, startPos);
            line[1].SetPosition(1, endPos);
        }
    }

    private void VelocityRotation()
    {
        if(rig != null)
        {
            // Only bullets with a nonzero gravity scale turn to face their motion, and only above
            // a speed of about 0.32 (squared 0.1), so a nearly stopped bullet keeps its last
            // heading.
            if(rig.velocity.sqrMagnitude >= 0.1f && rig.gravityScale != 0.0f)
            {
                var velocity = rig.velocity.normalized;
                float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0, 0, angle);
            }
        }
    }

    private void LimitDistance()
    {
        // The int cast truncates: a range of 0.9 becomes 0 and turns this limit off, so only
        // ranges of at least 1 are enforced here. HeatScan is excluded because its range is
        // applied by the raycast.
        if (rig != null && (int)bullet.bulletRange > 0 && bulletMode != BulletMode.HeatScan && Vector3.Distance(transform.position, enablePosition) >= bullet.bulletRange)
        {
            rig.velocity = Vector2.zero;

            Vector3 pos = Vector3.zero;
            // A gravity scale whose integer part is 0, such as 0.5, snaps the bullet to exactly
            // bulletRange along its facing from the launch point; larger scales leave it where it
            // crossed the limit.
            if((int)rig.gravityScale == 0) pos = enablePosition + transform.right * bullet.bulletRange;
            else pos = transform.position;

            transform.position = pos;

            if(!string.IsNullOrEmpty(bullet.hitEffectPoolingKey)) SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, pos);

            DisableBullet();
        }
    }

    private void LimitTime()
    {
        // A bulletTime below 0.001 means no lifetime limit.
        if (bullet.bulletTime < 0.001f) return;

        limitTimer += Time.deltaTime;
        // Uses frame time, so the lifetime counts only while the object is active and Update runs.
        if(limitTimer >= bullet.bulletTime)
        {
            rig.velocity = Vector2.zero;
            
            if(!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, transform.position);

            DisableBullet();
        }
    }

    private float GetBulletDamage(Vector3 position)
    {
        float hitDistance = Vector3.Distance(position, enablePosition);
        float startPoint = bullet.bulletRange * bullet.startPoint;
        float endPoint = bullet.bulletRange * bullet.endPoint;
        // Damage drops linearly from startPoint to endPoint, losing reductionRate of the full
        // damage over that span. Example: damage 100, range 10, startPoint 0.2, endPoint 0.8, rate
        // 0.5 gives 50 / 6 ≈ 8.33 per unit, so a hit at 5 units deals 100 - 8.33 * 3 = 75. If
        // endPoint equals startPoint or range is zero, the divisor is zero, so the floor past
        // endPoint is taken from the rate alone.
        float reductrion = (bullet.damage * bullet.reductionRate) / (bullet.bulletRange * (bullet.endPoint - bullet.startPoint));

        // Three bands by distance from the launch point: full damage before startPoint, the linear
        // ramp up to endPoint, and the reduced floor from endPoint onward.
        if (hitDistance >= startPoint && hitDistance < endPoint)
            return bullet.damage - reductrion * (hitDistance - startPoint);
        else if (hitDistance >= endPoint)
            return bullet.damage - bullet.damage * bullet.reductionRate;
        return bullet.damage;
    }

    private void DisableBullet()
    {
        // The explosion is placed at the current position, which the ray modes may already have
        // moved to the contact point.
        if(!string.IsNullOrEmpty(bullet.explosionPoolingKey))
            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.explosionPoolingKey, transform.position).GetComponent<EnemyBulletExplosion>().SetExplosion(transform.position);

        if (isDisableBullet) gameObject.SetActive(false);
    }

    enum BulletMode { SingleRay, MultipleRay, HeatScan, Explosion, Trigger, Collision }
}
