/*
 * Two serializable structs: a grade with its min and max bounds, and float weapon stats.
 */
using UnityEngine;

[System.Serializable]
public struct WeaponGrade
{
    public int grade;
    public int minGrade;
    public int maxGrade;
}

[System.Serializable] public struct WeaponGradeAbility
{
    public float bulletDamage;
    public float attackSpeed;
    public float accuracy;
    public float bulletRange;
    public float bulletSpeed;
}
