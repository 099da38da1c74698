/*
 * Damages enemies that the projectile's trigger touches, using a fixed damage value, and raises
 * both the general and the weapon-specific hit, damage and kill callbacks of the weapon ability.
 * OnEnable mirrors the particle groups to match the player's facing each time the object is
 * enabled.
 */
using UnityEngine;

public class SpecificItemBullet : MonoBehaviour
{
    [SerializeField]
    private float damage;
    [SerializeField]
    private LayerMask layerMask;
    [SerializeField]
    private Transform[] particleGroup;

    private Player player;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void OnEnable()
    {
        for (int i = 0; i < particleGroup.Length; i++)
        {
            // Sets the x scale to player.GetDirection(), so the particles follow the player's
            // facing; y and z stay 1.
            particleGroup[i].localScale = new Vector3(player.GetDirection(), 1f, 1f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Layer test against the mask, e.g. layer 8 needs bit 256 set in layerMask; with no
        // per-enemy list, every new trigger entry hits again.
        if (((1 << other.gameObject.layer) & layerMask) != 0 && other.TryGetComponent(out HitSensor hitSensor))
        {
            // damage is passed as is, without scaling by the player's damage.
            float result = hitSensor.Hit(damage, 0, true);

            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hitSensor);
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyHit?.Invoke(hitSensor);

            // Damage and kill callbacks fire only when the hit actually dealt a positive amount.
            if (result > 0)
            {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hitSensor, result);
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyDamaged?.Invoke(hitSensor, result);

                if (hitSensor.objectType == ObjectType.RobotMonster || hitSensor.objectType == ObjectType.DisasterMonster)
                {
                    // Kill callbacks only fire for monster types, whose sensor's hitObject carries
                    // a MonsterController.
                    if (hitSensor.hitObject.GetComponent<MonsterController>().refCollector.isMobHpZero)
                    {
                        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hitSensor, result);
                        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyKilled?.Invoke(hitSensor, result);
                    }
                }
            }
        }
    }
}
