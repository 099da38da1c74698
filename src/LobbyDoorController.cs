/*
 * Keeps a wall closed until the FacilityManagement count from LoadAIXMLFile reaches 2, then opens
 * it with a notification and a sound. If the count is already 2 or more at Awake, the animator is
 * left as it is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyDoorController : MonoBehaviour
{
    [SerializeField]
    Animator wallAnimator;

    [SerializeField]
    AudioController audioController;

    void Awake()
    {
        if(SingletonBehaviour<GameManager>.Instance.LoadAIXMLFile(AIType.FacilityManagement) < 2)
        {
            wallAnimator.SetBool("IsOpen", false);
            StartCoroutine(CheckNPCCount());
        }
    }

    IEnumerator CheckNPCCount()
    {
        // Polls the count every frame until it is at least 2.
        yield return new WaitUntil(() => SingletonBehaviour<GameManager>.Instance.LoadAIXMLFile(AIType.FacilityManagement) >= 2);

        UIManager.Instance.notificationUI.ShutterText();
        wallAnimator.SetBool("IsOpen", true);
        audioController.PlayAudio(true);
    }
}
