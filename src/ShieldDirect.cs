/// <summary>
/// Four shield directions, with Center as the default value 0.
/// </summary>
public enum ShieldDirect { Center, Forward, Back, Mouse }
