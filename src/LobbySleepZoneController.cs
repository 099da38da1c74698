using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Seats the player on this rest spot, switches input to the RIO map and hides equipment until an
/// RIO activate or quit action fires.
/// </summary>
public class LobbySleepZoneController : MonoBehaviour, IInteractable
{
    [SerializeField] SpriteRenderer[] spriteRenderers;
    [SerializeField] Animator animator;
    [SerializeField] Collider2D floorCol2D; // ¹Ù´Ú ÄÝ¶óÀÌ´õ

    Player player; // ÇÃ·¹ÀÌ¾î
    Rigidbody2D playerRig2D; // ÇÃ·¹ÀÌ¾î Rigidbody2D
    Collider2D playerCol2D; // ÇÃ·¹ÀÌ¾î Collider2D
    CheckLayer checkLayer;

    bool isActivate; // È°¼ºÈ­ ¿©ºÎ

    public InteractorType GetInteractorType => InteractorType.Default;
    public int GetInteractorIndex => 0;

    public int GetWeaponGrade => 0;

    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    private void Awake()
    {
        GameObject playerObejct = GameObject.FindWithTag("Player");
        player = playerObejct.GetComponent<Player>();
        playerRig2D = playerObejct.GetComponent<Rigidbody2D>();
        playerCol2D = playerObejct.GetComponent<Collider2D>();
        checkLayer = playerObejct.GetComponent<CheckLayer>();
    }

    public bool Interact()
    {
        // À¯ÀÌ ½ÃÀÛ
        Activate();

        return true;
    }

    void Activate()
    {
        ///////////////////////////////////////////////
        // À¯ÀÌ¿ë ÀÔ·Â ×¼ÇÀÇ È°¼ºÈ­
        // UI¿ë ÀÔ·Â ×¼ÇÀÇ ºñÈ°¼ºÈ­
        SingletonBehaviour<InputManager>.Instance.GetInput.Player.Disable();
        // Disabling the Player map before enabling RIO keeps movement input from running while
        // seated.
        SingletonBehaviour<InputManager>.Instance.GetInput.RIO.Enable();
        ///////////////////////////////////////////////
        // Àåºñ ºñÈ°¼ºÈ­
        SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(false);
        ///////////////////////////////////////////////
        // ÇÃ·¹ÀÌ¾î ÀÔ·Â ¸·¾Æ³õ±â
        SingletonBehaviour<InputManager>.Instance.IsInputPlayer = false;
        ///////////////////////////////////////////////
        // Á¾·á ÀÌº¥Æ®¸¦ Ãß°¡ÇÏ°í
        // ÇÃ·¹ÀÌ¾î ¿òÁ÷ÀÓ¿¡ ÇÊ¿äÇÑ °ÍµéÀ» ÀáÀÔ½ÃÅ´
        playerRig2D.velocity = Vector3.zero;

        // ÆÐÅÃ °¡·Î¹üÀ§ = ¹Ù´Ú ÄÝ¶óÀÌ´õ Áß½É°ª + ÇÃ·¹ÀÌ¾î ÄÝ¶óÀÌ´õ ¸·ÂûÁÙ±æÀÌ - ÄÝ¶óÀÌ´õ¿¡ ³»°¡ ¼³Á¤ÇÑ offset + ÀÓÀÇÀÇ ¼öÄ¡(70%)
        float sitBottomPosY = floorCol2D.bounds.center.y + playerCol2D.bounds.extents.y - playerCol2D.offset.y + checkLayer.rayDistance * 0.7f;
        // ÇÃ·¹ÀÌ¾î ¿ÍÀÌµ¿(ÆíÀÇ¸¦ À§ÇØ ¹Ù´Ú ÄÝ¶óÀÌ´õÀÇ Áß½É)
        player.transform.position = new Vector3 (floorCol2D.bounds.center.x, sitBottomPosY, 0);
        // ¾÷µ¥ÀÌÆ®
        animator.SetBool("Activate", true);

        // Set before subscribing so the first Deactivate callback passes its guard.
        isActivate = true;

        // ·Îºñ ½¬´× À¯´Ö¿¡¼­ıÅ÷¤Ó´Ï´Ù.
        SingletonBehaviour<InputManager>.Instance.RIOActivateAction.started += Deactivate;
        // Both actions end the rest; Deactivate removes both handlers, so one press restores
        // everything once.
        SingletonBehaviour<InputManager>.Instance.RIOQuitAction.started += Deactivate;
    }

    /// <summary>
    /// The isActivate guard makes a second callback in the same press a no-op.
    /// </summary>
    void Deactivate(InputAction.CallbackContext callbackContext)
    {
        // È°¼ºÈ­ µÇ¾îÀÖ´°¡?
        if (!isActivate)
        return;
        // ¾÷µ¥ÀÌÆ®
        animator.SetBool("Activate", false);

        isActivate = false;

        // µô·¢¹ÞÀ¸¸é ¿ø»óº¹±¸
        // UIÀÔ·ÂÀ» ºñÈ°¼ºÈ­ÇÏ°í
        // FlightÀÔ·Â ¸Ê¾Æ³õ±â
        SingletonBehaviour<InputManager>.Instance.GetInput.Player.Enable();
        SingletonBehaviour<InputManager>.Instance.GetInput.RIO.Disable();
        // Àåºñ È°¼ºÈ­
        SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(true);
        // ÇÃ·¹ÀÌ¾î ÀÔ·Â È°¼ºÈ­
        SingletonBehaviour<InputManager>.Instance.IsInputPlayer = true; // ÇÃ·¹ÀÌ¾î ÀÔ·Â È°¼ºÈ­

        // Unsubscribing here keeps handlers from piling up across repeated interactions.
        SingletonBehaviour<InputManager>.Instance.RIOActivateAction.started -= Deactivate;
        SingletonBehaviour<InputManager>.Instance.RIOQuitAction.started -= Deactivate;
    }
}
