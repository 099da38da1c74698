using UnityEngine;
/// <summary>
/// 색상 변경을 위한 서비스 인터페이스
/// </summary>
public interface IInteractableMaterial
{
    /// <summary>
    /// Only a getter is required, so callers cannot replace the Material through this interface.
    /// </summary>
    public Material GetMaterial { get; }
}
