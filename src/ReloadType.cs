/// <summary>
/// Lists reload modes, with Manual as the default value 0.
/// </summary>
public enum ReloadType { Manual, Automatic, EverySecond, Infinity, ReloadCharging }
