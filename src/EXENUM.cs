/// <summary>
/// Shared enums whose member names are used as keys.
/// </summary>
public static class EXENUM
{
    /// <summary>
    /// Volume preferences: each name is the PlayerPrefs key of that volume.
    /// </summary>
    public enum SoundPreference
    {
        Master,
        BGM,
        UISFX,
        CombatSFX
    }
}
