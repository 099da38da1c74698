/*
 * Loads four addressable prefabs and adds each to the caller's dictionary under keys 1 to 4 as its
 * load completes, so entries may be missing right after Init returns.
 */
using System.Collections.Generic;
using UnityEngine.AddressableAssets;

[System.Serializable]
public struct ColonyPrefabs
{
    public AssetReference DustType01;

    public AssetReference DustType02;

    public AssetReference DustType03;

    public AssetReference DustType04;

    public void Init(Dictionary<int, UnityEngine.GameObject> _dic)
    {
        Addressables.LoadAssetAsync<UnityEngine.GameObject>(DustType01).Completed += (handle) =>
        {
            // Add throws on an existing key, so Init must not run twice on the same dictionary.
            _dic.Add(1, handle.Result);
        };

        Addressables.LoadAssetAsync<UnityEngine.GameObject>(DustType02).Completed += (handle) =>
        {
            _dic.Add(2, handle.Result);
        };

        Addressables.LoadAssetAsync<UnityEngine.GameObject>(DustType03).Completed += (handle) =>
        {
            _dic.Add(3, handle.Result);
        };

        Addressables.LoadAssetAsync<UnityEngine.GameObject>(DustType04).Completed += (handle) =>
        {
            _dic.Add(4, handle.Result);
        };
    }
}
