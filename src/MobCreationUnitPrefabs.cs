using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// 몬스터 유닛 프리팹들이 저장된 구조체
/// </summary>
[System.Serializable]
public struct MobCreationUnitPrefabs
{
    /// <summary>
    /// Unity stores each reference under its field name, so renaming a field drops the assigned
    /// prefab.
    /// </summary>
    public AssetReference DustGreatType_1;      ///< 몬스터 유닛 프리팹
    public AssetReference ScrapHeavyType_1;     ///< 몬스터 유닛 프리팹
    public AssetReference RobotGiantType_1;     ///< 몬스터 유닛 프리팹
    public AssetReference RobotGuardType_1;     ///< 몬스터 유닛 프리팹
    public AssetReference StatueStrgorType_1;   ///< 몬스터 유닛 프리팹
}
