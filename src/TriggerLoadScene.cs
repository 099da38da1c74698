/*
 * Loads a configured scene when a Player-tagged collider enters this 2D trigger. Audio, the
 * optional stage increment and the fade run only once per instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TriggerLoadScene : MonoBehaviour
{
    [Header("Stage")]
    [SerializeField]
    private SceneMode sceneMode;

    [SerializeField]
    private int sceneNumber;

    [SerializeField]
    private bool isUpdateStage;

    [Header("Audio")]
    [SerializeField]
    private AudioController audioController;

    private bool isSceneLoad;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The isSceneLoad guard stops repeated entries from firing a second load.
        if (other.gameObject.CompareTag("Player") && !isSceneLoad)
        {
            isSceneLoad = true;

            audioController.PlayAudio(true);

            if (isUpdateStage)
                SingletonBehaviour<GameManager>.Instance.SceneLevel++;

            SingletonBehaviour<GameManager>.Instance.SceneFadeIn(sceneMode, sceneNumber);
        }
    }
}
