/*
 * Controls the facility management NPC. Talking to it opens its dialogue at the saved progress and
 * plays a talk animation until the dialogue closes. When no progress has been saved yet, Start
 * runs a one-time intro after the scene fade. The intro locks movement, points the camera at the
 * NPC and plays the conversation. It then restores the camera and movement in stages and unlocks
 * the NPC's collection entry.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;

public class InteractorFacilityManagementAI : MonoBehaviour, IInteractable
{
    [SerializeField] private SpriteRenderer[] spriteRenderers;

    private TalkToNpc talkToNpc;
    private Animator animator;

    [Header("Cinemachine")]
    private Player player;

    private const float DefaultSoftZoneWidth = 0.03f;
    private const float DefaultSoftZoneHeight = 0.106f;
    private const float DefaultScreenY = 0.5f;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void Start()
    {
        talkToNpc = SingletonBehaviour<UIManager>.Instance.talkToNpc;

        // A saved progress of zero or less means the NPC has not been met, so only then does the
        // intro start automatically.
        if(SingletonBehaviour<GameManager>.Instance.LoadAIXMLFile(AIType.FacilityManagement) <= 0)
            StartCoroutine(FirstNPC());
    }

    public bool Interact()
    {
        // An open dialogue blocks a second Interact, which keeps the talk coroutine from being
        // started twice.
        if (talkToNpc.UIEnabled)
            return false;

        talkToNpc.SetProgress = SingletonBehaviour<GameManager>.Instance.LoadAIXMLFile(AIType.FacilityManagement);
        talkToNpc.OnOffUI(true, ConversationMode.StartNpcMode);

        StartCoroutine(CheckEnabledUI());

        return true;
    }

    public InteractorType GetInteractorType => InteractorType.Default;

    public int GetInteractorIndex => 0;

    public int GetWeaponGrade => 0;

    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    /// <summary>
    /// Keeps the talk animation running for exactly as long as the dialogue UI stays open.
    /// </summary>
    private IEnumerator CheckEnabledUI()
    {
        animator.Play("StartNPC_Talk");
        yield return new WaitUntil(() => !talkToNpc.UIEnabled);
        animator.Play("StartNPC_Idle");
    }

    private IEnumerator FirstNPC()
    {
        yield return new WaitUntil(() => !SingletonBehaviour<GameManager>.Instance.IsSceneFadeIn);

        // The extra second after the fade ends delays the intro before control is taken away.
        yield return new WaitForSeconds(1.0f);

        SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveActivation(false);

        CinemachineFramingTransposer composer = player.cinemachineVirtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();

        composer.m_SoftZoneWidth = 1.0f;
        composer.m_SoftZoneHeight = 1.0f;
        // The soft zone and screen position are changed while the camera follows the NPC and are
        // set back to the Default constants below.
        composer.m_ScreenY = 0.6f;

        player.cinemachineVirtualCamera.Follow = transform;
        player.cinemachineVirtualCamera.LookAt = transform;
        
        talkToNpc.SetProgress = 0;
        talkToNpc.OnOffUI(true, ConversationMode.StartNpcMode);

        animator.Play("StartNPC_Talk");

        yield return new WaitUntil(() => !talkToNpc.UIEnabled);

        animator.Play("StartNPC_Idle");

        player.cinemachineVirtualCamera.Follow = player.transform;
        player.cinemachineVirtualCamera.LookAt = player.transform;

        // ScreenY goes back at once, but the soft zone stays wide for two more seconds while the
        // camera returns to the player. Movement is restored only after that.
        composer.m_ScreenY = DefaultScreenY;

        yield return new WaitForSeconds(2.0f);

        composer.m_SoftZoneWidth = DefaultSoftZoneWidth;
        composer.m_SoftZoneHeight = DefaultSoftZoneHeight;

        SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveActivation(true);

        // The lobby NPC's collection entry is unlocked and confirmed together, and only when it is
        // not unlocked yet.
        if(!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.NPC, (int)Researcher.Lobby))
        {
            SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.NPC, (int)Researcher.Lobby, true);
            SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.NPC, (int)Researcher.Lobby, true);
        }
    }
}
