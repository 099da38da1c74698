/*
 * Two serializable wave records, one fixed and one random. Each pairs two string codes with a
 * float wait value and an int monster cap.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

[System.Serializable]
public struct strFixedWave
{
    public string mobFixedBreedCode;
    public string mobFixedRatioCode;

    public float fixedSpawnWaitngCode;

    public int maxMonsterCount;
}

[System.Serializable]
public struct strRandomWave
{
    public string mobBreedCode;
    public string mobRandomCode;

    public float SpawnWaitngCode;

    public int maxMonsterCount;
}
