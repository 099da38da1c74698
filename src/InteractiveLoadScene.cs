/*
 * Scene exit the player interacts with to fade into a configured scene. When a boss is assigned,
 * the exit starts hidden and reappears through the boss's after-death callbacks. Interact works
 * once per instance: it plays audio, optionally advances the stage level, then asks GameManager to
 * fade in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InteractiveLoadScene : MonoBehaviour, IInteractable
{
    [Header("Stage")]
    [SerializeField]
    private SceneMode sceneMode;

    [SerializeField]
    private int sceneIndex;

    [SerializeField]
    private bool isUpdateStage;

    [Header("Boss")]
    [SerializeField]
    private MonsterController monsterController;

    [Header("Sprite")]
    [SerializeField]
    private SpriteRenderer[] spriteRenderers;

    [Header("Audio")]
    [SerializeField]
    private AudioController audioController;

    private bool isSceneLoad;

    public InteractorType GetInteractorType => InteractorType.Default;

    public int GetInteractorIndex => 0;

    public int GetWeaponGrade => 0;

    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    public SceneMode SceneMode { get => sceneMode; set => sceneMode = value; }

    public int SceneIndex { get => sceneIndex; set => sceneIndex = value; }

    private void Awake()
    {
        if (monsterController != null)
        {
            gameObject.SetActive(false);

            // The closure reactivates this object when the boss's death callbacks run, so the exit
            // only shows after the kill.
            this.monsterController.refCollector.funcsRunAfterDeath += () =>
            {
                gameObject.SetActive(true);
            };
        }
    }

    public bool Interact()
    {
        // Later calls return false without replaying audio or raising SceneLevel again.
        if (isSceneLoad) return false;

        isSceneLoad = true;

        audioController.PlayAudio(true);

        if (isUpdateStage)
            SingletonBehaviour<GameManager>.Instance.SceneLevel++;

        SingletonBehaviour<GameManager>.Instance.SceneFadeIn(sceneMode, sceneIndex);

        return true;
    }
}
