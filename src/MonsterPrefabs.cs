/*
 * Collects Addressables references to monster assets in one serializable struct for assignment in
 * the inspector. Only the last block carries a Header, so every field above it shows without a
 * section label. The Stage3 label is drawn above statueFrivoClone, and all later fields sit
 * beneath it, including StatueGazerClone, ghostReaperClone and statueSonClone after the blank
 * line.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

[System.Serializable]
public struct MonsterPrefabs
{
    /// <summary>
    /// Unity saves each reference under its field name. Renaming a field drops the asset assigned
    /// to it in the inspector unless the old name is kept with FormerlySerializedAs.
    /// </summary>
    public AssetReference scrapLightClone;
    public AssetReference scrapPlainClone;
    public AssetReference scrapHeavyClone;
    public AssetReference scrapPrickClone;
    public AssetReference scrapTramsmogClone;

    public AssetReference dustCellClone;
    public AssetReference dustNormalClone;
    public AssetReference dustGreatClone;

    public AssetReference droneGeneralClone;
    public AssetReference droneFireFightClone;

    public AssetReference robotGeneralClone;
    public AssetReference robotGiantClone;
    public AssetReference robotSuicideClone;
    public AssetReference robotAssaultClone;
    public AssetReference robotGuardClone;
    public AssetReference robotArsonClone;

    public AssetReference turretGeneralClone;
    public AssetReference turretEncroachedClone;
    public AssetReference turretInAirClone;

    public AssetReference burntRobotGeneralClone;
    public AssetReference burntRobotGiantClone;
    public AssetReference scrapRecklessClone;
    public AssetReference dronePunchClone;
    public AssetReference droneRustClone;

    public AssetReference cinderLightClone;
    public AssetReference cinderMagmaClone;

    public AssetReference potOverHeatClone;
    public AssetReference potOverCookedClone;
    public AssetReference potOverBoilClone;

    public AssetReference robotWasteClone;

    [Header("Stage3")]
    public AssetReference statueFrivoClone;
    public AssetReference statueRollorClone;
    public AssetReference statueStrgorClone;
    public AssetReference statueFaceClone;
    public AssetReference statueShelfClone;
    public AssetReference statueCrackClone;
    public AssetReference statueDevotClone;
    public AssetReference statueSpaceClone;
    public AssetReference statueTimeClone;
    public AssetReference statueWingClone;
    public AssetReference ghostPhantomClone;
    public AssetReference statueArmClone;

    public AssetReference StatueGazerClone;
    public AssetReference ghostReaperClone;
    public AssetReference statueSonClone;
}
