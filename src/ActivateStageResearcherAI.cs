/*
 * Plays a one-time introductory conversation for the stage researcher when saved progress says it
 * has not been seen yet. Start checks the save and launches the FirstNPC coroutine. That coroutine
 * waits for the scene fade, shows the researcher and locks player movement. It points the camera
 * at this object and opens the dialogue. Once the dialogue closes, it hides the researcher and
 * puts the camera and movement back in stages.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;

public class ActivateStageResearcherAI : MonoBehaviour
{
    private TalkToNpc talkToNpc;

    [SerializeField] private GameObject researcherObject;

    private Player player;

    private const float DefaultSoftZoneWidth = 0.03f;
    private const float DefaultSoftZoneHeight = 0.106f;
    private const float DefaultScreenY = 0.5f;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void Start()
    {
        talkToNpc = SingletonBehaviour<UIManager>.Instance.talkToNpc;

        // A false result means the stage researcher has not been met yet, so only then does the
        // intro run.
        if(!SingletonBehaviour<GameManager>.Instance.LoadResearcherXMLFile(Researcher.Stage))
            StartCoroutine(FirstNPC());
    }

    private IEnumerator FirstNPC()
    {
        yield return new WaitUntil(() => !SingletonBehaviour<GameManager>.Instance.IsSceneFadeIn);

        researcherObject.SetActive(true);

        SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveActivation(false);

        CinemachineFramingTransposer composer = player.cinemachineVirtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();

        // A soft zone of 1.0 covers the whole screen, and ScreenY 0.6 moves the framing point.
        // Both are set back to the Default constants at the end of FirstNPC.
        composer.m_SoftZoneWidth = 1.0f;
        composer.m_SoftZoneHeight = 1.0f;
        composer.m_ScreenY = 0.6f;

        player.cinemachineVirtualCamera.Follow = transform;
        player.cinemachineVirtualCamera.LookAt = transform;
        
        talkToNpc.SetProgress = 0;
        talkToNpc.OnOffUI(true, ConversationMode.StageTwoMode);

        // The coroutine holds here for the whole conversation and resumes the frame after
        // talkToNpc reports its UI closed.
        yield return new WaitUntil(() => !talkToNpc.UIEnabled);

        researcherObject.SetActive(false);

        player.cinemachineVirtualCamera.Follow = player.transform;
        player.cinemachineVirtualCamera.LookAt = player.transform;

        composer.m_ScreenY = DefaultScreenY;

        // ScreenY is restored at once, but the soft zone stays wide for two more seconds while the
        // camera moves back to the player. Movement is only re-enabled after that.
        yield return new WaitForSeconds(2.0f);

        composer.m_SoftZoneWidth = DefaultSoftZoneWidth;
        composer.m_SoftZoneHeight = DefaultSoftZoneHeight;

        SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveActivation(true);
    }
}
