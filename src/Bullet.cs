/*
 * Moves one pooled projectile, finds what it hits, deals damage and knock-back, and returns it to
 * the pool when its pierce budget runs out, it meets a wall, or it passes its range or lifetime. A
 * launcher calls SetLaunchBullet (or SetBulletGroup), which stores the shared BulletGroup and the
 * undamped damage, records the start point and fires the bullet by impulse or by one instant
 * HeatScan line cast. After that, FixedUpdate sweeps a line ahead of the bullet through the
 * delegate chosen in Awake, while the Trigger and Collision modes work from physics callbacks
 * instead. Every hit path follows the same order: range falloff, Hit, knock-back, pierce count,
 * the hit/damaged/killed events, then the effect spawn. Destroy(Vector3) is the single exit: it
 * can spawn an explosion and then hands the object back to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-flight state (targets, limitTimer, isDetection, startPosition) is reset by OnEnable,
/// SetLaunchBullet and Destroy, so the same instance can be reused from the pool.
/// </summary>
public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Selects how hits are found: SingleRay and MultipleRay sweep lines every physics step,
    /// HeatScan casts once at launch, Explosion returns to the pool at once, and Trigger and
    /// Collision rely on Unity's 2D contact callbacks.
    /// </summary>
    enum Raymode
    {
        SingleRay,
        MultipleRay,
        HeatScan,
        Explosion,
        Trigger,
        Collision
    }

    [Header("Layer Setting")]
    [SerializeField] Raymode rayMode;
    /// <summary>
    /// Filters every line cast and the Trigger/Collision hit test; wall layers have to be in this
    /// mask for a sweep to stop on them.
    /// </summary>
    [SerializeField] LayerMask layerMask;    
    
    [Header("HeatScan")]
    [SerializeField] bool isInvisible;
    /// <summary>
    /// HeatScanAnim writes the same two points into the first two renderers and only logs when
    /// fewer than two are assigned.
    /// </summary>
    [SerializeField] LineRenderer[] line;

    [Header("Components")]
    [SerializeField] ReturnObject returnObject;
    [SerializeField] Rigidbody2D rig;
    [SerializeField] Collider2D col2D;
    Weapon weapon;
    Player player;

    [Header("AttachGround")]
    [SerializeField] bool isAttach;
    /// <summary>
    /// Added scale fraction used while stuck to a wall, passed to SetBulletScale (0.5 gives 1.5
    /// times the default size).
    /// </summary>
    [SerializeField] float bulletSize;
    Vector3 attachPosition;
    /// <summary>
    /// True while the bullet is still looking for hits; set to false only when an attachable bullet
    /// sticks to a wall, which halts the sweeps and the wall handling in the callbacks.
    /// </summary>
    bool isDetection;

    [Header("Bullet")]
    BulletGroup bulletGroup;
    float baseBulletDamage; // the group's damage before range falloff
    /// <summary>
    /// Counts hits that dealt more than zero damage; it is incremented in every hit path just
    /// before the damaged events fire.
    /// </summary>
    [HideInInspector] public int damagedCount;

    [Header("AboutTarget")]
    List<GameObject> targets;

    [Header("Range")]
    Vector3 startPosition;
    /// <summary>
    /// Seconds since launch, advanced in LimitTime and reset to zero in Destroy.
    /// </summary>
    float limitTimer;
    Vector3 defaulthSize;
    float defaultGravity;
    /// <summary>
    /// Collider centre at the start of the latest sweep; LimitDistance uses it as the end point for
    /// bullets affected by gravity.
    /// </summary>
    Vector3 finalPos;

    //Rey Strategy
    Action rayModeDelegate;

    [HideInInspector] public int bulletCode;

    /// <summary>
    /// Fixed buffers for the non-allocating line casts; each sweep reports at most 30 hits per line
    /// and ignores any beyond that.
    /// </summary>
    RaycastHit2D[] rayHit2DCenter;
    RaycastHit2D[] rayHit2DLeft;
    RaycastHit2D[] rayHit2DRight;
    /// <summary>
    /// Range modifiers copied from the equipment ability on every enable, so GetBulletRange uses
    /// the values current when the bullet is taken from the pool.
    /// </summary>
    float base_BulletRange;
    float bulletRange;
    /// <summary>
    /// Captures the prefab scale and gravity once, so later launches and attach changes can be
    /// measured against them, and allocates the reusable buffers.
    /// </summary>
    void Awake()
    {
        defaulthSize = transform.localScale;

        if (rig != null)
        {
            defaultGravity = rig.gravityScale;
        }

        player = GameObject.FindWithTag("Player").GetComponent<Player>();

        // Capacity matches the hit buffers, so a normal flight is unlikely to grow the list.
        targets = new List<GameObject>(30);
        rayHit2DCenter = new RaycastHit2D[30];
        rayHit2DLeft = new RaycastHit2D[30];
        rayHit2DRight = new RaycastHit2D[30];

        // Only the two sweeping modes get a per-step delegate; for every other mode FixedUpdate's
        // null-conditional call does nothing.
        switch (rayMode)
        {
            case Raymode.SingleRay:
                rayModeDelegate = SingleDetection;
                break;
            case Raymode.MultipleRay:
                rayModeDelegate = MultipleDetection;
                break;
            default:
                rayModeDelegate = null;
                break;
        }
    }
    /// <summary>
    /// Runs each time the pool reactivates the bullet, before any launch data arrives, so it must
    /// not read bulletGroup.
    /// </summary>
    void OnEnable()
    {        
        if (weapon == null)
        {
            // The weapon is looked up only on the first enable and kept for the life of the
            // instance.
            weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;
        }

        // Re-arms detection in case the last flight ended stuck to a wall.
        isDetection = true;

        if (rig != null)
        {
            // Undoes the zero gravity set when the bullet attached to a wall.
            rig.gravityScale = defaultGravity;
        }

        base_BulletRange = SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.base_BulletRange;
        bulletRange = SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletRange;
    }
    /// <summary>
    /// Drops the strategy delegate so no reference to this bullet's methods outlives it.
    /// </summary>
    void OnDestroy()
    {
        rayModeDelegate = null;
    }
    /// <summary>
    /// Rotation, range and lifetime checks run every frame and read bulletGroup, so a launch call
    /// must have set it before the first Update.
    /// </summary>
    void Update()
    {
        VelocityRotation();
        LimitDistance();
        LimitTime();

        // Pins a stuck bullet in place every frame, cancelling the force FixedUpdate keeps adding.
        if (isAttach && !isDetection)
        {
            transform.position = attachPosition;
        }
    }
    /// <summary>
    /// The sweep runs before the force is applied, so it checks the path for the velocity the
    /// bullet already has.
    /// </summary>
    void FixedUpdate()
    {
        rayModeDelegate?.Invoke();

        if (rig != null)
        {
            // A steady push each physics step on top of the launch impulse; with a negative
            // bulletForcedSpeed it slows the bullet down.
            rig.AddForce(transform.right * bulletGroup.bulletForcedSpeed);
        }
    }

    /// <summary>
    /// Picks the effect after an enemy hit from the pierce budget left: below zero the bullet
    /// stops, shows an impact effect and ends; otherwise it spawns a pass-through effect and keeps
    /// flying.
    /// </summary>
    void SetBulletHitEffect(float _enemyCount, ObjectType _objectType, Vector3 _position)
    {
        // Example: a budget of 0 that a hit drops to -1 takes this branch, while 1 dropping to 0
        // still passes through.
        if (_enemyCount < 0)
        {
            rig.velocity = Vector2.zero;

            if (!bulletGroup.explosionActivation)
            {
                if (_objectType == ObjectType.DisasterMonster)
                {
                    if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.disasterHitPrefab != null)
                    {
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("DisasterHit", _position).transform.localEulerAngles = transform.localEulerAngles;
                    }
                }
                else
                {
                    if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletWallHitPrefab != null)
                    {
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletWallHit", _position).transform.localEulerAngles = transform.localEulerAngles;
                    }
                }
            }

            // Ends the flight at the impact point; this also spawns the explosion when the group
            // has one, which is why the impact effects above are skipped in that case.
            Destroy(_position);
        }
        else
        {
            if (!bulletGroup.explosionActivation)
            {
                if (_objectType == ObjectType.DisasterMonster)
                {
                    if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.disasterThroughHitPrefab != null)
                    {
                        // Random offset of up to ±0.1 horizontally and ±0.12 vertically, so
                        // repeated pass-through effects do not stack on the same spot.
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("DisasterThroughHit", new Vector2(_position.x + UnityEngine.Random.Range(-0.1f, 0.1f), _position.y + UnityEngine.Random.Range(-0.12f, 0.12f)));
                    }
                }
                else
                {
                    if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletThroughHitPrefab != null)
                    {
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("ThroughHit", new Vector2(_position.x + UnityEngine.Random.Range(-0.1f, 0.1f), _position.y + UnityEngine.Random.Range(-0.12f, 0.12f)));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Hit detection for Trigger-mode bullets, plus the exit for stuck bullets of any mode that use
    /// a trigger collider.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        // A bullet stuck to a wall ends as soon as any HitSensor touches it, without dealing
        // damage.
        if (isAttach && !isDetection)
        {
            if (other.gameObject.TryGetComponent<HitSensor>(out HitSensor p))
            {
                Destroy(transform.position);
                return;
            }
        }

        // Other modes return here so the line sweeps are not doubled by contact events.
        if (isDetection && rayMode == Raymode.Trigger)
        {
            // Walls are recognised by layer name, so a wall must be on one of these three layers
            // to stop the bullet.
            if (other.gameObject.layer == LayerMask.NameToLayer("Ground") || other.gameObject.layer == LayerMask.NameToLayer("NonSlideWall") || other.gameObject.layer == LayerMask.NameToLayer("BulletOnly"))
            {
                // A bullet that can pass through walls ignores them and goes on to the enemy
                // check.
                if (!bulletGroup.ThroughWallAble)
                {
                    rig.velocity = Vector2.zero;

                    // Attach path: the bullet stops, loses gravity, grows to bulletSize and stops
                    // detecting; Update then holds it at attachPosition.
                    if (isAttach)
                    {
                        rig.gravityScale = 0f;
                        SetBulletScale(bulletSize);
                        attachPosition = transform.position;
                        isDetection = false;
                    }
                    else
                    {
                        if (!bulletGroup.explosionActivation)
                        {
                            if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletWallHitPrefab != null)
                            {
                                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletWallHit", transform.position).transform.localEulerAngles = transform.localEulerAngles;
                            }
                        }

                        Destroy(transform.position);
                    }
                    return;
                }
            }


            // Bit test against the mask; an object on layer 8 matches only when bit 256 is set in
            // layerMask.
            if (((layerMask & (1 << other.gameObject.layer)) != 0) && (other.gameObject.TryGetComponent<HitSensor>(out HitSensor hit)))
            {
                // A spent budget ignores further enemies, because the bullet has already been sent
                // back to the pool in this physics step.
                if (bulletGroup.ThroughEnemyCount < 0)
                    return;

                // A second contact with an enemy already hit this flight is ignored.
                if (targets.Contains(hit.gameObject)) return;
                else targets.Add(hit.gameObject);

                // Falloff has to come before GetBulletDamage, which reads the bulletDamage this
                // call has just lowered.
                ReducedDamagePerRange(other.transform.position);
                // Hit returns the damage actually dealt, and that value decides below whether the
                // damaged and killed events fire.
                float damage = hit.Hit(GetBulletDamage(hit.isWeakPoint), bulletGroup.PenetratingPower);
                hit.KnockBack(transform.right, bulletGroup.bulletKnockBack);

              

                // Monsters can cost more than one pierce; any other HitSensor costs exactly one.
                if(hit.hitObject.TryGetComponent<MonsterController>(out MonsterController M))
                {
                     if (!bulletGroup.disableThroughEnemy)
                    {
                        // Example: a budget of 2 against a monster whose size stat is 3 leaves -1,
                        // so this hit ends the bullet.
                        bulletGroup.ThroughEnemyCount -= M.refCollector.getMobStat.curMultiPiecingSize;
                    }
                    else
                    {
                        bulletGroup.ThroughEnemyCount--;

                    }
                }
                else
                {
                    bulletGroup.ThroughEnemyCount--;
                }
              


                // The hit events fire even when Hit dealt no damage; the weapon's own listeners
                // run before the ability's.
                weapon.enemyHit?.Invoke(hit);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hit);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyHit?.Invoke(hit);

                // Damaged and killed events need damage above zero, so a fully blocked hit counts
                // only as a hit.
                if (damage > 0)
                {
                    damagedCount++;

                    weapon.enemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletHit?.Invoke(hit, this);

                    // Kill events are limited to these two object types and depend on the monster
                    // reporting zero HP after this hit.
                    if (hit.objectType == ObjectType.RobotMonster || hit.objectType == ObjectType.DisasterMonster)
                    {
                        if (M.refCollector.isMobHpZero)
                        {
                            weapon.enemyKilled?.Invoke(hit, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hit, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyKilled?.Invoke(hit, damage);
                        }
                    }
                }

                // Must run after the budget update, because the sign of the new budget decides
                // whether the bullet ends here.
                SetBulletHitEffect(bulletGroup.ThroughEnemyCount, hit.objectType, transform.position);
            }

        }

    }
    
    /// <summary>
    /// Collision-mode twin of OnTriggerEnter2D, with the same attach exit, wall handling, pierce
    /// cost and events, driven by solid contacts.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (isAttach && !isDetection)
        {
            if (other.gameObject.TryGetComponent<HitSensor>(out HitSensor p))
            {
                Destroy(transform.position);
                return;
            }
        }

        // Only Collision-mode bullets react; the attach exit above applies to every mode.
        if (isDetection && rayMode == Raymode.Collision)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Ground") || other.gameObject.layer == LayerMask.NameToLayer("NonSlideWall") || other.gameObject.layer == LayerMask.NameToLayer("BulletOnly"))
            {
                if (!bulletGroup.ThroughWallAble)
                {
                    rig.velocity = Vector2.zero;

                    if (isAttach)
                    {
                        rig.gravityScale = 0f;
                        SetBulletScale(bulletSize);
                        attachPosition = transform.position;
                        isDetection = false;
                    }
                    else
                    {
                        if (!bulletGroup.explosionActivation)
                        {
                            if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletWallHitPrefab != null)
                            {
                                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletWallHit", transform.position).transform.localEulerAngles = transform.localEulerAngles;
                            }
                        }

                        Destroy(transform.position);
                    }
                    return;
                }
            }

            // Same mask bit test as the trigger path, using the contact's game object layer.
            if (((layerMask & (1 << other.gameObject.layer)) != 0) && (other.gameObject.TryGetComponent<HitSensor>(out HitSensor hit)))
            {
                if (bulletGroup.ThroughEnemyCount < 0)
                    return;

                if (targets.Contains(hit.gameObject)) return;
                else targets.Add(hit.gameObject);

                ReducedDamagePerRange(other.transform.position);
                float damage = hit.Hit(GetBulletDamage(hit.isWeakPoint), bulletGroup.PenetratingPower);
                hit.KnockBack(transform.right, bulletGroup.bulletKnockBack);

              

                if(hit.hitObject.TryGetComponent<MonsterController>(out MonsterController M))
                {
                    if (!bulletGroup.disableThroughEnemy)
                     {
                        bulletGroup.ThroughEnemyCount -= M.refCollector.getMobStat.curMultiPiecingSize;
                    }
                    else
                    {
                        bulletGroup.ThroughEnemyCount--;

                    }
                }
                else
                {
                    bulletGroup.ThroughEnemyCount--;
                }
                weapon.enemyHit?.Invoke(hit);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hit);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyHit?.Invoke(hit);

                if (damage > 0)
                {
                    damagedCount++;

                    weapon.enemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletHit?.Invoke(hit, this);

                    if (hit.objectType == ObjectType.RobotMonster || hit.objectType == ObjectType.DisasterMonster)
                    {
                        if (M.refCollector.isMobHpZero)
                        {
                            weapon.enemyKilled?.Invoke(hit, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hit, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyKilled?.Invoke(hit, damage);
                        }
                    }
                }

                SetBulletHitEffect(bulletGroup.ThroughEnemyCount, hit.objectType, transform.position);
            }
        }
    }

    /// <summary>
    /// Moves the measuring origin to pos and shortens the group's base range by the share of the
    /// scaled range already covered, so the remaining distance shrinks in proportion.
    /// </summary>
    public void ChangeStartPoint(Vector3 pos)
    {
        float range = Vector2.Distance(startPosition, pos);

        // Example: start moved 3 units with a scaled range of 12 gives 0.25, so a bulletRange of
        // 10 becomes 7.5.
        float amount = (range / GetBulletRange(bulletGroup.bulletRange));
        bulletGroup.bulletRange *= (1f - amount);
        startPosition = pos;
    }

    /// <summary>
    /// Sweeps from the collider centre to where the bullet will be after one physics step, catching
    /// walls and enemies a fast bullet would otherwise pass between frames.
    /// </summary>
    void SingleDetection()
    {
        if (!isDetection)
            return;

        Vector3 velocity = rig.velocity;
        // The predicted point is the centre plus one fixed step of motion; a bullet at 20 units
        // per second with a 0.02 s step looks 0.4 units ahead.
        Vector3 predictedPos = col2D.bounds.center + velocity * Time.fixedDeltaTime;

        // Stored before the cast, so LimitDistance can fall back to the position from the most
        // recent sweep.
        finalPos = col2D.bounds.center;
        int count = Physics2D.LinecastNonAlloc(col2D.bounds.center, predictedPos, rayHit2DCenter, layerMask);
        if (count <= 0)
            return;

        // Hits are handled in the order the cast returns them; the first wall that stops the
        // bullet ends the loop.
        for (int i = 0; i < count; i++)
        {
            // Always true for a count taken from the 30-slot buffer; kept as an extra guard on the
            // index.
            if (i < rayHit2DCenter.Length)
            {
                if (rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") || rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("NonSlideWall") || rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("BulletOnly"))
                {
                    if (!bulletGroup.ThroughWallAble)
                    {
                        rig.velocity = Vector2.zero;
                        // Snaps the bullet onto the wall surface so effects and the attach point
                        // line up with the impact.
                        transform.position = rayHit2DCenter[i].point;

                        if (isAttach)
                        {
                            rig.gravityScale = 0f;
                            SetBulletScale(bulletSize);
                            attachPosition = transform.position;
                            isDetection = false;
                        }
                        else
                        {
                            if (!bulletGroup.explosionActivation)
                            {
                                if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletWallHitPrefab != null)
                                {
                                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletWallHit", rayHit2DCenter[i].point).transform.localEulerAngles = transform.localEulerAngles;
                                }
                            }

                            // Ends at the contact point, where the explosion (if any) also spawns.
                            Destroy(rayHit2DCenter[i].point);
                        }
                         return;
                    }
                }
            }

            // Enemies are checked after the wall test for the same hit, so something on both a
            // wall layer and carrying a HitSensor stops the bullet first.
            if ((i < count) && rayHit2DCenter[i].collider.gameObject.TryGetComponent<HitSensor>(out HitSensor hit))
            {
                // A hit that spends the last pierce returns below, so the bullet is not returned
                // to the pool a second time by a wall later in the same sweep.
                if (bulletGroup.ThroughEnemyCount < 0)
                    continue;

                // continue, not return: hits already done keep the rest of the sweep going in case
                // later hits are new targets.
                if (targets.Contains(hit.gameObject)) continue;

                targets.Add(hit.gameObject);

                // Falloff uses the exact contact point, not the bullet's position, so the damage
                // matches where the line touched the enemy.
                ReducedDamagePerRange(rayHit2DCenter[i].point);
                float damage = hit.Hit(GetBulletDamage(hit.isWeakPoint), bulletGroup.PenetratingPower);
                hit.KnockBack(transform.right, bulletGroup.bulletKnockBack);

                    

                if(hit.hitObject.TryGetComponent<MonsterController>(out MonsterController M))
                {
                    if (!bulletGroup.disableThroughEnemy)
                    {
                        bulletGroup.ThroughEnemyCount -= M.refCollector.getMobStat.curMultiPiecingSize;
                    }
                    else
                    {
                        bulletGroup.ThroughEnemyCount--;

                    }
                }
                else
                {
                    bulletGroup.ThroughEnemyCount--;
                }

                weapon.enemyHit?.Invoke(hit);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hit);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyHit?.Invoke(hit);

                if (damage > 0)
                {
                    damagedCount++;
                    weapon.enemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletHit?.Invoke(hit, this);

                    if (hit.objectType == ObjectType.RobotMonster || hit.objectType == ObjectType.DisasterMonster)
                    {
                        if (M.refCollector.isMobHpZero)
                        {
                            weapon.enemyKilled?.Invoke(hit, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hit, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyKilled?.Invoke(hit, damage);
                        }

                    }
                }

                // The effect spawns at the ray contact point, not at the bullet's current position
                // as in the contact callbacks.
                SetBulletHitEffect(bulletGroup.ThroughEnemyCount, hit.objectType, rayHit2DCenter[i].point);

                if (bulletGroup.ThroughEnemyCount < 0)
                    return;
            }

        }

    }

    /// <summary>
    /// Sweeps three parallel lines, through the centre and the top and bottom edges of the
    /// collider, so wide bullets also hit enemies their centre line would miss.
    /// </summary>
    void MultipleDetection()
    {
        if (!isDetection)
            return;

        Vector3 velocity = rig.velocity;
        // Inside FixedUpdate Time.deltaTime returns the fixed step, so this looks as far ahead as
        // SingleDetection.
        Vector3 predictedPos = col2D.bounds.center + velocity * Time.deltaTime;

        finalPos = col2D.bounds.center;
        int countCenter = Physics2D.LinecastNonAlloc(col2D.bounds.center, predictedPos, rayHit2DCenter, layerMask);
        // The side rays are offset along the bullet's local up axis by half the collider bounds
        // height, keeping them parallel to the centre ray.
        int countLeft = Physics2D.LinecastNonAlloc(col2D.bounds.center + transform.up * col2D.bounds.extents.y, predictedPos + transform.up * col2D.bounds.extents.y, rayHit2DLeft, layerMask);
        int countRight = Physics2D.LinecastNonAlloc(col2D.bounds.center - transform.up * col2D.bounds.extents.y, predictedPos - transform.up * col2D.bounds.extents.y, rayHit2DRight, layerMask);

        if (countCenter <= 0 && countLeft <= 0 && countRight <= 0)
            return;

        // The loop runs to the longest hit list, and each ray's block checks its own count, so
        // shorter lists are simply skipped at higher indices.
        int max = (countCenter > countLeft) ? countCenter : countLeft;
        max = (max > countRight) ? max : countRight;

        // At each index the centre, top and bottom hits are handled in turn, so the three lists
        // interleave rather than being handled one list at a time.
        for (int i = 0; i < max; i++)
        {
            // Only the centre ray can stop the bullet on a wall; the side rays react to enemies
            // only.
            if (i < countCenter)
            {
                if (rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") || rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("NonSlideWall") || rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("BulletOnly"))
                {
                    if (!bulletGroup.ThroughWallAble)
                    {
                        // Direction is captured before velocity is cleared, because afterwards it
                        // would normalise to zero.
                        Vector2 dir = rig.velocity.normalized;
                        rig.velocity = Vector2.zero;
                        transform.position = rayHit2DCenter[i].point;

                        if (isAttach)
                        {
                            rig.gravityScale = 0f;
                            SetBulletScale(bulletSize);
                            attachPosition = transform.position;
                            isDetection = false;
                        }
                        else
                        {
                            if (!bulletGroup.explosionActivation)
                            {
                                if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletWallHitPrefab != null)
                                {
                                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletWallHit", rayHit2DCenter[i].point).transform.localEulerAngles = transform.localEulerAngles;
                                }
                            }
                            // Ends half the collider width back along the path, so an explosion
                            // starts in front of the wall rather than inside it.
                            Destroy(rayHit2DCenter[i].point - dir * (col2D.bounds.extents.x));
                        }
                        return;
                    }
                }
            }

            if ((i < countCenter) && rayHit2DCenter[i].collider.gameObject.TryGetComponent<HitSensor>(out HitSensor hit))
            {
                if (bulletGroup.ThroughEnemyCount < 0) continue;

                if (targets.Contains(hit.gameObject)) continue;
                else targets.Add(hit.gameObject);

                ReducedDamagePerRange(rayHit2DCenter[i].point);
                float damage = hit.Hit(GetBulletDamage(hit.isWeakPoint), bulletGroup.PenetratingPower);
                hit.KnockBack(transform.right, bulletGroup.bulletKnockBack);

              

              if(hit.hitObject.TryGetComponent<MonsterController>(out MonsterController M))
              {
                    if (!bulletGroup.disableThroughEnemy)
                    {
                        bulletGroup.ThroughEnemyCount -= M.refCollector.getMobStat.curMultiPiecingSize;
                    }
                    else
                    {
                        bulletGroup.ThroughEnemyCount--;

                    }
                }
                else
                {
                    bulletGroup.ThroughEnemyCount--;
                }

                weapon.enemyHit?.Invoke(hit);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hit);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyHit?.Invoke(hit);

                if (damage > 0)
                {
                    damagedCount++;
                    weapon.enemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyDamaged?.Invoke(hit, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletHit?.Invoke(hit, this);

                    if (hit.objectType == ObjectType.RobotMonster || hit.objectType == ObjectType.DisasterMonster)
                    {
                        if (M.refCollector.isMobHpZero)
                        {
                            weapon.enemyKilled?.Invoke(hit, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hit, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyKilled?.Invoke(hit, damage);
                        }
                    }
                }

                SetBulletHitEffect(bulletGroup.ThroughEnemyCount, hit.objectType, rayHit2DCenter[i].point);

                if (bulletGroup.ThroughEnemyCount < 0)
                    return;
            }

            // The top-edge ray uses the same pierce and target rules as the centre, sharing the
            // one targets list so an enemy crossed by two rays is hit once.
            if ((i < countLeft) && rayHit2DLeft[i].collider.gameObject.TryGetComponent<HitSensor>(out HitSensor hitL))
            {
                if (bulletGroup.ThroughEnemyCount < 0)
                    continue;

                if (targets.Contains(hitL.gameObject)) continue;
                else targets.Add(hitL.gameObject);

                ReducedDamagePerRange(rayHit2DLeft[i].point);
                float damage = hitL.Hit(GetBulletDamage(hitL.isWeakPoint), bulletGroup.PenetratingPower);
                hitL.KnockBack(transform.right, bulletGroup.bulletKnockBack);


                if(hitL.hitObject.TryGetComponent<MonsterController>(out MonsterController M))
                {

                    if (!bulletGroup.disableThroughEnemy)
                    {
                        bulletGroup.ThroughEnemyCount -= M.refCollector.getMobStat.curMultiPiecingSize;
                    }
                    else
                    {
                        bulletGroup.ThroughEnemyCount--;

                    }
                }
                else
                {
                    bulletGroup.ThroughEnemyCount--;
                }
                weapon.enemyHit?.Invoke(hitL);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hitL);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyHit?.Invoke(hitL);

                if (damage > 0)
                {
                    damagedCount++;
                    weapon.enemyDamaged?.Invoke(hitL, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hitL, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyDamaged?.Invoke(hitL, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletHit?.Invoke(hitL, this);

                    if (hitL.objectType == ObjectType.RobotMonster || hitL.objectType == ObjectType.DisasterMonster)
                    {
                        if (M.refCollector.isMobHpZero)
                        {
                            weapon.enemyKilled?.Invoke(hitL, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hitL, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyKilled?.Invoke(hitL, damage);
                        }

                    }
                }

                SetBulletHitEffect(bulletGroup.ThroughEnemyCount, hitL.objectType, rayHit2DLeft[i].point);

                if (bulletGroup.ThroughEnemyCount < 0)
                    return;
            }

            // The bottom-edge ray repeats the same steps; a budget spent by a ray above it at this
            // index is handled by the continue below.
            if ((i < countRight) && rayHit2DRight[i].collider.gameObject.TryGetComponent<HitSensor>(out HitSensor hitR))
            {
                if (bulletGroup.ThroughEnemyCount < 0)
                    continue;

                if (targets.Contains(hitR.gameObject))
                    continue;

                targets.Add(hitR.gameObject);

                ReducedDamagePerRange(rayHit2DRight[i].point);
                float damage = hitR.Hit(GetBulletDamage(hitR.isWeakPoint), bulletGroup.PenetratingPower);
                hitR.KnockBack(transform.right, bulletGroup.bulletKnockBack);
              

                 if(hitR.hitObject.TryGetComponent<MonsterController>(out MonsterController M))
                 {

                    if (!bulletGroup.disableThroughEnemy)
                    {
                        bulletGroup.ThroughEnemyCount -= M.refCollector.getMobStat.curMultiPiecingSize;
                    }
                    else
                    {
                        bulletGroup.ThroughEnemyCount--;

                    }
                }
                else
                {
                    bulletGroup.ThroughEnemyCount--;
                }

                weapon.enemyHit?.Invoke(hitR);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hitR);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyHit?.Invoke(hitR);

                if (damage > 0)
                {
                    damagedCount++;
                    weapon.enemyDamaged?.Invoke(hitR, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hitR, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyDamaged?.Invoke(hitR, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletHit?.Invoke(hitR, this);

                    if (hitR.objectType == ObjectType.RobotMonster || hitR.objectType == ObjectType.DisasterMonster)
                    {
                        if (M.refCollector.isMobHpZero)
                        {
                            weapon.enemyKilled?.Invoke(hitR, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hitR, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyKilled?.Invoke(hitR, damage);
                        }
                    }
                }

                SetBulletHitEffect(bulletGroup.ThroughEnemyCount, hitR.objectType, rayHit2DRight[i].point);

                if (bulletGroup.ThroughEnemyCount < 0)
                    return;
            }
        }
    }

    /// <summary>
    /// Instant hitscan run once from SetLaunchBullet: casts the whole range at once, applies hits
    /// along it and draws the beam to where it stopped.
    /// </summary>
    void HeatScanDetection()
    {
        // LinecastAll allocates a fresh array each call, with no 30-hit cap, unlike the sweeping
        // modes.
        var hits = Physics2D.LinecastAll(startPosition, startPosition + transform.right * bulletGroup.BulletRange, layerMask);
        // Nothing in range: the beam is drawn at full length and the end-point effect is spawned
        // only when no explosion is set up.
        if (hits.Length == 0)
        {
            if (!isInvisible)
            {
                HeatScanAnim(startPosition, startPosition + transform.right * bulletGroup.BulletRange);
                
                if(!bulletGroup.explosionActivation)
                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletHit", startPosition + transform.right * bulletGroup.BulletRange);
            }
            else
            {
                // Invisible shots go through Destroy at the far end, which spawns the explosion
                // there if one is set up.
                Destroy(startPosition + transform.right * bulletGroup.BulletRange);
            }

            return;
        }


        // The i < hits.Length checks inside the loop are always true here.
        for (int i = 0; i < hits.Length; i++)
        {
            if (i < hits.Length)
            {
                if (hits[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") || hits[i].collider.gameObject.layer == LayerMask.NameToLayer("NonSlideWall") || hits[i].collider.gameObject.layer == LayerMask.NameToLayer("BulletOnly"))
                {
                    if (!bulletGroup.ThroughWallAble)
                    {
                        if (!isInvisible)
                        {
                            HeatScanAnim(startPosition, hits[i].point);

                            if (!bulletGroup.explosionActivation)
                            {
                                if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletWallHitPrefab != null)
                                {
                                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletWallHit", hits[i].point).transform.localEulerAngles = transform.localEulerAngles;
                                }
                            }
                                
                        }
                        else
                        {
                            Destroy(hits[i].point);
                        }
                        // A blocking wall ends the scan at once, so enemies behind it are never
                        // damaged.
                        return;
                    }
                }
            }

            if ((i < hits.Length) && hits[i].collider.gameObject.TryGetComponent<HitSensor>(out HitSensor hitSensor))
            {
                if (bulletGroup.ThroughEnemyCount < 0)
                    continue;

                if (targets.Contains(hitSensor.gameObject))
                    continue;

                targets.Add(hitSensor.gameObject);

                ReducedDamagePerRange(hits[i].point);
                float damage = hitSensor.Hit(GetBulletDamage(hitSensor.isWeakPoint), bulletGroup.PenetratingPower);
                hitSensor.KnockBack(transform.right, bulletGroup.bulletKnockBack);


                if(hitSensor.hitObject.TryGetComponent<MonsterController>(out MonsterController M))
                {
                    if (!bulletGroup.disableThroughEnemy)
                    {
                        bulletGroup.ThroughEnemyCount -= M.refCollector.getMobStat.curMultiPiecingSize;
                    }
                    else
                    {
                        bulletGroup.ThroughEnemyCount--;

                    }
                }
                else
                {
                    bulletGroup.ThroughEnemyCount--;
                }

                weapon.enemyHit?.Invoke(hitSensor);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hitSensor);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyHit?.Invoke(hitSensor);

                if (damage > 0)
                {
                    damagedCount++;
                    weapon.enemyDamaged?.Invoke(hitSensor, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hitSensor, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyDamaged?.Invoke(hitSensor, damage);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletHit?.Invoke(hitSensor, this);

                    if (hitSensor.objectType == ObjectType.RobotMonster || hitSensor.objectType == ObjectType.DisasterMonster)
                    {
                        if (M.refCollector.isMobHpZero)
                        {
                            weapon.enemyKilled?.Invoke(hitSensor, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hitSensor, damage);
                            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyKilled?.Invoke(hitSensor, damage);
                        }
                    }
                }

                // The enemy that spends the budget ends the beam at its contact point, with a
                // disaster or wall impact effect.
                if (bulletGroup.ThroughEnemyCount < 0)
                {
                    if (!isInvisible)
                    {
                        HeatScanAnim(startPosition, hits[i].point);
                        if (!bulletGroup.explosionActivation)
                        {
                            if (hitSensor.objectType == ObjectType.DisasterMonster)
                            {
                                if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.disasterHitPrefab != null)
                                {
                                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("DisasterHit", hits[i].point).transform.localEulerAngles = transform.localEulerAngles;
                                }
                            }
                            else
                            {
                                if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletWallHitPrefab != null)
                                {
                                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletWallHit", hits[i].point).transform.localEulerAngles = transform.localEulerAngles;
                                }
                            }
                        }
                    }
                    else
                    {
                        Destroy(hits[i].point);
                    }
                    return;
                }

                // A target the beam passes through gets a through-hit effect at the exact contact
                // point, without the random offset used by moving bullets.
                if (!bulletGroup.explosionActivation)
                {
                    if (hitSensor.objectType == ObjectType.DisasterMonster)
                    {
                        if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.disasterThroughHitPrefab != null)
                        {
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("DisasterThroughHit", hits[i].point);
                        }
                    }
                    else
                    {
                        if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletThroughHitPrefab != null)
                        {
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("ThroughHit", hits[i].point);
                        }
                    }
                }
            }
        }

        // Runs only when the loop finished without a wall or a spent budget, so the beam is drawn
        // to full range.
        if (bulletGroup.ThroughEnemyCount >= 0)
        {
            if (!isInvisible)
            {
                HeatScanAnim(startPosition, startPosition + transform.right * bulletGroup.BulletRange);
                if (!bulletGroup.explosionActivation)
                {
                    if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletHitPrefab != null)
                    {
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletHit", startPosition + transform.right * bulletGroup.BulletRange);
                    }
                }
            }
            else
            {
                Destroy(startPosition + transform.right * bulletGroup.BulletRange);
            }
        }
    }

    /// <summary>
    /// Both renderers get the same endpoints.
    /// </summary>
    void HeatScanAnim(Vector3 startPos, Vector3 endPos)
    {
        if (line.Length >= 2)
        {
            line[0].SetPosition(0, startPos);
            line[0].SetPosition(1, endPos);

            line[1].SetPosition(0, startPos);
            line[1].SetPosition(1, endPos);
        }
        else
        {
            Debug.Log("LineRenderer Missing");
        }
    }

    /// <summary>
    /// Points the bullet's right axis along its velocity, so wrecks, effects and knock-back follow
    /// arcs from gravity or pushes.
    /// </summary>
    void VelocityRotation()
    {
        if (rig != null)
        {
            // Below a squared speed of 0.1 (about 0.32 units per second) the rotation is kept as
            // it is, so a stopped bullet does not snap to an arbitrary angle.
            if (rig.velocity.sqrMagnitude >= 0.1f)
            {
                var velocity = rig.velocity.normalized;

                // Example: velocity (0, 1) gives Atan2 of 90 degrees, turning the bullet to face
                // straight up.
                float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;

                transform.rotation = Quaternion.Euler(0, 0, angle);
            }
        }
    }

    /// <summary>
    /// Ends a moving bullet once it is a full scaled range from startPosition; HeatScan is excluded
    /// because its range is applied in the cast itself.
    /// </summary>
    void LimitDistance()
    {
        if (rig != null && bulletGroup.isBulletRange)
        {
            if (rayMode != Raymode.HeatScan)
            {
                // Straight-line distance, so a bullet on a curved path has travelled further along
                // its path than this measure shows.
                if (Vector3.Distance(transform.position, startPosition) >= GetBulletRange(bulletGroup.bulletRange))
                {
                    ReducedDamagePerRange(transform.position);
                    rig.velocity = Vector2.zero;

                    // Gravity scales that truncate to 0 place the end point exactly on the launch
                    // line at full range. Bullets with gravity fall back to the last sweep origin.
                    // Trigger and Collision bullets never set finalPos, so they end at their
                    // current position.
                    Vector3 pos = 0 == (int)rig.gravityScale ? startPosition + transform.right * GetBulletRange(bulletGroup.bulletRange) : (rayModeDelegate != null ? finalPos : transform.position);

                    transform.position = pos;
                                     // The end effect ignores explosionActivation here, so it can
                                     // spawn alongside the explosion that Destroy creates.
                                     if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletHitPrefab != null)
                        {
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletHit", pos);
                        }

                        Destroy(transform.position);

                }
            }
        }
    }
    /// <summary>
    /// Lifetime limit: a bulletTime below 0.01 turns it off, otherwise the bullet ends when
    /// limitTimer reaches the limit.
    /// </summary>
    void LimitTime()
    {
        if (bulletGroup.bulletTime < 0.01f)
            return;

        var pos = transform.position;
        var range = bulletGroup.bulletTime;
        // Without a range limit the lifetime is scaled by the range modifiers instead; with base
        // 0.2 and bonus 0.5, a 2 s lifetime becomes 3.6 s.
        if (!bulletGroup.isBulletRange)
            range = GetBulletRange(bulletGroup.bulletTime);

        limitTimer += Time.deltaTime;
        // Time is added before the check, so the frame that crosses the limit is the one that ends
        // the bullet.
        if (limitTimer >= range)
        {
            rig.velocity = Vector2.zero;
                if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletHitPrefab != null)
                {
                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletHit", pos);
                }
            Destroy(pos);
        }
    }

    /// <summary>
    /// Lowers bulletGroup.bulletDamage according to how far the hit point is from startPosition.
    /// Each call starts from the damage the group came with, so falloff does not compound.
    /// </summary>
    public void ReducedDamagePerRange(Vector3 position)
    {
        // Damage stays at its current value up to start_Range, drops linearly to end_Range, then
        // stays at the floor. Example: scaled range 10, reductions 0.2 and 0.8, base 100, rate 0.5
        // give start 2, end 8, slope 8.33; at distance 5 damage is 75, from 8 onward it is 50.
        float distance = Vector3.Distance(position, startPosition);
        float start_Range = GetBulletRange(bulletGroup.bulletRange) * bulletGroup.startPointReduction;
        float end_Range = GetBulletRange(bulletGroup.bulletRange) * bulletGroup.endPointReduction;
        // reductionRate is the fraction of base damage lost across the falloff band; equal start
        // and end reductions make the divisor zero.
        float reductionHp = (baseBulletDamage * bulletGroup.reductionRate) / (GetBulletRange(bulletGroup.bulletRange) * (bulletGroup.endPointReduction - bulletGroup.startPointReduction));


        // Below start_Range bulletDamage is left unchanged.
        if (distance >= start_Range && distance < end_Range)
        {
            bulletGroup.bulletDamage = baseBulletDamage - (reductionHp * (distance - start_Range));
        }
        else if (distance >= end_Range)
        {
            bulletGroup.bulletDamage = baseBulletDamage - (reductionHp * (end_Range - start_Range));
        }
    }
    
    /// <summary>
    /// Attaches a group without launching, for bullets positioned by other code; it records the
    /// undamped damage that falloff starts from.
    /// </summary>
    public void SetBulletGroup(BulletGroup _bulletGroup)
    {
        bulletGroup = _bulletGroup;
        baseBulletDamage = _bulletGroup.bulletDamage;
    }

    /// <summary>
    /// Arms and fires a pooled bullet. It scales and places the bullet, fixes startPosition, clears
    /// old targets and then starts it according to rayMode, so everything HeatScan needs has to be
    /// set before that call.
    /// </summary>
    public void SetLaunchBullet(BulletGroup _bulletGroup, Vector3 _rotation, int _bulletCode, bool isPos = true)
    {
        bulletGroup = _bulletGroup;
        baseBulletDamage = _bulletGroup.bulletDamage;

        bulletCode = _bulletCode;

        // Scale is reset here on every launch, which also undoes the enlarged size of a bullet
        // that was last stuck to a wall.
        SetBulletScale(SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.bulletSize);

        // Passing false keeps the position the caller has already set, instead of the group's
        // muzzle transform.
        if (isPos)
        {
            transform.position = bulletGroup.bulletPosition.position;
        }
        transform.eulerAngles = _rotation;
        // Taken after positioning, so range and falloff are measured from the real spawn point.
        this.startPosition = this.transform.position;

        targets.Clear();

        // HeatScan resolves every hit within this call; Explosion ends at once at the spawn point,
        // which triggers the group's explosion if it has one.
        if (rayMode == Raymode.HeatScan)
        {
            HeatScanDetection();
        }
        else if (rayMode == Raymode.Explosion)
        {
            Destroy(transform.position);
        }

        else
        {
            if (rig != null)
            {
                // One impulse sets the starting speed; FixedUpdate's continuous force then acts on
                // top of it.
                rig.AddForce(transform.right * bulletGroup.BulletSpeed, ForceMode2D.Impulse);
            }
        }
    }
    /// <summary>
    /// value is a fraction added to the prefab scale on all three axes: 0 keeps the default, 0.5
    /// makes it 1.5 times larger.
    /// </summary>
    public void SetBulletScale(float value)
    {
        transform.localScale = new Vector3(defaulthSize.x * (1f + value), defaulthSize.y * (1f + value), defaulthSize.z * (1f + value));
    }
    /// <summary>
    /// Applies both range bonuses one after the other, so they compound: 10 with base 0.2 and bonus
    /// 0.5 becomes 12, then 18.
    /// </summary>
    float GetBulletRange(float value)
    {
        var result = value;
        result = result + result * (base_BulletRange);
        result = result + result * (bulletRange);
        return result;
    }
    /// <summary>
    /// Builds the final damage in order: base damage times the player multiplier, reduced by
    /// damageReduction, then the ability's base amplify, then the summed amplifiers, then the
    /// weak-point multiplier.
    /// </summary>
    float GetBulletDamage(bool isWeakPoint)
    {
        float result = bulletGroup.bulletDamage * bulletGroup.playerDamage * (1f - (float)bulletGroup.damageReduction);
        result += result * SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.base_AmplifyDamage;
        result += result * (bulletGroup.amplifyDamage + SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.amplifyDamage);
        // Example: 50 × 2 × 0.9 = 90, plus 10% = 99, plus 20% = 118.8, and on a weak point at 1.5
        // the result is 178.2. Both the sensor and the group must allow weak points.
        result = isWeakPoint && bulletGroup.isWeakPoint ? result * (bulletGroup.weakPoint + SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weakPoint) : result;

        // Negative results, for example from damageReduction above 1, are clamped to zero.
        result = result >= 0f ? result : 0f;
        return result;
    }


    /// <summary>
    /// The bullet's single exit, used by every path that ends a flight; it takes the position where
    /// any explosion should appear.
    /// </summary>
    void Destroy(Vector3 _destroyPos)
    {
        // Clears the lifetime so the next launch from the pool starts counting from zero.
        limitTimer = 0;
        if (bulletGroup.explosionActivation)
        {
            // The explosion gets the group and the position, so its damage and settings come from
            // this shot.
            BulletExplosion explosion = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletExplosion", _destroyPos).GetComponent<BulletExplosion>();
            explosion.SetBulletGroup(bulletGroup, _destroyPos);
        }
        // Returned last, after the explosion has read what it needs from this bullet.
        returnObject.Return();
    }
}
