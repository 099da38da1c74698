/*
 * Roll-table entry: an Addressable asset, its weight, and an optional spawn condition with its
 * index.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

[System.Serializable]
public class SpawnAsset
{
	public AssetReference asset;
	public float percentage;
	public SpawnAssetCondition condition;
	public int conditionIndex;
}
