/// <summary>
/// Four directions with implicit values Up 0, Down 1, Left 2, Right 3.
/// </summary>
public enum FourDirection
{
    Up,
    Down,
    Left,
    Right
}
