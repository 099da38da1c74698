/*
 * Builds the two XML save file paths under Application.dataPath.
 */
using UnityEngine;

public class SaveDataFileName
{
    public static string FilePath = Application.dataPath + "/SoulDeviceGameData.xml";

    public static string CollectionFilePath = Application.dataPath + "/SoulDeviceCollectionData.xml";
}
