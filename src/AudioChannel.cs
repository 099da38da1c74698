using UnityEngine;

/// <summary>
/// 미사용
/// 채널 번호는 정의해 뒀으나 실제 코드 내에서 사용하는 로직은 정의하지 않음
/// </summary>
public enum AudioChannel
{
    None,
    /// <summary>
    /// Channels start at 1 so that None keeps 0, the value of an unset field.
    /// </summary>
    [Tooltip("2D : 플레이어 발걸음 \n3D : 총알 피격음")]
    Channel_0 = 1,
    [Tooltip("2D : 총 발사음 \n3D : 총 폭발음")]
    Channel_1 = 2,
    [Tooltip("2D : 플레이어 체력/보호막 피격음 \n3D : null")]
    Channel_2 = 3,
    [Tooltip("2D : 실드 피격음 \n3D : 실드 피격음")]
    Channel_3 = 4,
    [Tooltip("2D : UI\n3D : null ")]
    Channel_4 = 5,
    [Tooltip("2D : UI\n3D : null ")]
    Channel_5 = 6,
    [Tooltip("2D : 가시방벽\n3D : null")]
    Channel_6 = 7,
}

/// <summary>
/// Play and PlayOneShot name AudioSource's two ways of starting a clip. None is 0.
/// </summary>
public enum AudioPlayType
{
    None,
    Play,
    PlayOneShot,
}

/// <summary>
/// 해당 열거체를 통해 이펙트 클립 데이터 검색함
/// </summary>
public enum AudioType
{
    UI,
    Combat
}
