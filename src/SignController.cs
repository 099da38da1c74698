/*
 * Opens the shared talk UI in SignMode, starting at progress 0, and returns true; while
 * GameManager reports a scene fade it does nothing and returns false.
 */
using UnityEngine;

public class SignController : MonoBehaviour, IInteractable
{
    [Header("Sprites")]
    [SerializeField] private SpriteRenderer[] spriteRenderers;

    public InteractorType GetInteractorType => InteractorType.Default;
    public int GetInteractorIndex => 0;
    public int GetWeaponGrade => 0;
    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    public bool Interact()
    {
        // 만약 페이드 아웃 중이면 return false
        if (SingletonBehaviour<GameManager>.Instance.IsSceneFadeIn) return false;

        SingletonBehaviour<UIManager>.Instance.talkToNpc.SetProgress = 0;
        SingletonBehaviour<UIManager>.Instance.talkToNpc.OnOffUI(true, ConversationMode.SignMode);
        return true;
    }
}
