/*
 * Plays a death animation: gears spin into place, are swapped for broken gear pieces over a fading
 * background, then a material dissolves and the quit panel appears. ImageReset puts every piece
 * back into its hidden start state, and AnimStart calls it before building one DOTween timeline.
 * The isActive flag makes both methods return early while the animation runs; it is cleared only
 * when the dissolve finishes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DyingAnimation : MonoBehaviour
{
    [SerializeField] private GameObject quitPanel;

    [SerializeField] private GameObject backgroundImageGO;
    [SerializeField] private Image backgroundImage;
    [SerializeField] private GameObject quitToMainMenuText;

    [SerializeField] private GameObject gearsParent;
    [SerializeField] private RectTransform[] gears;
    [SerializeField] private RectTransform[] brokenGear;

    [SerializeField] private GameObject destroyTextGO;
    [SerializeField] private Image destroyTextImage;

    [SerializeField] private Material DissolveMat;

    private bool isActive = false;

    /// <summary>
    /// startDuring sets the length of all six joined gear rotations.
    /// </summary>
    [Header("Value")]
    [SerializeField] private float startDuring;

    private void Awake()
    {
        ImageReset();
    }

    public void ImageReset()
    {
        if (isActive == true)
            return;

        // The arrays need at least six gears and two broken gears. Gears 0-2 start turned and ease
        // back to zero; gears 3-5 start at zero and spin a full -360.
        gears[0].localRotation = Quaternion.Euler(0, 0, 60f);
        gears[1].localRotation = Quaternion.Euler(0, 0, -120f);
        gears[2].localRotation = Quaternion.Euler(0, 0, 180f);
        gears[3].localRotation = Quaternion.Euler(0, 0, 0);
        gears[4].localRotation = Quaternion.Euler(0, 0, 0);
        gears[5].localRotation = Quaternion.Euler(0, 0, 0);

        gearsParent.SetActive(false);
        brokenGear[0].gameObject.SetActive(false);
        brokenGear[1].gameObject.SetActive(false);
        // Scaling slightly above 1 lets the later 0.3s tween to Vector3.one read as a snap inward.
        brokenGear[0].localScale = new Vector3(1.05f, 1.05f, 1.05f);

        DissolveMat.SetFloat("_DissolveAmount", 0);

        destroyTextGO.SetActive(false);
        // White with zero alpha, so the later fade to alpha 1 reveals the text.
        destroyTextImage.color = new Vector4(1, 1, 1, 0);

        backgroundImageGO.SetActive(false);
        backgroundImage.color = Vector4.zero;

        quitToMainMenuText.SetActive(false);

        quitPanel.SetActive(false);
    }

    public void AnimStart()
    {
        if (isActive == true)
            return;

        // Reset must run before the flag is set, or its own isActive check would skip it.
        ImageReset();
        isActive = true;
        // Timeline: a 1s wait, then all six rotations together over startDuring, then the 0.3s
        // broken-gear scale.
        DOTween.Sequence()
             .AppendInterval(1)
             .Append(gears[0].DOLocalRotate(Vector3.zero, startDuring).SetEase(Ease.OutBack))
             .Join(gears[1].DOLocalRotate(Vector3.zero, startDuring).SetEase(Ease.OutBack))
             .Join(gears[2].DOLocalRotate(Vector3.zero, startDuring).SetEase(Ease.OutBack))
             .Join(gears[3].DOLocalRotate(new Vector3(0, 0, -360), startDuring, RotateMode.FastBeyond360).SetEase(Ease.InBack))
             .Join(gears[4].DOLocalRotate(new Vector3(0, 0, -360), startDuring, RotateMode.FastBeyond360).SetEase(Ease.Linear))
             .Join(gears[5].DOLocalRotate(new Vector3(0, 0, -360), startDuring, RotateMode.FastBeyond360).SetEase(Ease.OutQuart).OnStart(() =>
             {
                 gearsParent.SetActive(true);
                 UIManager.Instance.dyingGearStart.Play();
             }))
             .Append(brokenGear[0].DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnStart(() =>
             {
                 // Runs once the gear rotations end, swapping the gears for the broken pieces.
                 UIManager.Instance.dyingGearStop.Play();
                 gearsParent.SetActive(false);
                 backgroundImageGO.SetActive(true);
                 backgroundImage.DOFade(0.8f, 3f);
                 
                 brokenGear[0].gameObject.SetActive(true);
                 brokenGear[1].gameObject.SetActive(true);

                 destroyTextGO.SetActive(true);
             })
             .OnComplete(() =>
             {
                 // Attached to the broken-gear scale tween, so the 4s dissolve and the text fade
                 // start together when it finishes.
                 DissolveMat.DOFloat(1, "_DissolveAmount", 4f).SetEase(Ease.InCirc).OnComplete(() =>
                 {
                     Cursor.visible = true;
                     isActive = false;

                     quitToMainMenuText.SetActive(true);

                     quitPanel.SetActive(true);
                 });
                 destroyTextImage.DOFade(1, 4f).SetEase(Ease.InSine);
             }));
    }

}
