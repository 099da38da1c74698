/*
 * Drives reload animators through "turnUI" and "open" bools and plays the matching UIManager
 * sounds. CloseReloadUI hides the ammo text while closed and records each state in ammoBefore.
 */
using UnityEngine;

public class ReloadUIAnim : MonoBehaviour
{
    [Header("Reload")]
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Animator anim2;
    [Header("UnReload")]
    [SerializeField]
    private Animator unReloadUIAnim;

    [Header("Ammo")]
    [SerializeField]
    private GameObject currentAmmoText;
    private bool ammoBefore;

    /// <summary>
    /// UI켜기
    /// </summary>
    /// <param name="_isTurn">켜는 여부</param>
    public void TurnUI(bool _isTurn)
    {
        // Both reload animators get the same flag, so they switch together.
        anim.SetBool("turnUI", _isTurn);
        anim2.SetBool("turnUI", _isTurn);

        if (_isTurn) UIManager.Instance.reloadStartSound.Play();
        else UIManager.Instance.reloadEndSound.Play();
    }

    /// <summary>
    /// 전체 구조물 닫기
    /// </summary>
    /// <param name="_animStart">닫는 여부</param>
    /// <param name="_playSound">소리 재생 여부</param>
    public void CloseReloadUI(bool _animStart, bool _playSound)
    {
        unReloadUIAnim.SetBool("open", _animStart);

        if (_animStart)
        {
            currentAmmoText.SetActive(false);
            if (_playSound) UIManager.Instance.ammoCloseSound.Play();
        }
        else
        {
            currentAmmoText.SetActive(true);
            // The open sound plays only if the previous call had closed the UI. Reopening an
            // already open UI, including the first call, stays silent.
            if(_playSound && ammoBefore) UIManager.Instance.ammoOpenSound.Play();
        }
        ammoBefore = _animStart;
    }
}
