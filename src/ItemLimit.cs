/// <summary>
/// Item restriction choices: none, all wind items or all earth items.
/// </summary>
[System.Serializable]
public enum ItemLimit
{
    None,
    AllWindItem,
    AllEarthItem
}
