/*
 * Fades the screen in, then loads a scene after a set time or when a video ends. Only the trigger
 * matching loadType is armed in Awake. LoadScene runs once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Video;

public class TimerLoadScene : MonoBehaviour
{
    [Header("LoadScene")]
    [SerializeField]
    private SceneMode sceneMode;

    [SerializeField]
    private int sceneIndex;

    [Header("LoadType")]
    [SerializeField]
    private LoadType loadType;

    [SerializeField]
    private VideoPlayer videoPlayer;

    [SerializeField]
    private float m_Time;

    private float timer;

    private bool isSceneLoading;

    private void Awake()
    {
        SingletonBehaviour<GameManager>.Instance.SceneFadeOut();

        CheckTime();

        CheckVideoPlayer();
    }

    private void CheckTime() // 시간 체크
    {
        if (loadType != LoadType.Time || m_Time < 0f) return;

        // Tweens timer from 0 to m_Time over m_Time seconds, so with m_Time 3 the scene loads
        // after 3 seconds.
        DOTween.To(() => timer, x => timer = x, m_Time, m_Time).OnComplete(LoadScene);
    }

    private void CheckVideoPlayer() // 비디오 체크
    {
        if (loadType != LoadType.VideoPlayer || videoPlayer == null) return;

        videoPlayer.loopPointReached += (value) => LoadScene();
    }

    public void LoadScene()
    {
        // Whichever trigger fires first wins, and later calls are ignored.
        if (isSceneLoading) return;

        isSceneLoading = true;

        SingletonBehaviour<GameManager>.Instance.SceneFadeIn(sceneMode, sceneIndex);
    }

    public enum LoadType
    {
        None,
        Time,
        VideoPlayer,
    }
}
