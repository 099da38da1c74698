/*
 * Same fields and headers as EnemyBulletInformation but a separate type, so a value of one is not
 * assignable to the other without copying each field.
 */
using UnityEngine;

[System.Serializable]
public struct MobBulletInformation
{
    [Header("Explosion Pooling Key")]
    public string explosionPoolingKey;

    [Header("Effect Pooling Keys")]
    public string hitEffectPoolingKey;
    public string wallHitEffectPoolingKey;
    public string throughHitEffectPoolingKey;

    [Header("Damage")]
    public float damage;
    public float penetratingPower;

    /// <summary>
    /// Falloff window; reductionRate scales damage between startPoint and endPoint.
    /// </summary>
    [Header("DamageReductionByDistance")]
    public float startPoint;
    public float endPoint;
    public float reductionRate;

    [Header("AddForce")]
    public float impulsePower;
    public float forcePower;
    public float knockBackPower;

    [Header("Range")]
    public float bulletRange;
    public float bulletTime;

    [Header("Through")]
    public int limitHitCount;
    public bool isWallThrough;
}
