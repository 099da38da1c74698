/// <summary>
/// Four upward movement modes, with Physics as the default value 0.
/// </summary>
public enum UpwardType { Physics, Position, Fly, Warp }
