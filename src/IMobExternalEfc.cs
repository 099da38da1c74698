/// <summary>
/// Declaration of Functions that an object that generates an effect must have.
/// </summary>
public interface IMobExternalEfc 
{
    public void InitEfc();

    /// <summary>
    /// This property is write-only: implementers receive the data, but callers cannot read it back.
    /// </summary>
    public StrMobExtrnEfc inform { set; }
}
