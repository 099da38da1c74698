/// <summary>
/// Three shield modes, with Fixation as the default value 0.
/// </summary>
public enum ShieldType { Fixation, Mount, MountAddForce }
