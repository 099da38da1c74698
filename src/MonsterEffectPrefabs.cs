/*
 * Holds Addressables references to monster effect assets in one serializable struct, sectioned in
 * the inspector by stage, elite, boss and Union.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

[System.Serializable]
public struct MonsterEffectPrefabs
{
    [Header("Stage1")]
    public AssetReference DroneGeneralTp1;
    public AssetReference DroneFireFighterTp1;
    public AssetReference DustNormalTp1;
    public AssetReference RobotGeneralTp1;

    [Header("Stage2")]
    public AssetReference RobotBurntGiantTp1;
    public AssetReference DroneRustCleanerTp1;

    [Header("Stage3")]
    public AssetReference StatueArmTp1;
    public AssetReference StatueWingTp1;
    public AssetReference StatueStrgorTp1;

    [Header("Elite")]
    public AssetReference EliteGuardianTp1;
    public AssetReference EliteGuardianTp3;
    public AssetReference EliteTrafficWarderTp1;
    public AssetReference EliteSmallTumorTp1;

    [Header("Boss")]
    public AssetReference BossTransprtTp1;
    public AssetReference BossBlasphDestroyWrckage;

    /// <summary>
    /// Union sits apart from the stage, elite and boss headers, and its only slot is HurtEffectTp1.
    /// </summary>
    [Header("Union")]
    public AssetReference HurtEffectTp1;
}
