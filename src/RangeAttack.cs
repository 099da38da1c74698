/*
 * Deals area damage along the path an object travels each frame, hitting each enemy at most once
 * per activation. Update calls Attack, which casts a circle of the given radius from the previous
 * frame's position to the current one, so colliders between two frames are still swept. Each newly
 * hit HitSensor takes the player's damage scaled by damage. The weapon device and weapon ability
 * hit, damage and kill callbacks then fire, and dash-cooldown items push the dash cooldown timer
 * forward.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class RangeAttack : MonoBehaviour
{
    [Header("Layer Setting")]
    public LayerMask layerMask;

    [Header("Damage")]
    [SerializeField]
    private float damage;
    [SerializeField]
    private float radius;

    [Header("CoolDown")]
    [SerializeField]
    private bool isDashCoolDown; // 대시 아이템

    /// <summary>
    /// Fixed buffer: at most 30 colliders are processed per cast, and further hits in the same
    /// frame are dropped.
    /// </summary>
    private RaycastHit2D[] hit2Ds = new RaycastHit2D[30];
    private Vector3 lastPos = Vector3.zero;
    /// <summary>
    /// Objects already hit since OnEnable; cleared in OnDisable so a reused object can hit the same
    /// enemies again.
    /// </summary>
    private List<GameObject> enemyList = new(32);

    private Player player;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void OnEnable()
    {
        // Starts the sweep at the current position so the first cast has zero length instead of
        // stretching from an old position.
        lastPos = transform.position;
    }

    private void OnDisable()
    {
        enemyList.Clear();
    }

    private void Update()
    {
        Attack();
    }

    public void Attack()
    {
        int count = Physics2D.CircleCastNonAlloc(lastPos, radius, GetDirection(lastPos), hit2Ds, GetDistance(lastPos), layerMask);
        // Updated before the early return so the next cast always starts from this frame's
        // position.
        lastPos = transform.position;

        if (count == 0) return;

        for (int i = 0; i < count; i++)
        {
            if (hit2Ds[i].collider.TryGetComponent(out HitSensor hitSensor))
            {
                // Several colliders can share one hitObject, so this check also stops one enemy
                // being hit twice within a single cast.
                if (enemyList.Contains(hitSensor.hitObject))
                {
                    continue;
                }
                else
                {
                    enemyList.Add(hitSensor.hitObject);
                }

                // damage acts as a multiplier on player.Damage, for example 20 × 1.5 = 30.
                float result = hitSensor.Hit(player.Damage * damage, 0, true);

                SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.enemyHit?.Invoke(hitSensor);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hitSensor);

                if (result > 0)
                {
                    SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.enemyDamaged?.Invoke(hitSensor, result);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hitSensor, result);

                    // Kill callbacks fire only for the two monster types, and only when the hit
                    // object has a MonsterController whose hp-zero flag is set.
                    if (hitSensor.objectType == ObjectType.RobotMonster || hitSensor.objectType == ObjectType.DisasterMonster)
                    {
                        if (hitSensor.hitObject.TryGetComponent(out MonsterController monsterController))
                        {
                            if (monsterController.refCollector.isMobHpZero)
                            {
                                SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.enemyKilled?.Invoke(hitSensor, result);
                                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hitSensor, result);
                            }
                        }
                    }
                }

                if (isDashCoolDown)
                {
                    // Each new hit adds 1 second to the dash cooldown timer while more than 0.2 s
                    // remain, then clamps so that 0.2 s still remain. For example, with
                    // CooldownTime 5 and timer 4.5, the timer becomes 5.5 and is clamped to 4.8;
                    // with timer 2, it simply becomes 3.
                    if (SingletonBehaviour<EquipmentManager>.Instance.DashDevice.CooldownTime -
                    SingletonBehaviour<EquipmentManager>.Instance.DashDevice.cooldownTimer > 0.2f)
                    {
                        SingletonBehaviour<EquipmentManager>.Instance.DashDevice.cooldownTimer += 1f;

                        if (SingletonBehaviour<EquipmentManager>.Instance.DashDevice.CooldownTime -
                        SingletonBehaviour<EquipmentManager>.Instance.DashDevice.cooldownTimer < 0.2f)
                        {
                            SingletonBehaviour<EquipmentManager>.Instance.DashDevice.cooldownTimer =
                            SingletonBehaviour<EquipmentManager>.Instance.DashDevice.CooldownTime - 0.2f;
                        }
                    }
                }
            }
        }
    }

    private float GetDistance(Vector3 _lastPos)
    {
        return Vector3.Distance(_lastPos, transform.position);
    }

    private Vector2 GetDirection(Vector3 _lastPos)
    {
        return (transform.position - _lastPos).normalized;
    }
}
