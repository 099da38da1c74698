/*
 * Lets a pickup apply a healing, barrier or money effect when a collider tagged "Player" touches
 * it, then hands the object back to its pool through returnObject. Awake caches the player and the
 * Rigidbody2D on the parent, and Start fetches the UI particle controller, so pickups depend on
 * Start having run. Every frame the parent body's velocity is capped. ActivateItem returns false
 * when nothing could be applied, such as health or barrier already being full, and the item then
 * stays in the scene to be picked up later.
 */
using DG.Tweening;
using UnityEngine;

public class ConsumableItemObject : MonoBehaviour
{
    [SerializeField] private AudioController healAudio;
    [SerializeField] private AudioController barrierAudio;
    [SerializeField] private AudioController moneyAudio;
    [SerializeField] private ReturnObject returnObject;       // 풀로 반환 관리용 컴포넌트
    [SerializeField] private ConsumableItemType itemType;     // 소비 아이템 종류 (포션, 배리어, 코인)
    [SerializeField] private float value;                     // 올라갈 정도

    private enum ConsumableItemType
    {
        HealthPotion,
        BarrierPotion,
        Money
    }

    private Player player;
    private ParticleUIController particleUIController;
    private Rigidbody2D dynamicRig2D;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        // The physics body sits on the parent object, so this component must be a child of an
        // object that has a Rigidbody2D.
        dynamicRig2D = transform.parent.GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        particleUIController = SingletonBehaviour<UIManager>.Instance.particleUI.GetComponent<ParticleUIController>();     // UI Particle 매니저
    }

    private void OnDisable()
    {
        // Kills DOTween tweens that target the parent rigidbody without completing them (the false
        // argument).
        DOTween.Kill(dynamicRig2D, false);
    }

    private void Update()
    {
        LimitVelocity();
    }

    /// <summary>
    /// 먹었을 경우 동작
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The && short-circuits, so ActivateItem runs only for the player, and the item returns to
        // the pool only when its effect was actually applied.
        if (other.gameObject.CompareTag("Player") && ActivateItem())
        {
            returnObject.Return();
        }
    }

    /// <summary>
    /// 아이템의 속도 제한
    /// </summary>
    private void LimitVelocity()
    {
        // X is clamped to [-3, 3]. Y uses its own value as the upper bound, so falling speed is
        // capped at 4 while rising is not limited. Example: (5, -7) becomes (3, -4), and (0, 6)
        // stays (0, 6).
        dynamicRig2D.velocity = new Vector2(
            Mathf.Clamp(dynamicRig2D.velocity.x, -3, 3),
            Mathf.Clamp(dynamicRig2D.velocity.y, -4, dynamicRig2D.velocity.y));
    }

    private bool ActivateItem()
    {
        switch (itemType)
        {
            case ConsumableItemType.HealthPotion:
                // With the health-to-barrier conversion and barrier potions both enabled, a health
                // potion fills the barrier instead. If the barrier is already full, it falls
                // through to the normal healing branch.
                if (SingletonBehaviour<EquipmentManager>.Instance.Ability.Consumables.HealthToBarrier &&
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Consumables.IsBarrierPotion &&
                    player.Barrier < player.maxBarrier)
                {
                    barrierAudio.PlayAudio(isForced:true);
                    SingletonBehaviour<EquipmentManager>.Instance.ArmorDevice.ChangeBarrier(value);
                    particleUIController.CreateShieldParticleRoot(transform.position);
                    return true;
                }
                else if (SingletonBehaviour<EquipmentManager>.Instance.Ability.Consumables.IsHealthPotion && player.Health < player.MaxHealth)
                {
                    healAudio.PlayAudio(isForced:true);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.SetDynamicHP(value);
                    particleUIController.CreateHpParticleRoot(transform.position);
                    return true;
                }
                else
                {
                    // Returning false keeps the potion in the world instead of spending it on a
                    // player who is already full.
                    return false;
                }

            case ConsumableItemType.BarrierPotion:
                // This mirrors the health potion case. With the barrier-to-health conversion and
                // health potions enabled, a barrier potion heals while health is below maximum.
                // Otherwise it tries the barrier.
                if (SingletonBehaviour<EquipmentManager>.Instance.Ability.Consumables.BarrierToHealth &&
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Consumables.IsHealthPotion &&
                    player.Health < player.MaxHealth)
                {
                    healAudio.PlayAudio(isForced: true);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.SetDynamicHP(value);
                    particleUIController.CreateHpParticleRoot(transform.position);
                    return true;
                }
                else if (SingletonBehaviour<EquipmentManager>.Instance.Ability.Consumables.IsBarrierPotion &&
                         player.Barrier < player.maxBarrier)
                {
                    barrierAudio.PlayAudio(isForced: true);
                    SingletonBehaviour<EquipmentManager>.Instance.ArmorDevice.ChangeBarrier(value);
                    particleUIController.CreateShieldParticleRoot(transform.position);
                    return true;
                }
                else
                {
                    return false;
                }


            // Money has no condition, so it is always consumed. The amount is cast to int, so a
            // value of 2.9 gives 2.
            case ConsumableItemType.Money:
                moneyAudio.PlayAudio(isForced:true);
                particleUIController.CreateGoldParticleRoot(transform.position, (int)value);
                return true;

            default:
                return false;
        }
    }
}
