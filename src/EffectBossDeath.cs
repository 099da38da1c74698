/*
 * Six serialized Addressables references to boss death effect assets, numbered Tp1 through Tp6.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

[System.Serializable]
public struct EffectBossDeath
{
    public AssetReference effectBossDeathTp1;
    public AssetReference effectBossDeathTp2;
    public AssetReference effectBossDeathTp3;
    public AssetReference effectBossDeathTp4;
    public AssetReference effectBossDeathTp5;
    public AssetReference effectBossDeathTp6;
}
