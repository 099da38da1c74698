/*
 * Plays an unlock banner. TurnOnAnim resets the banner to narrow and opaque, shows it with a
 * sound, and runs a sequence: widen the mask, hold, fade every image and text together, then hide
 * the banner. The gear spins one turn meanwhile. The sequence is built once with auto-kill off.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI; 
using TMPro;

public class UnlockItemUIAnim : MonoBehaviour
{
    private Sequence sequence;

    [SerializeField] private bool isActive = false;

    [SerializeField] private RectTransform panelMask;
    [SerializeField] private Image panelImage;
    [SerializeField] private Image topLine;
    [SerializeField] private Image topDeco;
    [SerializeField] private Image bottomLine;
    [SerializeField] private Image bottomDeco;
    
    [SerializeField] private Image gearImage;
    [SerializeField] private RectTransform gearRectTransform;
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private TextMeshProUGUI infoText;

    private void OnOffUI(bool _setActive)
    {
        panelMask.gameObject.SetActive(_setActive);
        isActive = false;
        if (sequence != null)
        {
            DOTween.Kill(sequence);
        }

        if (_setActive)
        {
            UIManager.Instance.unlockSound.Play();
        }
    }

    public void TurnOnAnim()
    {
        if (isActive)
        {
            OnOffUI(false);
        }
        isActive = true;

        // Undoes what the previous run left faded: width back to 260 and every alpha to 1, with
        // the info text returned to grey.
        panelMask.sizeDelta = new Vector2(260f, panelMask.sizeDelta.y);
        panelImage.color = Vector4.one;
        topLine.color = Vector4.one;
        topDeco.color = Vector4.one;
        bottomLine.color = Vector4.one;
        bottomDeco.color = Vector4.one;
        gearImage.color = Vector4.one;
        titleText.color = Vector4.one;
        infoText.color = new Vector4(0.6f, 0.6f, 0.6f, 1f);

        OnOffUI(true);

        if(sequence == null)
        {
            MakeSequence();
        }
        else
        {
            sequence.Restart();
        }

        // FastBeyond360 makes the -360 target a full turn rather than no rotation; OutBack
        // overshoots slightly at the end.
        gearRectTransform.DORotate(new Vector3(0f, 0f, -360f), 1f, RotateMode.FastBeyond360).SetEase(Ease.OutBack);
    }

    private void MakeSequence()
    {
        sequence = DOTween.Sequence();

        // The target width keeps the mask height read when the sequence is built. Timing: 0.8 s
        // widen, 2.5 s hold and 2 s of joined fades, about 5.3 s in all.
        sequence.SetAutoKill(false)
        .Append(panelMask.DOSizeDelta(new Vector2(772f, panelMask.sizeDelta.y), 0.8f).SetEase(Ease.OutQuart))
        .AppendInterval(2.5f)

        .Append(panelImage.DOFade(0f, 2))
        .Join(topLine.DOFade(0f, 2))
        .Join(topDeco.DOFade(0f, 2))
        .Join(bottomLine.DOFade(0f, 2))
        .Join(bottomDeco.DOFade(0f, 2))
        .Join(gearImage.DOFade(0f, 2))
        .Join(titleText.DOFade(0f, 2))
        .Join(infoText.DOFade(0f, 2))
        .OnComplete(() =>
        {
            OnOffUI(false);
        });

    }
}
