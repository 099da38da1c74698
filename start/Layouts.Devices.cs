using System;
using StandIn;
using UnityEngine;
using UnityEngine.AddressableAssets;

public static partial class Layouts
{
    /// <summary>The upward device prefabs, by index in EquipmentManager's list (index 0 is the default).</summary>
    public static readonly UpwardType[] UpwardDevices = { UpwardType.Physics, UpwardType.Position, UpwardType.Fly, UpwardType.Warp };

    /// <summary>The dash device prefabs, by index in EquipmentManager's list (index 0 is the default).</summary>
    public static readonly DashType[] DashDevices =
    {
        DashType.Position, DashType.Physics, DashType.Teleport, DashType.IncreaseSpeed, DashType.UpwardCountPlus, DashType.MassChange,
    };

    /// <summary>
    /// The weapon prefabs, by index in EquipmentManager's list (index 0 is the default): one of each
    /// firing mode, the other reload types, the explosive one, the one with EquipmentOptions and one
    /// with each Option_* (WeaponDevicePrefab builds them).
    /// </summary>
    public static readonly string[] WeaponDevices =
    {
        "Auto", "SemiAuto", "Charging", "FullCharging", "FullChargingAuto", "ReloadCharging", "Automatic", "EverySecond",
        "Infinity", "Explosive", "EquipmentOptions", "BackStreet", "DashCrash", "Expert", "Overemission",
        "RangePerChargingGauge", "Recycle", "SevenStar", "SoulFlame",
    };

    /// <summary>The shield prefabs, by index in EquipmentManager's list (index 0 is the default; ShieldDevicePrefab builds them).</summary>
    public static readonly string[] ShieldDevices = { "Forward", "Center", "Back", "Mouse", "Mount", "MountAddForce", "RangeAttack", "Magnetic" };

    /// <summary>The dash prefabs: the dash types, then (index DashDevices.Length) the default dash with RangeAttack on its trail.</summary>
    public static int DashCount => DashDevices.Length + 1;

    public static string WeaponKey(int _index) => "Weapon" + _index;
    public static string UpwardKey(int _index) => "Upward" + _index;
    public static string DashKey(int _index) => "Dash" + _index;
    public static string ShieldKey(int _index) => "Shield" + _index;

    /// <summary>Every key the game asks ObjectPoolManager for.</summary>
    private static readonly string[] PoolKeys =
    {
        "Bullet", "BulletExplosion", "BulletHit", "BulletWallHit", "ThroughHit", "DisasterHit", "DisasterThroughHit",
        "CriticalDamageUI", "NormalDamageUI", "TrueDamageUI", "CurseBoomEffect", "CurseEffect", "NoticeEffect",
        "DashCrash", "DashWave", "DeathEffect", "Dust", "WallJump", "Shield", "ShieldBullet", "ShieldProjectile",
        "UpwardStart", "UpwardEnd", "DamageUI", "HealthPotion", "BarrierPotion", "SmallMoney", "MiddleMoney", "BigMoney",
        "TurretBullet",
    };

    /// <summary>The pools whose effect the scene itself gives (the devices give the others when loaded).</summary>
    private static readonly string[] ScenePooledEffects = { "Dust", "WallJump" };

    /// <summary>
    /// The pools whose prefab looks for the player when it wakes: they start empty and make their
    /// first object when it is asked for, once the player is there.
    /// </summary>
    private static readonly string[] PlayerBoundPools = { "DashCrash" };

    private static HostScene devicePrefabsScene;

    /// <summary>
    /// Builds the device prefabs (in the prefab scene) and registers them with the catalog under the
    /// keys of EquipmentManager's asset references.
    /// </summary>
    private static void RegisterDevicePrefabs()
    {
        // Once per world: the prefab scene is new after each Host.Reset.
        if (devicePrefabsScene == Host.PrefabScene)
            return;
        devicePrefabsScene = Host.PrefabScene;
        InPrefabScene(() =>
        {
            for (int i = 0; i < WeaponDevices.Length; i++)
                Catalog.RegisterPrefab(WeaponKey(i), WeaponDevicePrefab(WeaponDevices[i]));
            for (int i = 0; i < UpwardDevices.Length; i++)
                Catalog.RegisterPrefab(UpwardKey(i), UpwardPrefab(UpwardDevices[i]));
            for (int i = 0; i < DashDevices.Length; i++)
                Catalog.RegisterPrefab(DashKey(i), DashPrefab(DashDevices[i]));
            Catalog.RegisterPrefab(DashKey(DashDevices.Length), RangeDashVariant());
            for (int i = 0; i < ShieldDevices.Length; i++)
                Catalog.RegisterPrefab(ShieldKey(i), ShieldDevicePrefab(ShieldDevices[i]));
        });
    }

    /// <summary>A blank pooled effect: ReturnObject gives it back once its clip has played.</summary>
    private static GameObject EffectPrefab(string _name, float _length = 0.3f)
    {
        GameObject effect = Object(_name);
        Animator animator = effect.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController().AddState("Play", _length);
        ReturnObject returnObject = effect.AddComponent<ReturnObject>()
            .Set("poolingObject", effect)
            .Set("anim", animator);
        SetEnum(returnObject, "returnType", "Animation");
        effect.SetActive(true);
        return effect;
    }

    private static GameObject UpwardPrefab(UpwardType _type)
    {
        GameObject device = Object("Upward" + _type);
        device.AddComponent<Upward>()
            .Set("upwardType", _type)
            .Set("upwardEffectStart", EffectPrefab("UpwardStart"))
            .Set("upwardEffectEnd", EffectPrefab("UpwardEnd"))
            .Set("upwardPower", _type == UpwardType.Position || _type == UpwardType.Warp ? 3f : _type == UpwardType.Fly ? 40f : 14f)
            .Set("maxFlyPower", 5f)
            .Set("multiplyUpwardCount", 1)
            .Set("upwardTime", _type == UpwardType.Fly ? 1f : 0.25f)
            .Set("cooldownTime", 1f);

        // Physics spawns the pooled UpwardStart; the others show their own effects (children) and play
        // their delay particles.
        var delayEffects = new ParticleSystem[0];
        if (_type != UpwardType.Physics)
        {
            delayEffects = new ParticleSystem[2];
            for (int i = 0; i < 2; i++)
            {
                delayEffects[i] = Object(i == 0 ? "Effect" : "Point", device.transform).AddComponent<ParticleSystem>();
                ParticleSystem.MainModule main = delayEffects[i].main;
                main.playOnAwake = false;
            }
        }
        device.AddComponent<TypeOfUpward>().Set("delayEffects", delayEffects);
        device.AddComponent<DetectUpward>();
        device.SetActive(true);
        return device;
    }

    private static GameObject DashPrefab(DashType _type)
    {
        GameObject device = Object("Dash" + _type);
        device.AddComponent<Dash>()
            .Set("dashType", _type)
            .Set("dashEffectWave", EffectPrefab("DashWave"))
            .Set("dashPower", _type == DashType.IncreaseSpeed ? 0.5f : _type == DashType.Physics ? 14f : 4f)
            .Set("maxDashCount", 1)
            .Set("dashTime", _type == DashType.IncreaseSpeed ? 2f : 0.2f)
            .Set("cooldownTime", 1f);
        // The trail (0) and the teleport mark (1).
        Object("Trail", device.transform);
        Object("Mark", device.transform);
        device.AddComponent<TypeOfDash>();
        device.AddComponent<CooldownTime>();
        device.SetActive(true);
        return device;
    }

    /// <summary>
    /// The default (Position) dash with RangeAttack on its trail (in the prefab scene): while the
    /// trail is out, the path the player dashes along hits each monster on it once for 1.5 times
    /// the player's damage, and each one hit takes a second off the dash's cooldown.
    /// </summary>
    private static GameObject RangeDashVariant()
    {
        return InPrefabScene(() =>
        {
            GameObject device = DashPrefab(DashType.Position);
            device.transform.GetChild(0).gameObject.AddComponent<RangeAttack>()
                .Set("layerMask", (LayerMask)Mask("Monster", "Enemy"))
                .Set("damage", 1.5f)
                .Set("radius", 0.5f)
                .Set("isDashCoolDown", true);
            return device;
        });
    }

    /// <summary>
    /// Where other layouts give the prefab of a pool the scene fills from the start (built in the prefab
    /// scene; each pooled prefab carries ReturnObject).
    /// </summary>
    static partial void PoolPrefab(string _key, ref GameObject _prefab);

    /// <summary>ObjectPoolManager with one pool per key; each pool registers itself when it starts.</summary>
    private static void Pools()
    {
        GameObject manager = Object("ObjectPoolManager");
        manager.AddComponent<ObjectPoolManager>();
        foreach (string key in PoolKeys)
        {
            GameObject pooled = InPrefabScene(() =>
            {
                GameObject made = Array.IndexOf(ScenePooledEffects, key) >= 0 ? EffectPrefab(key) : null;
                PoolPrefab(key, ref made);
                return made;
            });
            GameObject[] prefab = pooled != null ? new[] { pooled } : new GameObject[0];
            Object(key, manager.transform).AddComponent<ObjectPool>()
                .Set("prefab", prefab)
                .Set("prefabAmount", Array.IndexOf(PlayerBoundPools, key) >= 0 ? 0 : 1)
                .Set("key", key)
                .Set("isAwake", true)
                .gameObject.SetActive(true);
        }
        manager.SetActive(true);
    }
}
