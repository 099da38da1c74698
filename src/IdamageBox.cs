/// <summary>
/// Mutable damage and knockback values exposed by a damage-dealing object.
/// </summary>
public interface IdamageBox
{
    float damage { get; set; }

    float knockBack { get; set; }
}
