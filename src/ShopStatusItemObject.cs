/*
 * Applies one purchased stat bonus to the player once, in Start after Awake has found the player,
 * then releases or destroys itself.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class ShopStatusItemObject : MonoBehaviour
{
    public ShopStatus shopStatus;
    public enum ShopStatus
    {
        Damage = 0,
        Resistance = 1,
        MoveSpeed = 2,
        UpwardCount = 3,
        IncreaseHealth = 4,
    }

    private Player player;
    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    void Start()
    {
        Activate();
    }

    private void Activate()
    {
        switch (shopStatus)
        {
            case ShopStatus.Damage:
                // Amplifiers are added to, so two Damage purchases add 0.2 in total.
                player.amplifyDamage += (0.1f);
                break;
            case ShopStatus.Resistance:
                player.amplifyResistance += (0.03f);
                break;
            case ShopStatus.MoveSpeed:
                player.amplifyMoveSpeed += (0.1f);
                break;
            case ShopStatus.UpwardCount:
                // The null-conditional skips the whole chain when no EquipmentManager instance
                // exists.
                SingletonBehaviour<EquipmentManager>.Instance?.Ability.Upward.SetMaxUpwardCount(1);
                break;
            case ShopStatus.IncreaseHealth:
                // Grants a third of the current max health, for example 99 when MaxHealth is 300.
                SingletonBehaviour<EquipmentManager>.Instance?.Ability.Armor.SetDynamicHP(player.MaxHealth * 0.33f);
                break;
        }

        Destroy();
    }

    private void Destroy()
    {
        // Falls back to Object.Destroy when the object was not created through Addressables.
        if (!Addressables.ReleaseInstance(gameObject))
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
