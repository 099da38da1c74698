/*
 * Button handlers that fade into Main-mode scenes.
 */
using UnityEngine;

public class UILoadScene : MonoBehaviour
{
    public void LoadMainScene()
    {
        SingletonBehaviour<GameManager>.Instance.SceneFadeIn(SceneMode.Main, 1);
    }

    public void LoadLobbyScene()
    {
        // The first call, with an Intro count of 0 or less, saves the count as 1 and goes to index
        // 4. Every later call goes to index 3.
        if (SingletonBehaviour<GameManager>.Instance.LoadCountXMLFile(Count.Intro) <= 0)
        {
            SingletonBehaviour<GameManager>.Instance.SaveCountXMLFile(Count.Intro, 1);
            SingletonBehaviour<GameManager>.Instance.SceneFadeIn(SceneMode.Main, 4);
        }
        else
        {
            SingletonBehaviour<GameManager>.Instance.SceneFadeIn(SceneMode.Main, 3);
        }
    }
}
