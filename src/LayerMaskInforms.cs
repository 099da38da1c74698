using UnityEngine;

/// <summary>
/// LayerMask fields are bitmasks of layers, unlike the plain layer indices in LayerNumberInforms.
/// </summary>
[System.Serializable]
public struct LayerMaskInforms
{
    /// <summary>플레이어 컬리더 체크용 레이어 정보.</summary>
    public LayerMask forPlayer;
    /// <summary>지형지물 컬리더 체크용 레이어 정보.</summary>
    public LayerMask forDefalutGround;
    /// <summary>몬스터 컬리더 체크용 레이어 정보.</summary>
    public LayerMask forMob;
}
