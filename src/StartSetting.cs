/// <summary>
/// Five start settings, with Damage as the default value 0.
/// </summary>
public enum StartSetting { Damage, Movement, Resistance, DeathCount, Money}
