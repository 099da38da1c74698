/// <summary>
/// Splits mobs into Ordinary, the default value 0, and Boss.
/// </summary>
public enum MobSpecies { Ordinary, Boss }
