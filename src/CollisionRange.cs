/// <summary>
/// Three collision-range cases named for standing, running and sitting postures.
/// </summary>
public enum CollisionRange
{
    Stand,
    Run,
    Sit
}
