/// <summary>
/// Fields hold layer indices from 0 to 31, not masks. For a mask use 1 &lt;&lt; index, so layer 8
/// gives 256.
/// </summary>
[System.Serializable]
public struct LayerNumberInforms
{
    /// <summary>
    /// 일반적 지형지물용 레이어
    /// </summary>
    public int forGround;  
    /// <summary>
    /// 밟을 수 있는 지형지물용 레이어
    /// </summary>
    public int landable;
    /// <summary>
    /// 밟을 수 없는 지형지물용 레이어
    /// </summary>
    public int landDisable;
    /// <summary>
    /// 플레이어용 레이어
    /// </summary>
    public int forPlayer;
    /// <summary>
    /// 미사용
    /// </summary>
    public int stiff;
    /// <summary>
    /// 플랫폼용 레이어
    /// </summary>
    public int flatform;

    /// <summary>
    /// Stage 0 : 플레이어 그림자 체크용이며, 예외적으로 플랫폼의 위치를 체크할 경우에도 함께 적용
    /// </summary>
    public int nonColAllForGrnd;
    /// <summary>
    /// Stage 0 : 플랫폼을 제외한 콜라이더를 체크할 때 사용할 레이어
    /// </summary>
    public int onlyColAllForGrnd;


    /// <summary>
    /// These are also layer indices in 0–31, not masks.
    /// </summary>
    public int bulletForPlayer;
    public int shieldForPlayer;
}
