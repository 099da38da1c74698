/// <summary>
/// Effect codes of MonsterEffectManager used by name.
/// </summary>
public static class MobEfcCodeConstant
{
    /// <summary>Boss death effect, third kind.</summary>
    public const int CONST_20100103_MOBEFC = 20100103;
}
