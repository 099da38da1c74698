/*
 * Inspector-serialized Addressables references to projectile prefabs, grouped under one header per
 * boss, each field naming one asset to load.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// 보스 투사체 유닛 프리팹들의 경로를 저장하는 구조체
/// </summary>
[System.Serializable]
public struct BossProjectileUnitPrefab
{
    [Header("Transportor")]
    public AssetReference prjcTransprtTp1;
    public AssetReference prjcTransprtTp2;

    [Header("ScrapTumor")]
    public AssetReference prjcScrapTumorTp1;
    public AssetReference prjcScrapTumorTp2;

    [Header("Researcher")]
    public AssetReference prjcResrcherTp1;

    [Header("Blasphemer")]
    public AssetReference prjcBlasphemerTp1;
    /// <summary>
    /// Three wreckage variants for the same boss, told apart only by the Tp suffix.
    /// </summary>
    public AssetReference prjcBlasphemerWrckageTp1;
    public AssetReference prjcBlasphemerWrckageTp2;
    public AssetReference prjcBlasphemerWrckageTp3;
}
