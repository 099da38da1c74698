/*
 * Finds the nearest interactable object around the player, highlights it, shows the matching
 * prompt, and forwards interaction and hold-to-decompose input to it. CheckInteractable runs every
 * frame: it gathers colliders in a circle, picks the nearest one carrying IInteractable, moves the
 * highlight material from the old target to the new one, and calls Interact or HoldDecompose.
 * CheckInteractorUI runs every fixed step and reads the closetCol2D and closetInteractor fields
 * that loop writes, choosing the text prompt or the drop-item panel by interactor type.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 상호작용에 대한 접근 및 처리
/// </summary>
public class Interactor : MonoBehaviour
{
    [Header("Material")]
    [SerializeField] private Material defaultMat;
    [SerializeField] private Material edgePointMat;

    [Header("DropUI")]
    [SerializeField] private DropItemUIInputData dropItemUIInputData;
    [SerializeField] private DropItemTransformSetting dropItemTransformSetting;

    [Header("InteractorUI")]
    [SerializeField] private InteractionUI interactionUI;
    [SerializeField] private InteractionText interactionText;

    [Header("InteractorInfo")]
    [SerializeField] private Transform interactionPoint;       // 체크 관련
    [SerializeField] private float interactionRadius = 1.0f;
    [SerializeField] private LayerMask interactionMask;
    [SerializeField] private Collider2D playerCol2D;
    /// <summary>
    /// Set false to suspend detection; the next frame hides the prompts and, if something was
    /// highlighted, restores its default material.
    /// </summary>
    [HideInInspector] public bool isInteract = true;                // 아티팩트 획득 상황 
    /// <summary>
    /// Buffer for OverlapCircleNonAlloc, so at most ten colliders are considered per frame without
    /// allocating.
    /// </summary>
    private Collider2D[] colliders = new Collider2D[10];            // 상호작용 감지 개수
    private int count = 0;                                          // 상호작용 감지 수
    /// <summary>
    /// Collider the decompose action was last reset for, so the hold progress restarts only when
    /// the target changes.
    /// </summary>
    private Collider2D decomposeCol2D;                              // 분해 감지 콜라이더

    [Header("Decompose Complete Audio")]
    [SerializeField] private AudioController audioController;
    [SerializeField] private AudioController interactorFailAudio;
    private AnimatorController animatorController;

    private Collider2D closetCol2D;                                 // 최근접 콜라이더
    private IInteractable closetInteractor;                         // 최근접 상호작용
    /// <summary>
    /// Nearest pair from the previous frame, used to detect a change of target and move the
    /// highlight off the old object.
    /// </summary>
    private Collider2D previousClosetCol2D;                         // 이전 최근접 콜라이더
    private IInteractable previousClosetInteractor;                 // 이전 최근접 상호작용

    private void Awake()
    {
        animatorController = GetComponent<AnimatorController>();
    }

    private void Start()
    {
        StartCoroutine(CheckInteractorUI());            // 상호작용 UI를 체크하는 코루틴 
        StartCoroutine(CheckInteractable());            // 상호작용을 체크하는 코루틴
    }

    /// <summary>
    /// Minimum spacing in seconds between two accepted interaction presses.
    /// </summary>
    private const float LimitTime = 0.4f;
    private float limitTimer;

    /// <summary>
    /// 상호작용 유예 시간이 아직 남아 있는지 체크
    /// </summary>
    private bool IsLimitTime()
    {
        // Counts down by the frame's deltaTime on each call while positive; at 60 fps a LimitTime
        // of 0.4 reports true for about 24 calls after a press is accepted.
        if (limitTimer > 0) // 중복 상호작용 시 시간 체크
        {
            limitTimer -= Time.deltaTime;
            return true;
        }

        return false;
    }

    private IEnumerator CheckInteractorUI()
    {
        while(true)
        {
            // Nothing selected: waits one fixed step first, then hides the drop panel, the text
            // prompt and the hold gauge.
            if (closetInteractor == null || closetCol2D == null)
            {
                yield return new WaitForFixedUpdate();
                dropItemTransformSetting.transform.GetChild(0).gameObject.SetActive(false);
                interactionText.OnOffUI(false);
                interactionUI.StopUIAnim();
            }

            else
            {
                // Both prompts are hidden before the switch so only the one matching the current
                // type is turned back on.
                dropItemTransformSetting.transform.GetChild(0).gameObject.SetActive(false);
                interactionText.OnOffUI(false);

                switch (closetInteractor.GetInteractorType)
                {
                    case InteractorType.Default:
                        interactionText.OnOffUI(true);
                        interactionText.PositionSetting(playerCol2D, closetCol2D);
                        break;

                    // Item, Weapon, Upward, Dash and Shield differ only in the ItemType passed to
                    // the panel and, for Weapon, the grade.
                    case InteractorType.Item:
                        dropItemTransformSetting.PanelTransformSetting(closetCol2D, transform);
                        dropItemUIInputData.InputItem(closetInteractor.GetInteractorIndex, ItemType.item);
                        dropItemTransformSetting.transform.GetChild(0).gameObject.SetActive(true);
                        break;

                    case InteractorType.Weapon:
                        dropItemTransformSetting.PanelTransformSetting(closetCol2D, transform);
                        dropItemUIInputData.InputItem(closetInteractor.GetInteractorIndex, ItemType.weapon);
                        dropItemUIInputData.SetWeaponGrade(closetInteractor.GetWeaponGrade);
                        dropItemTransformSetting.transform.GetChild(0).gameObject.SetActive(true);
                        break;

                    case InteractorType.Upward:
                        dropItemTransformSetting.PanelTransformSetting(closetCol2D, transform);
                        dropItemUIInputData.InputItem(closetInteractor.GetInteractorIndex, ItemType.jump);
                        dropItemTransformSetting.transform.GetChild(0).gameObject.SetActive(true);
                        break;

                    case InteractorType.Dash:
                        dropItemTransformSetting.PanelTransformSetting(closetCol2D, transform);
                        dropItemUIInputData.InputItem(closetInteractor.GetInteractorIndex, ItemType.dash);
                        dropItemTransformSetting.transform.GetChild(0).gameObject.SetActive(true);
                        break;

                    case InteractorType.Shield:
                        dropItemTransformSetting.PanelTransformSetting(closetCol2D, transform);
                        dropItemUIInputData.InputItem(closetInteractor.GetInteractorIndex, ItemType.shield);
                        dropItemTransformSetting.transform.GetChild(0).gameObject.SetActive(true);
                        break;

                    default:
                        Debug.Log($"Type : {"Bug_Default"}");
                        break;
                }

                // Decomposable targets drive the hold gauge from the decompose action's timeout
                // completion fraction, shown while above zero; other targets have the disassemble
                // text turned off.
                if (closetCol2D != null && closetCol2D.TryGetComponent(out IHoldDecompose decompose) && decompose.GetDecompose)
                {
                    if (SingletonBehaviour<InputManager>.Instance.DecomposeAction.GetTimeoutCompletionPercentage() > 0)
                    {
                        interactionUI.PlayUIAnim(SingletonBehaviour<InputManager>.Instance.DecomposeAction.GetTimeoutCompletionPercentage(), true);
                        interactionUI.PositionSetting(playerCol2D);
                    }

                    else
                    {
                        interactionUI.StopUIAnim();
                    }
                }

                else
                {
                    dropItemUIInputData.Off_DisassembleText();
                }

                // Only the else branch waits here and the empty branch waits before its updates,
                // so each pass waits one fixed step.
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// 상호작용적인 객체들 중 가장 가까운 객체를 찾고 상호작용
    /// </summary>
    private IEnumerator CheckInteractable()
    {
        while (true)
        {
            // count is how many slots were filled this frame; entries past it are stale and are
            // not read.
            count = Physics2D.OverlapCircleNonAlloc(interactionPoint.position, interactionRadius, colliders, interactionMask);

            // Detection off, interaction input disabled or nothing in range: hide the UI after one
            // frame and, if something was highlighted, restore its default material and clear both
            // pairs.
            if (!isInteract || !SingletonBehaviour<InputManager>.Instance.GetInput.Player.Interaction.enabled || count == 0)
            {
                yield return null;
                dropItemTransformSetting.transform.GetChild(0).gameObject.SetActive(false);
                interactionText.OnOffUI(false);
                interactionUI.StopUIAnim();

                if (previousClosetInteractor == null)
                    continue;

                // If resetting materials throws, the catch still clears all four fields so the
                // loop does not keep the old target.
                try
                {
                    for (int i = 0; i < previousClosetInteractor.GetSpriteRenderers.Length; i++)
                    {
                        previousClosetInteractor.GetSpriteRenderers[i].material = defaultMat;
                    }

                    previousClosetCol2D = null;
                    previousClosetInteractor = null;
                    closetCol2D = null;
                    closetInteractor = null;
                }
                catch
                {
                    previousClosetCol2D = null;
                    previousClosetInteractor = null;
                    closetCol2D = null;
                    closetInteractor = null;
                }

                continue;
            }

            // The current choice becomes the previous one before the search, so the checks below
            // compare consecutive frames.
            previousClosetCol2D = closetCol2D;
            previousClosetInteractor = closetInteractor;
            closetCol2D = null;
            closetInteractor = null;

            // 탐색된 상호작용 대상 중 가장 가까운 대상 찾기
            for (int i = 0; i < count; i++)
            {
                // Colliders without IInteractable are skipped; on an equal squared distance the
                // earlier collider is kept.
                if (colliders[i].TryGetComponent(out IInteractable interactor))
                {
                    if (closetInteractor != null)
                    {
                        if ((colliders[i].transform.position - interactionPoint.position).sqrMagnitude >= (closetCol2D.transform.position - interactionPoint.position).sqrMagnitude)
                            continue;
                    }

                    closetInteractor = interactor;
                    closetCol2D = colliders[i];
                }
            }

            // First selection after having none: only the new object is highlighted, with its own
            // IInteractableMaterial material when supplied, else edgePointMat.
            if (closetCol2D != null && previousClosetCol2D == null && closetCol2D != previousClosetCol2D)
            {
                Material targetMat;
                if (closetCol2D.TryGetComponent(out IInteractableMaterial interactable) && interactable.GetMaterial != null)
                {
                    targetMat = interactable.GetMaterial;
                }
                else
                {
                    targetMat = edgePointMat;
                }

                for (int i = 0; i < closetInteractor.GetSpriteRenderers.Length; i++)
                {
                    closetInteractor.GetSpriteRenderers[i].material = targetMat;
                }
            }

            // Target changed from one object to another: the old renderers go back to defaultMat
            // before the new ones get the highlight. When the nearest stays the same neither block
            // runs.
            if (closetCol2D != null && previousClosetCol2D != null && closetCol2D != previousClosetCol2D)
            {
                Material targetMat;
                if (closetCol2D.TryGetComponent(out IInteractableMaterial interactable) && interactable.GetMaterial != null)
                {
                    targetMat = interactable.GetMaterial;
                }
                else
                {
                    targetMat = edgePointMat;
                }

                for (int i = 0; i < previousClosetInteractor.GetSpriteRenderers.Length; i++)
                {
                    previousClosetInteractor.GetSpriteRenderers[i].material = defaultMat;
                }

                for (int i = 0; i < closetInteractor.GetSpriteRenderers.Length; i++)
                {
                    closetInteractor.GetSpriteRenderers[i].material = targetMat;
                }
            }

            // IsLimitTime comes first so the timer counts down every frame, even without a press.
            // A false result from Interact restarts the fail sound and shows a notification.
            if (!IsLimitTime() && SingletonBehaviour<InputManager>.Instance.InteractionAction.triggered  && closetInteractor != null)
            {
                limitTimer = LimitTime;
                if (!closetInteractor.Interact())
                {
                    interactorFailAudio.StopAudio();
                    interactorFailAudio.PlayAudio(false);
                    SingletonBehaviour<UIManager>.Instance.notificationUI.InteractText();
                }
            }
            if (closetCol2D != null && closetCol2D.TryGetComponent(out IHoldDecompose decompose) && decompose.GetDecompose)
            {
                // Disabling and re-enabling the action drops any partly held decompose input, so
                // progress does not carry from one object to another.
                if (decomposeCol2D != closetCol2D)
                {
                    decomposeCol2D = closetCol2D;
                    SingletonBehaviour<InputManager>.Instance.DecomposeAction.Disable();
                    SingletonBehaviour<InputManager>.Instance.DecomposeAction.Enable();
                }

                // The completion sound plays before HoldDecompose is called.
                if (SingletonBehaviour<InputManager>.Instance.DecomposeAction.triggered)
                {
                    audioController.PlayAudio(true);
                    decompose.HoldDecompose();
                }
            }

            yield return null;
        }
    }
}
