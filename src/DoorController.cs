/*
 * Moves the player to a paired door when interacted with. Interact only raises a flag. A coroutine
 * started in OnEnable waits for that flag, fades the hall to black and changes the background
 * music by the chosen mode. Once the fade completes it teleports the player, fades back in, and
 * can activate an object or start the first shop NPC. The flag is cleared only after the whole
 * sequence, so the loop then waits for the next interaction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using DG.Tweening;

/// <summary> 상호작용 되는 워프 효과 블럭 </summary>
public class DoorController : MonoBehaviour, IInteractable
{
    /// <summary>
    /// Chooses the music change: None leaves the music alone, while Default and Custom call
    /// different AudioManager fades before and after the teleport.
    /// </summary>
    public enum BGMLoadType
    {
        None,
        Default,
        Custom,
    }

    [SerializeField]
    Transform targetDoor;
    [SerializeField]
    GameObject activateObject; 

    public InteractorType GetInteractorType => InteractorType.Default;
    public int GetInteractorIndex => 0;

    [SerializeField]
    SpriteRenderer[] spriteRenderers;
    public int GetWeaponGrade => 0;
    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    [Header("BGM")]
    [SerializeField]
    BGMLoadType bGMLoadType;
    [SerializeField]
    AssetReference mainBGM;
    [SerializeField]
    AssetReference environmentBGM;

    [Header("ShopOnly")]
    [SerializeField]
    bool isShopEnter;
    [SerializeField]
    AddressableGoldNPCSpawner npcSpawner;

    GameObject player;
    Rigidbody2D playerRig2D;

    bool isChangeRoom;

    AudioController audioController;


    /// <summary>
    /// Expects an object tagged Player that carries a Rigidbody2D, and an AudioController on this
    /// same object.
    /// </summary>
    void Awake()
    {
        player = GameObject.FindWithTag("Player");
        playerRig2D = player.GetComponent<Rigidbody2D>();

        audioController = GetComponent<AudioController>();
    }

    void OnEnable()
    {
        StartCoroutine(ChangeRoom());
    }

    public bool Interact()
    {
        // Refused while GameManager reports HallFadeIn, returning false so the caller knows
        // nothing happened.
        if (!SingletonBehaviour<GameManager>.Instance.HallFadeIn)
        {
            audioController.PlayAudio(true);    // 워프 효과음 플레이
            isChangeRoom = true;
            return true;
        }

        return false;
    }

    IEnumerator ChangeRoom()
    {
        while (true)
        {
            yield return new WaitUntil(() => isChangeRoom == true);

            SingletonBehaviour<GameManager>.Instance.HallFade(true, 0.25f, Color.black);

            if (bGMLoadType == BGMLoadType.Default)
                SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM(0.25f);
            else if (bGMLoadType == BGMLoadType.Custom)
                SingletonBehaviour<AudioManager>.Instance.FadeBGM(0.25f, true);

            yield return new WaitUntil(() => SingletonBehaviour<GameManager>.Instance.HallFadeInComplete == true);  // 서서히 사라지기 끝나면

            if (bGMLoadType == BGMLoadType.Default)
                SingletonBehaviour<AudioManager>.Instance.FadeBGM(0.3f, false);
            else if (bGMLoadType == BGMLoadType.Custom)
            {
                SingletonBehaviour<AudioManager>.Instance.FadeOutSecondBGM(0.3f, mainBGM, environmentBGM);
            }

            // Stops DOTween tweens on the player's rigidbody so none keeps moving the player after
            // the jump to the target door.
            playerRig2D.DOKill();
            player.transform.position = targetDoor.position;

            SingletonBehaviour<GameManager>.Instance.HallFade(false, 0.35f, Color.black);

            if (activateObject != null)
                activateObject.SetActive(true);

            // The shop's first NPC starts only when the Shop count read by LoadAIXMLFile is zero
            // or less.
            if (isShopEnter && npcSpawner != null && SingletonBehaviour<GameManager>.Instance.LoadAIXMLFile(AIType.Shop) <= 0)
            {
                npcSpawner.StartFirstNPC();
            }

            isChangeRoom = false;
        }
    }
}
