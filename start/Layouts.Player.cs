/*
 * Builds the player, its equipment manager and the UnionFactorsEdit wiring as GameObjects
 * configured in code. PlayerObject makes the player root with its body, movement components and a
 * fixed child order: the sprite first, then the Weapon, Move, Upward, Armor, Dash and Shield
 * devices. Equipment later looks those devices up by child index, so it depends on PlayerObject
 * having built them in that order. PlayerAnimatorController builds the animation controller that
 * both the sprite and every per-frame controller get, with its transitions chained by priority.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Mode = UnityEngine.RuntimeAnimatorController.ConditionMode;

public static partial class Layouts
{
    public static int Layer(string _name) => LayerMask.NameToLayer(_name);

    /// <summary>
    /// ORs one bit per named layer. For example, layers 8 and 9 give 256 | 512 = 768, and no names
    /// give 0.
    /// </summary>
    public static int Mask(params string[] _names)
    {
        int mask = 0;
        foreach (string name in _names)
            mask |= 1 << Layer(name);
        return mask;
    }

    /// <summary>
    /// The player: its sprite (first child, with the Animator the movement scripts drive), its body and
    /// the movement components on its root, and the device children that EquipmentManager fills; its
    /// parent after a ride (Player.playerParent, "PlayerParent" in the gameplay scene, which stays loaded).
    /// </summary>
    private static Player PlayerObject()
    {
        GameObject player = Object("Player", null, "Player");
        player.layer = Layer("Player");
        // A separate root object, not a child of the player, that Player receives as playerParent.
        GameObject parent = Object("PlayerParent");
        parent.SetActive(true);

        // The sprite must stay child 0. The activation loop below and Equipment's GetChild(1..6)
        // lookups both count the devices from index 1.
        GameObject sprite = Object("Sprite", player.transform);
        sprite.transform.localPosition = new Vector3(0f, -0.433f, 0f);
        SpriteRenderer spriteRenderer = sprite.AddComponent<SpriteRenderer>();
        // Each call builds a fresh controller, so the sprite's controller is not one of the six in
        // the animators array.
        sprite.AddComponent<Animator>().runtimeAnimatorController = PlayerAnimatorController();
        sprite.SetActive(true);

        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        CapsuleCollider2D collider = player.AddComponent<CapsuleCollider2D>();
        collider.size = new Vector2(0.5f, 0.8f);
        collider.offset = new Vector2(0f, -0.02f);
        player.AddComponent<AudioListener>();

        // The ground check uses Ground, PlatformGround and PlayerOnly, while WallSlide below gets
        // only Ground, so platforms never count as walls.
        player.AddComponent<CheckLayer>()
            .Set("layerMask", (LayerMask)Mask("Ground", "PlatformGround", "PlayerOnly"))
            .Set("col2D", collider)
            .Set("rayDistance", 0.1f)
            .Set("horizontalDistance", 0.02f)
            .Set("verticalDistance", 0.02f);
        // Health starts equal to defaultHealth (100), and every amplify factor starts at 1.
        Player game = player.AddComponent<Player>()
            .Set("playerSprite", spriteRenderer)
            .Set("animators", FrameAnimatorControllers())
            .Set("health", 100f)
            .Set("defaultHealth", 100f)
            .Set("amplifyHealth", 1f)
            .Set("damage", 1f)
            .Set("amplifyDamage", 1f)
            .Set("amplifyResistance", 1f)
            .Set("moveSpeed", 1f)
            .Set("amplifyMoveSpeed", 1f)
            .Set("limitFallVelocity", 15f)
            .Set("upwardCount", 1)
            .Set("playerParent", parent.transform);
        player.AddComponent<Gravity>()
            .Set("gravity", 2f)
            .Set("fallMultiplier", 2.5f)
            .Set("slideGravity", 0.3f);
        player.AddComponent<WallSlide>()
            .Set("layerMask", (LayerMask)Mask("Ground"))
            .Set("rayDistance", 0.1f)
            .Set("col2D", collider);
        player.AddComponent<WallJump>()
            .Set("horizontalPower", 6f)
            .Set("verticalPower", 10f);
        player.AddComponent<PlatformJumpOff>()
            .Set("layerMask", (LayerMask)Mask("PlatformGround"));

        // The creation order fixes the child indices: Weapon 1, Move 2, Upward 3, Armor 4, Dash 5,
        // Shield 6. Reordering these calls breaks Equipment.
        Device<Weapon>("Weapon", player.transform);
        GameObject move = Device<Move>("Move", player.transform)
            .Set("moveActivation", true)
            .Set("moveSpeed", 30f)
            .Set("maxSpeed", 6f)
            .Set("sitMultiplier", 0.5f)
            .Set("linerDrag", 10f)
            .gameObject;
        // MoveByPhysics, DetectMovement and SitDown share the Move device's object rather than the
        // root.
        move.AddComponent<MoveByPhysics>();
        move.AddComponent<DetectMovement>();
        move.AddComponent<SitDown>();
        // Child 3 also holds the chosen skill (SkillSelector reads GetChild(3)'s EquipmentSkill).
        Device<Upward>("Upward", player.transform).gameObject.AddComponent<EquipmentSkill>();
        Device<Armor>("Armor", player.transform).gameObject.AddComponent<TypeOfArmor>();
        // Dash and Shield each get a CooldownUI tied to their own HUD cooldown field.
        SetCooldownUi(Device<Dash>("Dash", player.transform).gameObject.AddComponent<CooldownUI>(), hudDashCooldown);
        SetCooldownUi(Device<Shield>("Shield", player.transform).gameObject.AddComponent<CooldownUI>(), hudShieldCooldown);
        // Starts at 1 because the sprite was already activated. The devices are switched on only
        // after all their components are added.
        for (int i = 1; i < player.transform.childCount; i++)
            player.transform.GetChild(i).gameObject.SetActive(true);
        return game;
    }

    /// <summary>
    /// Creates a named child under the player and returns the new T component, not the GameObject.
    /// </summary>
    private static T Device<T>(string _name, Transform _player) where T : Component
    {
        return Object(_name, _player).AddComponent<T>();
    }

    /// <summary>One controller per frame (FrameSelector switches the player's through Player.SetRuntimeAnimator).</summary>
    private static RuntimeAnimatorController[] FrameAnimatorControllers()
    {
        // Six separate controller instances, one per frame slot, each built the same way.
        var controllers = new RuntimeAnimatorController[6];
        for (int i = 0; i < controllers.Length; i++)
            controllers[i] = PlayerAnimatorController();
        return controllers;
    }

    /// <summary>
    /// The player's animation states and the parameters the movement scripts set: walk, turn, push,
    /// sit, JumpOn (with velo), dash; and the states AnimatorController plays (GetItem, Death,
    /// StayLongTime) while it holds LimitAnyState. The first transition whose conditions hold wins.
    /// </summary>
    private static RuntimeAnimatorController PlayerAnimatorController()
    {
        var controller = new RuntimeAnimatorController()
            .AddState("Idle").AddState("Walk").AddState("Turn").AddState("Push")
            .AddState("Sit").AddState("Jump").AddState("Dash")
            .AddState("GetItem", 0.5f).AddState("TestPlayer_Idle").AddState("Death").AddState("StayLongTime");
        // Parallel arrays whose order is the priority: dash beats JumpOn, JumpOn beats sit, and so
        // on down the list.
        string[] flags = { "dash", "JumpOn", "sit", "turn", "push" };
        string[] states = { "Dash", "Jump", "Sit", "Turn", "Push" };
        // Collects the negations of every higher-priority flag, starting with LimitAnyState off.
        // For example, the Jump transition needs LimitAnyState off, dash off and JumpOn on.
        var higher = new List<RuntimeAnimatorController.Condition> { RuntimeAnimatorController.When("LimitAnyState", Mode.IfNot) };
        for (int i = 0; i < flags.Length; i++)
        {
            // Copies the list, so adding this transition's own flag does not leak into the shared
            // list or into later transitions.
            var conditions = new List<RuntimeAnimatorController.Condition>(higher);
            conditions.Add(RuntimeAnimatorController.When(flags[i], Mode.If));
            controller.AddTransition(null, states[i], -1f, conditions.ToArray());
            // After each transition, its flag is negated for all the lower ones. Sit therefore
            // also needs dash and JumpOn off.
            higher.Add(RuntimeAnimatorController.When(flags[i], Mode.IfNot));
        }
        // Walk needs every flag off and walk above 0.1. Idle also needs walk below 0.1.
        var walk = new List<RuntimeAnimatorController.Condition>(higher);
        walk.Add(RuntimeAnimatorController.When("walk", Mode.Greater, 0.1f));
        controller.AddTransition(null, "Walk", -1f, walk.ToArray());
        higher.Add(RuntimeAnimatorController.When("walk", Mode.Less, 0.1f));
        controller.AddTransition(null, "Idle", -1f, higher.ToArray());
        return controller;
    }

    /// <summary>
    /// EquipmentManager with the devices of the player and the asset references of the device prefabs
    /// (RegisterDevicePrefabs), and its ItemAbility.
    /// </summary>
    private static EquipmentManager Equipment(Player _player, InventoryEquipmentPage _page)
    {
        GameObject manager = Object("EquipmentManager");
        ItemAbility ability = manager.AddComponent<ItemAbility>();
        // The children after the sprite: Weapon, Move, Upward, Armor, Dash, Shield.
        Transform devices = _player.transform;
        EquipmentManager equipment = manager.AddComponent<EquipmentManager>()
            .Set("inventoryEquipmentPage", _page)
            .Set("weaponAssetReference", References(WeaponKey, WeaponDevices.Length))
            .Set("upwardAssetReference", References(UpwardKey, UpwardDevices.Length))
            .Set("dashAssetReference", References(DashKey, DashCount))
            .Set("shieldAssetReference", References(ShieldKey, ShieldDevices.Length))
            .Set("weaponDevice", devices.GetChild(1).GetComponent<Weapon>())
            .Set("moveDevice", devices.GetChild(2).GetComponent<Move>())
            .Set("upwardDevice", devices.GetChild(3).GetComponent<Upward>())
            .Set("armorDevice", devices.GetChild(4).GetComponent<Armor>())
            .Set("dashDevice", devices.GetChild(5).GetComponent<Dash>())
            .Set("shieldDevice", devices.GetChild(6).GetComponent<Shield>())
            .Set("ability", ability)
            .Set("defaultWeaponGrade", new WeaponGrade { grade = 0, minGrade = 0, maxGrade = 3 });
        return equipment;
    }

    /// <summary>
    /// Forwards to Keys, so each element is built from _key applied to an index below _count.
    /// </summary>
    private static AssetReference[] References(System.Func<int, string> _key, int _count)
    {
        return Keys(_key, _count);
    }

    /// <summary>
    /// UnionFactorsEdit: the player, and (MonsterTables, start/Layouts.Monsters.cs) the layer numbers and
    /// masks and the monster prefab tables.
    /// </summary>
    private static void UnionFactors(Player _player)
    {
        GameObject edit = Object("UnionFactorsEdit");
        UnionFactorsEdit factors = edit.AddComponent<UnionFactorsEdit>();
        factors.Setplayer = _player.gameObject;
        // In the shown code, the root's only Collider2D is the capsule added in PlayerObject.
        factors.playerCol = _player.GetComponent<Collider2D>();
        factors.playerRigid = _player.GetComponent<Rigidbody2D>();
        // MonsterTables fills in the layers, masks and monster tables before the object is
        // activated.
        MonsterTables(factors);
        edit.SetActive(true);
    }
}
