/// <summary>
/// Volume effect kinds, with None as the default value 0.
/// </summary>
public enum VolumeEffect { None, LowBlood, Barrier, Health }
