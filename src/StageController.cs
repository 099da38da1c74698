/*
 * Prepares a freshly loaded stage for the Player found by tag. Start runs five steps in order:
 * level reset, spawn placement, camera binding, fade-out and battle UI hiding. Every step except
 * camera binding is gated by its own inspector flag. Camera binding always runs, handing this
 * scene's virtual camera and zoom to the player.
 */
using Cinemachine;
using UnityEngine;

public class StageController : MonoBehaviour
{
    [Header("Stage")]
    [SerializeField]
    private bool isResetStage;

    [Header("Fade Out")]
    [SerializeField]
    private bool isFadeOut;

    [Header("BattleUI")]
    [SerializeField]
    private bool disableBattleUI;

    [Header("Player MovePosition")]
    [SerializeField]
    private bool isMovePosition;

    [SerializeField]
    private Vector2 startPosition;

    [Header("CinemachineVirtualCamera")]
    [SerializeField]
    private CinemachineVirtualCamera cinemachine;

    [SerializeField]
    private CinemachineFollowZoom cinemachineFollow;

    private void Start()
    {
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();

        Rigidbody2D rig2D = player.gameObject.GetComponent<Rigidbody2D>();

        ResetStage();
        SetStartPosition(rig2D);
        SetCinemachine(player);
        FadeOutScene();
        DisableBattleUI();
    }

    private void SetStartPosition(Rigidbody2D rig2D) // 시작위치 셋팅
    {
        if (!isMovePosition) return;

        // Clearing velocity first stops momentum from the previous scene carrying the player off
        // the start point.
        rig2D.velocity = Vector2.zero;

        rig2D.transform.position = startPosition;
    }

    private void FadeOutScene() // 화면 바로 밝게 하기
    {
        if (!isFadeOut) return;

        SingletonBehaviour<GameManager>.Instance.SceneFadeOut();
    }

    private void SetCinemachine(Player player) // 시네머신 연동
    {
        player.cinemachineFollowZoom = cinemachineFollow;
        player.cinemachineVirtualCamera = cinemachine;

        cinemachine.Follow = player.transform;
        cinemachine.LookAt = player.transform;
        // Marking the previous state invalid makes the camera cut to the player instead of
        // blending from its old position.
        cinemachine.PreviousStateIsValid = false;

        SingletonBehaviour<EquipmentManager>.Instance.Ability.Consumables.SetVerticalFOV(0);
    }

    private void ResetStage() // 스테이지 초기화
    {
        if (!isResetStage) return;

        // The stage counter returns to 0, the value that InteractiveLoadScene and TriggerLoadScene
        // raise by one per stage.
        SingletonBehaviour<GameManager>.Instance.SceneLevel = 0;
    }

    private void DisableBattleUI() // 회복, 스테이지 모드 Off
    {
        if (!disableBattleUI) return;

        SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(false, false);
        SingletonBehaviour<UIManager>.Instance.moneyUI.OnOffUI(false, false);
    }
}
