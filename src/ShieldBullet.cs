/*
 * Fires a projectile when a shield ends, sized and powered by the damage that shield absorbed.
 * SetBullet sets the size and damage from that amount, clears the list of past targets and
 * launches with an impulse. OnTriggerEnter2D strikes each enemy at most once per launch: it deals
 * damage, knocks the enemy back and raises the weapon-ability hit, damaged and killed events.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldBullet : MonoBehaviour
{
    [Header("Layer Setting")]
    [SerializeField] private LayerMask layerMask;

    private Rigidbody2D rigid2D;
    private Player player;
    
    /// <summary>
    /// Enemies already struck on this launch; SetBullet clears the list.
    /// </summary>
    private List<GameObject> targets;

    [Header("BulletInformation")]
    [SerializeField] private float speed;
    [SerializeField] private float penetratingPower; // independent of the player's piercing power
    [SerializeField] private float knockBack;

    private float damage;
    private float tempThroughEnemyCount; // number of passable enemies depending on penetration

    private Vector3 startPos;
    
    private bool isActivate;
    private Vector3 direction;

    private void Awake()
    {
        rigid2D = GetComponent<Rigidbody2D>();

        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        targets = new List<GameObject>(30);
    }

    private void OnDisable()
    {
        isActivate = false;
        rigid2D.velocity = Vector2.zero;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Triggers count only between SetBullet and OnDisable.
        if (isActivate == false) { return; }

        // Bit test: the enemy's layer must be one of the layers in layerMask.
        if ((layerMask & 1 << other.gameObject.layer) != 0 && other.gameObject.TryGetComponent(out HitSensor enemy))
        {
            if (targets.Contains(enemy.gameObject)) { return; }

            targets.Add(enemy.gameObject);
            float attackComplete = enemy.Hit(GetBulletDamage(), penetratingPower, true);

            enemy.KnockBack(direction, knockBack);

            EquipmentManager.Instance.Ability.Weapon.enemyHit?.Invoke(enemy);
            EquipmentManager.Instance.Ability.Weapon.weaponEnemyHit?.Invoke(enemy);

            // The damaged and killed events need a positive result from Hit. The killed events
            // also need a robot or disaster monster whose controller reports zero HP.
            if (attackComplete > 0)
            {
                EquipmentManager.Instance.Ability.Weapon.enemyDamaged?.Invoke(enemy, attackComplete);
                EquipmentManager.Instance.Ability.Weapon.weaponEnemyDamaged?.Invoke(enemy, attackComplete);

                if ((enemy.objectType == ObjectType.RobotMonster || enemy.objectType == ObjectType.DisasterMonster) && enemy.hitObject.GetComponent<MonsterController>().refCollector.isMobHpZero)
                {
                    EquipmentManager.Instance.Ability.Weapon.enemyKilled?.Invoke(enemy, attackComplete);
                    EquipmentManager.Instance.Ability.Weapon.weaponEnemyKilled?.Invoke(enemy, attackComplete);
                }
            }
        }
    }

    private float GetBulletDamage()
    {
        // Player's damage multiplier applied, with negative results clamped to 0.
        float actualDamage = damage * player.Damage;
        actualDamage = actualDamage >= 0 ? actualDamage : 0;
        return actualDamage;
    }

    public void SetBullet(float _damagedAmount, float _maxHealth, Vector3 _dir)
    {
        direction = _dir;

        // The absorbed share sets the size from 1 to 5; a shield that took half its health gives
        // 3.
        float scale = Mathf.Lerp(1, 5, _damagedAmount / _maxHealth);
        transform.localScale = new Vector3(scale, scale, scale);

        // One and a half times the absorbed damage, with a floor of 10: 40 absorbed gives 60, and
        // 4 gives 10.
        damage = _damagedAmount * 1.5f;
        damage = damage > 10 ? damage : 10;

        targets.Clear();

        startPos = transform.position;
        isActivate = true;

        // OnDisable zeroes the velocity, so a reused bullet starts this impulse from rest.
        rigid2D.AddForce(_dir * speed, ForceMode2D.Impulse);
    }
}
