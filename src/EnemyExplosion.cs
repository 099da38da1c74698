using UnityEngine;

[System.Serializable]
public struct EnemyExplosion
{
    public float damage;        // 폭발 데미지
    public float range;        // 폭발 범위
    public float knockBackPower;    // 넉백 세기 

    /// <summary>
    /// The tooltips ask for 0–1 values, but nothing enforces that range on the three falloff
    /// fields.
    /// </summary>
    [Tooltip("데미지감소 시작지점\n(0-1 사이값)")]
    public float startPoint;        // 거리별 데미지 감소 시작점
    [Tooltip("데미지감소 종료지점\n(0-1 사이값)")]
    public float endPoint;            // 거리별 데미지 감소 종료점
    [Tooltip("데미지 감소 비율(0-1 사이값)")]
    public float reduceRate;    // 거리별 데미지 감소 비율
}
