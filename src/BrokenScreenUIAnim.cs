using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Cracked-screen overlay flashed when the magnetic field of a room hurts the player: it appears
/// at full strength and fades out.
/// </summary>
public class BrokenScreenUIAnim : MonoBehaviour
{
    [SerializeField]
    private Image brokenImage;
    [SerializeField]
    private float fadeTime = 1f;

    /// <summary>
    /// Shows the overlay at once and fades it to nothing over fadeTime; a new hit restarts it.
    /// </summary>
    public void Play()
    {
        brokenImage.DOKill();

        Color color = brokenImage.color;
        color.a = 1f;
        brokenImage.color = color;
        brokenImage.gameObject.SetActive(true);

        brokenImage.DOFade(0f, fadeTime).
            OnComplete(() => brokenImage.gameObject.SetActive(false));
    }
}
