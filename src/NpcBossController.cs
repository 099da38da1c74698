/*
 * An NPC that opens the conversation UI in Teleport mode, starting at progress 0, unless a scene
 * fade is running. The talk UI reference is taken from UIManager in Start, so Interact relies on
 * Start having run.
 */
using UnityEngine;

public class NpcBossController : MonoBehaviour, IInteractable
{
    private TalkToNpc talkToNpc;

    [Header("Sprite")]
    [SerializeField] private SpriteRenderer[] spriteRenderers;

    public InteractorType GetInteractorType => InteractorType.Default;
    public int GetInteractorIndex => 0;
    public int GetWeaponGrade => 0;
    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    private void Start()
    {
        talkToNpc = SingletonBehaviour<UIManager>.Instance.talkToNpc;
    }


    public bool Interact()
    {
        // 만약 페이드 아웃 중이면 return false
        if (SingletonBehaviour<GameManager>.Instance.IsSceneFadeIn) return false;

        talkToNpc.SetProgress = 0;
        talkToNpc.OnOffUI(true, ConversationMode.Teleport);
        return true;
    }
}
