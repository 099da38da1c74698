using UnityEngine;

/// <summary>
/// 상호작용 가능한 인터페이스
/// </summary>
public interface IInteractable
{
    /// <summary>
    /// 형태 체크
    /// </summary>
    public InteractorType GetInteractorType { get; }
    /// <summary>
    /// Every interactor must supply an index and a weapon grade, including non-weapon types.
    /// </summary>
    public int GetInteractorIndex { get; }
    public int GetWeaponGrade { get; }


    /// <summary>
    /// 색상 변경
    /// </summary>
    public SpriteRenderer[] GetSpriteRenderers { get; }

    public bool Interact();
}
