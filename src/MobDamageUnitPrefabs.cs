/*
 * Inspector-filled Addressables references to monster damage object prefabs, grouped by stage
 * headers plus an elite group; the Tp suffix distinguishes variants belonging to one monster.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// 몬스터 데미지 프리팹들이 저장된 구조체
/// </summary>
[System.Serializable]
public struct MobDamageUnitPrefabs
{
    /// <summary>
    /// Header attributes only label groups in the Inspector and change nothing at runtime.
    /// </summary>
    [Header("Stage 1")]
    public AssetReference dmgObjScrapPlainTp1;
    public AssetReference dmgObjScrapHeavyTp1;
    public AssetReference dmgObjScrapHeavyTp2;

    public AssetReference dmgObDustGreatTp1;
    public AssetReference dmgObDustGreatTp2;

    public AssetReference dmgObRobotSuicideTp1;

    /// <summary>
    /// Four variants for one monster, the most any monster has in this struct.
    /// </summary>
    public AssetReference dmgObRobotGiantTp1;
    public AssetReference dmgObRobotGiantTp2;
    public AssetReference dmgObRobotGiantTp3;
    public AssetReference dmgObRobotGiantTp4;

    public AssetReference dmgObRobotGuardTp1;

    /// <summary>
    /// Second stage group.
    /// </summary>
    [Header("Stage 2")]
    public AssetReference dmgObBrntRobotGiantTp1;
    public AssetReference dmgObBrntRobotGiantTp2;

    public AssetReference dmgObScrapRecklsTp1;

    public AssetReference dmgObCinderLightTp1;

    public AssetReference dmgObRobotWasteTp1;

    public AssetReference dmgObCinderMagmaTp1;

    public AssetReference dmgObDronePunchTp1;
    public AssetReference dmgObDronePunchTp2;

    /// <summary>
    /// Third stage group.
    /// </summary>
    [Header("Stage 3")]
    public AssetReference dmgObStatueFrivoTp1;

    public AssetReference dmgObStatueRollorTp1;

    public AssetReference dmgObStatueFaceTp1;

    public AssetReference dmgObStatueDevotTp1;

    /// <summary>
    /// Three variants for one monster.
    /// </summary>
    public AssetReference dmgObStatueCrackTp1;
    public AssetReference dmgObStatueCrackTp2;
    public AssetReference dmgObStatueCrackTp3;

    public AssetReference dmgObStatueTimeTp1;

    public AssetReference dmgObGhostReaperTp1;

    /// <summary>
    /// Elite monsters sit apart from the stage groups.
    /// </summary>
    [Header("Elite")]
    public AssetReference dmgObEliteGuardianTp1;
}
