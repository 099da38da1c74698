/// <summary>
/// Attack codes of the two loop blocks in EnumToDictionary's attack table. They sit below every
/// real pattern code (1100101 and up), and 0, the value of an unset code, is the closed block,
/// which is never picked.
/// </summary>
public enum MobHitRelatedPatternType
{
    /// <summary>CloseLoopBlock: never passes CheckCondition.</summary>
    HitClose = 0,
    /// <summary>OpenLoopBlock: always passes CheckCondition.</summary>
    HitOpen = 1
}
