/*
 * Picks the ambient dust object to show after each scene load, based on GameManager's scene mode
 * and number. The component stays subscribed to SceneLoadAfter for its whole lifetime. Each load
 * clears every entry in dusts first, then enables at most one.
 */
using UnityEngine;

public class EnvironmentDustController : MonoBehaviour
{
    [SerializeField] private GameObject[] dusts;

    private void Awake()
    {
        SingletonBehaviour<GameManager>.Instance.SceneLoadAfter += ChangeDust;
    }

    private void OnDestroy()
    {
        if(SingletonBehaviour<GameManager>.Instance != null)
        {
            // Unsubscribes only when the manager still exists, which avoids touching a null
            // instance while objects are torn down.
            SingletonBehaviour<GameManager>.Instance.SceneLoadAfter -= ChangeDust;
        }
    }
    private void ChangeDust()
    {
        Clear();
        if (SingletonBehaviour<GameManager>.Instance.SceneMode == SceneMode.Stage)
        {
            switch (SingletonBehaviour<GameManager>.Instance.SceneNumber)
            {
                // Stage scenes map in pairs: 0–1 use dusts[0], 2–3 dusts[1], 4–5 dusts[2], so
                // stage scene 3 lights dusts[1]; any other number leaves all dust off.
                case 0:
                case 1:
                    dusts[0].SetActive(true);
                    break;
                case 2:
                case 3:
                    dusts[1].SetActive(true);
                    break;
                case 4:
                case 5:
                    dusts[2].SetActive(true);
                    break;
                default:
                    Clear();
                    break;
            }
        }
        else if(SingletonBehaviour<GameManager>.Instance.SceneMode == SceneMode.Boss)
        {
            // In boss mode only scene 6 has dust, shown with dusts[3], so the array needs at least
            // four entries for this case.
            if (SingletonBehaviour<GameManager>.Instance.SceneNumber == 6)
            {
                dusts[3].SetActive(true);
            }
        }
    }

    private void Clear()
    {
        for (int i = 0; i < dusts.Length; i++)
        {
            dusts[i].SetActive(false);
        }
    }
}
