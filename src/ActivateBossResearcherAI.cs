/*
 * Starts the boss intro when the scene begins. If
 * GameManager.LoadResearcherXMLFile(Researcher.Boss) returns true, the intro plays after a
 * one-second delay. Otherwise the talk UI opens in stage-two mode at progress 1, and the intro
 * waits until that UI is closed. The talk UI reference is cached in Awake so that Start can use
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateBossResearcherAI : MonoBehaviour
{
    private TalkToNpc talkToNpc;

    [SerializeField]
    private GameObject bossPhase_1;

    private void Awake()
    {
        talkToNpc = UIManager.Instance.talkToNpc;
    }

    private void Start()
    {
        ActivateUI();
    }

    private void ActivateUI()
    {
        if(GameManager.Instance.LoadResearcherXMLFile(Researcher.Boss) == true)
        {
            StartCoroutine(Test());
        }
        else
        {
            talkToNpc.SetProgress = 1;
            talkToNpc.OnOffUI(true, ConversationMode.StageTwoMode);

            StartCoroutine(CheckEnabledUI());
        }
    }

    private IEnumerator Test()
    {
        yield return new WaitForSeconds(1.0f);
        bossPhase_1.GetComponent<AniCtrlScriptRsrch1st>().StartIntro();
    }

    private IEnumerator CheckEnabledUI()
    {
        // Checked every frame, so the intro cannot start while the conversation is still shown.
        yield return new WaitUntil(() => talkToNpc.UIEnabled == false);
        
        bossPhase_1.GetComponent<AniCtrlScriptRsrch1st>().StartIntro();
    }
}
