/*
 * Serializable struct holding one bullet type's settings: spawn point and prefab, damage, ammo,
 * distance falloff, penetration, speed, range, wall and enemy pass-through, and explosion. The
 * capitalised properties read EquipmentManager.Instance.Ability.Weapon on every access and combine
 * its bonus with the stored field, so they follow equipment changes but need that instance to
 * exist. Because this is a struct, a field only changes in place when it is written through the
 * array element, as Weapon does with bulletGroup[i].
 */
using UnityEngine;

[System.Serializable]
public struct BulletGroup
{
    [Header("BulletInfo")]
    public Transform bulletPosition;
    public GameObject bulletPrefab;

    [Header("BulletDamage")]
    public float bulletDamage;
    public float defaultBulletDamage;
    [HideInInspector] public float playerDamage;

    [Header("BulletCount")]
    public int countPerAttack;
    public int ammoCount;

    [Header("Recoil")]
    public bool isRecoil;

    [Header("DistanceReduction")]
    [Tooltip("데미지감소 시작지점\n(0-1 사이값)")] public float startPointReduction;
    [Tooltip("데미지감소 종료지점\n(0-1 사이값)")] public float endPointReduction;
    [Tooltip("데미지 감소 비율(0-1 사이값)")] public float reductionRate;

    [Header("AdditionalDamage")]
    public float damageReduction;
    public float amplifyDamage;

    public bool isWeakPoint;
    public float weakPoint;

    public float penetratingPower;
    public float PenetratingPower
    {
        get
        {
            // Adds the bullet's own penetration to the equipment bonus and clamps the sum to 0..1.
            // For example, 0.7 plus a 0.5 bonus gives 1.2, which is returned as 1.
            return Mathf.Clamp(penetratingPower + EquipmentManager.Instance.Ability.Weapon.penetratingPower, 0f, 1f);
        }
    }

    [Header("Range")]
    public float bulletSpeed;
    public float bulletForcedSpeed;
    public float bulletKnockBack;
    public float BulletSpeed
    {
        get
        {
            float value = bulletSpeed;
            // The base multiplier is applied first, the second multiplier compounds on that
            // result, and the flat bonus comes last. For example, 10 with base 0.2 gives 12, then
            // 0.5 gives 18, then a flat 2 gives 20.
            value = value + value * EquipmentManager.Instance.Ability.Weapon.base_BulletSpeed;
            return value + value * EquipmentManager.Instance.Ability.Weapon.bulletSpeed + EquipmentManager.Instance.Ability.Weapon.absoluteBulletSpeed;
        }
    }


    public bool isBulletRange;
    public float bulletRange;
    public float bulletTime;
    public float BulletRange
    {
        get
        {
            float value = bulletRange;
            value = value + value * EquipmentManager.Instance.Ability.Weapon.base_BulletRange;
            // Uses the same compounding as BulletSpeed, with no flat term. For example, 8 with
            // 0.25 gives 10, and 0.5 then gives 15.
            return value + value * EquipmentManager.Instance.Ability.Weapon.bulletRange;
        }
    }

    [Header("Through")] 
    public bool throughWallAble;
    public bool disableThroughEnemy;
    public float throughEnemyCount;

    public bool ThroughWallAble
    {
        get
        {
            // Either flag is enough to pass walls, so a false bullet flag cannot override the
            // equipment flag.
            return throughWallAble || EquipmentManager.Instance.Ability.Weapon.throughWallAble;
        }
    }

    /// <summary>
    /// The getter adds the equipment bonus and the setter takes it off again, so writing back
    /// what was read keeps the raw value.
    /// </summary>
    public float ThroughEnemyCount
    {
        get
        {
            return throughEnemyCount + EquipmentManager.Instance.Ability.Weapon.throughEnemyCount;
        }
        set
        {
            throughEnemyCount = value - EquipmentManager.Instance.Ability.Weapon.throughEnemyCount;
        }
    }

    [Header("Explosion")]
    public bool explosionActivation;
    public GameObject explosionPrefab;
    public float explosionDamage;

    public float explosionRange;
    public float explosionKnockBack;
    [HideInInspector] public float baseExplosionRangeAbility;
    [HideInInspector] public float explosionRangeAbility;

    [Tooltip("데미지감소 시작지점\n(0-1 사이값)")] public float startReduction;
    [Tooltip("데미지감소 종료지점\n(0-1 사이값)")] public float endReduction;
    [Tooltip("데미지 감소 비율(0-1 사이값)")] public float reduceRate;
}
