/*
 * Serializable pair of Addressables references: main music and environment track.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

[System.Serializable]
public struct BackGroundMusic
{
    public AssetReference mainBGM;
    public AssetReference environmentBGM;
}
