/// <summary>
/// Declaration of Functions that an object that generates an effect must have.
/// </summary>
public interface IMobExternalPrjc
{
    public void InitPrjc();

    /// <summary>
    /// This property is write-only: implementers receive the data, but callers cannot read it back.
    /// </summary>
    public StrMobExtrnPrjc inform { set; }
}
