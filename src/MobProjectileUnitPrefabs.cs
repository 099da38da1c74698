/*
 * Groups Addressables asset references for mob projectiles into one serializable struct, so a
 * single inspector field can hold every slot. Header attributes split the slots into Stage1,
 * Stage2, Stage3 and Elite sections. The struct holds references only; nothing here loads or
 * instantiates them.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Serializable lets Unity save these references with whatever component embeds the struct; without
/// it the fields would not appear in the inspector.
/// </summary>
[System.Serializable]
public struct MobProjectileUnitPrefabs
{
    [Header("Stage1")]
    public AssetReference prjcDustNormalTp1;
    public AssetReference prjcDroneGeneralTp1;
    public AssetReference prjcTurretGeneralTp1;
    public AssetReference prjcTurretEncoachedTp1;
    public AssetReference prjcRobotBrnGnralTp1;
    public AssetReference prjcRobotBrnGiantTp1;
    public AssetReference prjcRobotArsonTp1;
    public AssetReference prjcRobotGnralTp1;

    [Header("Stage2")]
    public AssetReference prjcPotTp1;
    public AssetReference prjcPotTp2;
    public AssetReference prjcRobotBrnOrdnrTp1;
    public AssetReference prjcDroneFireFightTp1;
    public AssetReference prjctRobotArsonTp1;
    public AssetReference prjcDroneRustTp1;

    [Header("Stage3")]
    public AssetReference prjcStatueStrgorTp1;
    public AssetReference prjcStatueFaceTp1;
    public AssetReference prjcStatueCrackTp1;
    public AssetReference prjcStatueTimeTp1;
    public AssetReference prjcStatueSpaceTp1;
    public AssetReference prjcStatueSpaceTp2;
    public AssetReference prjcStatueWingTp1;
    public AssetReference prjcStatueArmTp1;
    public AssetReference prjcStatueGazerTp1;
    public AssetReference prjcStatueRollorTp1;

    [Header("Elite")]
    public AssetReference prjcEliteGuardianTp1;
    public AssetReference prjcEliteGuardianTp2;
    public AssetReference prjcEliteGuardianTp3;
    public AssetReference prjcEliteTrfcWrdrTp1;
}
