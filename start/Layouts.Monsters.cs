using System;
using System.Collections;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.AddressableAssets;
using When = UnityEngine.RuntimeAnimatorController;
using Mode = UnityEngine.RuntimeAnimatorController.ConditionMode;

/// <summary>
/// The monsters: the gameplay scene's monster managers, UnionFactorsEdit's prefab tables and layer
/// numbers, and the monster kinds' prefabs with their projectiles and effects. Every table entry gets
/// the catalog key "table/field"; the kinds built so far register their prefabs under those keys
/// (MonsterKinds), the rest are unknown keys until their kind is built.
/// </summary>
public static partial class Layouts
{
    /// <summary>The gameplay scene's monster managers.</summary>
    public static void MonsterManagers()
    {
        GameObject managers = Object("MonsterManagers");
        managers.AddComponent<MonsterManager>();
        managers.AddComponent<MonsterEffectManager>();
        managers.AddComponent<MonsterPrjctManager>();
        managers.AddComponent<MonsterCreatureManager>();
        managers.AddComponent<MonsterStiffManager>().Set("GeneralStiffOb", StiffPrefab());
        managers.SetActive(true);
    }

    /// <summary>
    /// UnionFactorsEdit's settings besides the player (set before it wakes): the layer numbers and masks
    /// that the monster code reads, and the prefab tables.
    /// </summary>
    public static void MonsterTables(UnionFactorsEdit _edit)
    {
        _edit.layerNumberInforms = new LayerNumberInforms
        {
            forGround = LayerMask.NameToLayer("Ground"),
            flatform = LayerMask.NameToLayer("PlatformGround"),
            forPlayer = LayerMask.NameToLayer("Player"),
            landable = LayerMask.NameToLayer("Monster"),
            landDisable = LayerMask.NameToLayer("Enemy"),
            stiff = LayerMask.NameToLayer("MonsterStiff"),
            nonColAllForGrnd = LayerMask.NameToLayer("MonsterNoCollision"),
            onlyColAllForGrnd = LayerMask.NameToLayer("MonsterGroundOnly"),
            bulletForPlayer = LayerMask.NameToLayer("PlayerBullet"),
            shieldForPlayer = LayerMask.NameToLayer("PlayerShield"),
        };
        _edit.layerMaskInforms = new LayerMaskInforms
        {
            forPlayer = LayerMask.GetMask("Player"),
            forDefalutGround = LayerMask.GetMask("Ground", "NonSlideWall", "PlatformGround"),
            forMob = LayerMask.GetMask("Monster", "Enemy"),
        };
        _edit.SettingMobs = Table<MonsterPrefabs>();
        _edit.SettingMobCreationUnits = Table<MobCreationUnitPrefabs>();
        _edit.SettingMobEffects = Table<MonsterEffectPrefabs>();
        _edit.SettingMobProjectiles = Table<MobProjectileUnitPrefabs>();
        _edit.SettingMobDamageUnits = Table<MobDamageUnitPrefabs>();
        _edit.SettingForMobColony = Table<ColonyPrefabs>();
        _edit.SettingBossProjectiles = Table<BossProjectileUnitPrefab>();
        _edit.SettingEffectBossDeath = Table<EffectBossDeath>();
    }

    /// <summary>
    /// The project's collision settings for the monster layers: monsters pass through the player and
    /// each other (they hurt by their attacks, not by their bodies), a body on MonsterNoCollision meets
    /// nothing but the ground, one on MonsterGroundOnly or MonsterStiff (a dead body) only the ground
    /// and the platforms.
    /// </summary>
    private static void MonsterCollisions()
    {
        string[] bodies = { "Player", "Monster", "Enemy", "MonsterStiff", "MonsterNoCollision", "MonsterGroundOnly" };
        foreach (string a in bodies)
        {
            foreach (string b in bodies)
            {
                if (a != "Player" || b != "Player")
                    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(a), LayerMask.NameToLayer(b), true);
            }
        }
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("MonsterNoCollision"), LayerMask.NameToLayer("PlatformGround"), true);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("MonsterNoCollision"), LayerMask.NameToLayer("NonSlideWall"), true);
    }

    /// <summary>The catalog key of a prefab table's entry.</summary>
    public static string TableKey<T>(string _field) => typeof(T).Name + "/" + _field;

    /// <summary>A table with every AssetReference field set to its own key.</summary>
    private static T Table<T>() where T : new()
    {
        object table = new T();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.FieldType == typeof(AssetReference))
                field.SetValue(table, new AssetReference(TableKey<T>(field.Name)));
        }
        return (T)table;
    }

    /// <summary>Builds the monster kinds' prefabs (and their projectiles and effects) and registers them.</summary>
    private static void MonsterKinds()
    {
        InPrefabScene(() =>
        {
            Prefab(TableKey<MonsterPrefabs>("scrapLightClone"), ScrapLight());
            Prefab(TableKey<MonsterPrefabs>("droneGeneralClone"), DroneGeneral());
            Prefab(TableKey<MonsterPrefabs>("dustGreatClone"), DustGreat());
            Prefab(TableKey<MonsterPrefabs>("dustCellClone"), DustCell());
            // What the great dust leaves behind (MonsterCreatureManager key 101): cell dusts, of that
            // breed, as the pool takes a monster back under its breed.
            Prefab(TableKey<MobCreationUnitPrefabs>("DustGreatType_1"), Unit(DustCell(), 101));
            // The great dust's dash box (a child of it) and the blast where its dash lands.
            Prefab(TableKey<MobDamageUnitPrefabs>("dmgObDustGreatTp1"), DamageBox<DamageBoxHandlerGreatDust>("GreatDustDashBox", new Vector2(1.4f, 1.4f)));
            Prefab(TableKey<MobDamageUnitPrefabs>("dmgObDustGreatTp2"), DamageBox<ExplosionBoxHandlerDust>("GreatDustBlast", new Vector2(3f, 1.5f)));

            Prefab(TableKey<MobProjectileUnitPrefabs>("prjcDroneGeneralTp1"),
                Projectile<MissileHandlerDrone>("DroneGeneralMissile", 0.2f, (_handler, _body) => _handler.Set("rigid", _body)));

            Prefab(TableKey<MonsterEffectPrefabs>("DroneGeneralTp1"), Effect("DroneGeneralMuzzleFlash"));
            Prefab(TableKey<MonsterEffectPrefabs>("HurtEffectTp1"), Effect("HurtEffect"));
            // The bullet-hit burst of the robots, which the drone's missile uses too (code 1102101).
            Prefab(TableKey<MonsterEffectPrefabs>("RobotGeneralTp1"), Effect("BulletHitEffect"));
        });
    }

    /// <summary>A kind raised by another under a MonsterCreatureManager key of its own, given that key as its breed.</summary>
    private static GameObject Unit(GameObject _mob, int _key)
    {
        _mob.GetComponent<MonsterController>().mobIdentity.selectForBreed = _key;
        return _mob;
    }

    /// <summary>Registers a prefab built in the prefab scene; a prefab is saved active, as the engine does.</summary>
    private static void Prefab(string _key, GameObject _prefab)
    {
        _prefab.SetActive(true);
        Catalog.RegisterPrefab(_key, _prefab);
    }

    /// <summary>
    /// A monster's body: rigidbody, collider, sprite and animator (on a child "Body" when its animation
    /// script works from a child, as the ones that turn their parent do), MonsterController with its identity,
    /// code and states, its sight, the hit sensor that the player's attacks find, and its drops.
    /// </summary>
    private static GameObject Monster(string _name, MonsterIdentity _identity, string _code, SituationStateSelected[] _states,
        float _speed, Vector2 _size, RuntimeAnimatorController _animator, float _gravity = 1f, bool _animatorOnBody = false)
    {
        // Tagged "Enemy", as the turret's target search asks.
        GameObject mob = Object(_name, null, "Enemy");
        // Facing left (MonsterController starts with dirView -1, UnionFactorsEdit.SetDirView(-1)).
        mob.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        Rigidbody2D body = mob.AddComponent<Rigidbody2D>();
        body.gravityScale = _gravity;
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        BoxCollider2D collider = mob.AddComponent<BoxCollider2D>();
        collider.size = _size;
        GameObject drawn = mob;
        if (_animatorOnBody)
        {
            drawn = Object("Body", mob.transform);
            drawn.SetActive(true);
        }
        drawn.AddComponent<SpriteRenderer>();
        drawn.AddComponent<Animator>().runtimeAnimatorController = _animator;
        mob.AddComponent<MonsterController>()
            .Set("defaultCollider", collider)
            .Set("mobIdentity", _identity)
            .Set("selectedStates", _states)
            .Set("code", _code)
            .Set("speed", _speed);
        mob.AddComponent<MonsterSight>()
            .Set("sightRange", 8f)
            .Set("angleA", 120f)
            .Set("angleB", 240f)
            .Set("awareErrorTuning", 1)
            .Set("awareCycleTime", 0.2f)
            .Set("layer", (LayerMask)LayerMask.GetMask("Player"));

        GameObject sensor = Object("HitSensor", mob.transform);
        sensor.layer = LayerMask.NameToLayer("Monster");
        BoxCollider2D sensorBox = sensor.AddComponent<BoxCollider2D>();
        sensorBox.size = _size;
        sensorBox.isTrigger = true;
        sensor.AddComponent<HitSensor>()
            .Set("hitObject", mob)
            .Set("objectType", ObjectType.RobotMonster)
            .Set("isHit", true)
            .Set("isKnockBack", true);
        sensor.SetActive(true);

        GameObject drops = Object("ConsumableSpawner", mob.transform);
        drops.AddComponent<ConsumableSpawner>()
            .Set("isMonster", true)
            .Set("healthPotionList", Drops("healthPotionList", (0, 0.8f), (1, 0.2f)))
            .Set("barrierPotionList", Drops("barrierPotionList", (0, 0.9f), (1, 0.1f)))
            .Set("smallMoneyList", Drops("smallMoneyList", (2, 1f)))
            .Set("middleMoneyList", Drops("middleMoneyList", (0, 0.8f), (1, 0.2f)))
            .Set("bigMoneyList", Drops("bigMoneyList", (0, 0.95f), (1, 0.05f)));
        drops.SetActive(true);
        return mob;
    }

    /// <summary>
    /// A ConsumableSpawner drop list (its element type is private to it): its entries, a count and its
    /// chance each (a list of one always drops its count; a first entry of none gives the others a chance).
    /// </summary>
    private static object Drops(string _field, params (int count, float percentage)[] _entries)
    {
        Type listType = typeof(ConsumableSpawner).GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic).FieldType;
        Type entryType = listType.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(listType);
        foreach ((int count, float percentage) in _entries)
        {
            object entry = Activator.CreateInstance(entryType);
            entryType.GetField("count").SetValue(entry, count);
            entryType.GetField("percentage").SetValue(entry, percentage);
            list.Add(entry);
        }
        return list;
    }

    /// <summary>
    /// A monster's identity. Its attack codes fill a binary tree in order (the first is the root, the
    /// next two its children, ...), and every node with children needs both, so a kind with two attacks
    /// puts a loop block (MobHitRelatedPatternType) at the root.
    /// </summary>
    private static MonsterIdentity Identity(int _breed, int _stat, int _move, MonsterTrackGroup _track, params int[] _attacks)
    {
        return new MonsterIdentity
        {
            selectForBreed = _breed,
            monsterStatNumberCode = _stat,
            monsterMoveNumberCode = _move,
            selectForTrackAbility = _track,
            selectForSemiMove = MonsterSemiMovementEnum.UniformVelocity,
            selectForAttackPattern = _attacks,
        };
    }

    /// <summary>
    /// States, two flags each (move freely, attack): in the air nothing ("00"); near the player it
    /// tracks it (DistanceDetect, "11"); otherwise both ("11").
    /// </summary>
    private static readonly SituationStateSelected[] GroundStates =
        { SituationStateSelected.AirBorne, SituationStateSelected.DistanceDetect, SituationStateSelected.General };
    private const string GroundCode = "001111";

    /// <summary>Scrap (breed 1): walks at the player and hurts it on contact.</summary>
    private static GameObject ScrapLight()
    {
        var animator = new RuntimeAnimatorController()
            .AddState("LightScrapsIdleAnim", 1f)
            .AddState("LightScrapsWalkAnim", 1f)
            .AddState("LightScrapsHurtAnim", 0.3f)
            .AddState("LightScrapsDeathAnim", 0.5f)
            .AddTransition(null, "LightScrapsDeathAnim", -1f, When.When("IsDeath", Mode.If))
            .AddTransition(null, "LightScrapsHurtAnim", -1f, When.When("IsWounded", Mode.If), When.When("IsDeath", Mode.IfNot))
            .AddTransition("LightScrapsHurtAnim", "LightScrapsIdleAnim", -1f, When.When("IsWounded", Mode.IfNot))
            .AddTransition("LightScrapsIdleAnim", "LightScrapsWalkAnim", -1f, When.When("AnimNumber", Mode.Equals, 1))
            .AddTransition("LightScrapsWalkAnim", "LightScrapsIdleAnim", -1f, When.When("AnimNumber", Mode.Equals, 0));
        GameObject mob = Monster("ScrapLight", Identity(1, (int)MonsterStatBaseType.SCRAP_LIGHT, (int)MonsterMovementType.scrapLightMove,
            MonsterTrackGroup.nullAdd, 1100101), GroundCode, GroundStates, 2f, new Vector2(0.8f, 0.8f), animator);
        mob.AddComponent<mAnimScriptScrapLight>()
            .Set("mobController", mob.GetComponent<MonsterController>())
            .Set("speedAcceelerateForWalkAnim", 1f);
        return mob;
    }

    /// <summary>Drone (breed 9): flies around the player and fires missiles from its muzzle.</summary>
    private static GameObject DroneGeneral()
    {
        var animator = new RuntimeAnimatorController()
            .AddState("SecurityDroneIdleClip", 1f)
            .AddState("SecurityDroneDeathClip", 0.5f)
            .AddTransition(null, "SecurityDroneDeathClip", -1f, When.When("IsDeath", Mode.If));
        GameObject mob = Monster("DroneGeneral", Identity(9, (int)MonsterStatBaseType.DRONE_GENERAL, (int)MonsterMovementType.droneGeneralMove,
            MonsterTrackGroup.nullAdd, 1103101), "1111", new[] { SituationStateSelected.DistanceDetect, SituationStateSelected.General }, 2f, new Vector2(0.8f, 0.6f), animator, 0f);
        GameObject muzzle = Object("Muzzle", mob.transform);
        muzzle.transform.localPosition = new Vector3(0.4f, -0.2f, 0f);
        muzzle.SetActive(true);
        mob.AddComponent<mAnimScriptDroneGeneral>()
            .Set("mobController", mob.GetComponent<MonsterController>())
            .Set("muzzleObject", muzzle);
        return mob;
    }

    /// <summary>Great dust (breed 6): a flying dust that dashes at the player; dying, it leaves two cell dusts.</summary>
    private static GameObject DustGreat()
    {
        var animator = new RuntimeAnimatorController()
            .AddState(mAnimScriptDustGreat.CLIP_IDLE, 1f)
            .AddState(mAnimScriptDustGreat.CLIP_TURN, 0.3f)
            .AddEvent(mAnimScriptDustGreat.CLIP_TURN, 0.9f, "FuncEventTurnAnimOver")
            .AddState(mAnimScriptDustGreat.CLIP_DASH_START, 0.4f)
            .AddState("GreatDustDashClip", 1f)
            .AddState(mAnimScriptDustGreat.CLIP_DASH_END, 0.4f)
            .AddState(mAnimScriptDustGreat.CLIP_DEATH, 0.5f)
            .AddTransition(null, mAnimScriptDustGreat.CLIP_DEATH, -1f, When.When("ReadyForDeath", Mode.If))
            .AddTransition(mAnimScriptDustGreat.CLIP_IDLE, mAnimScriptDustGreat.CLIP_TURN, -1f, When.When("ReadyForTurn", Mode.If))
            .AddTransition(mAnimScriptDustGreat.CLIP_TURN, mAnimScriptDustGreat.CLIP_IDLE, -1f, When.When("ReadyForTurn", Mode.IfNot))
            .AddTransition(mAnimScriptDustGreat.CLIP_IDLE, mAnimScriptDustGreat.CLIP_DASH_START, -1f, When.When("ReadyForDash", Mode.If))
            .AddTransition(mAnimScriptDustGreat.CLIP_DASH_START, "GreatDustDashClip", -1f, When.When("ReadyForColision", Mode.If))
            .AddTransition("GreatDustDashClip", mAnimScriptDustGreat.CLIP_DASH_END, -1f, When.When("IsHitGround", Mode.If))
            .AddTransition(mAnimScriptDustGreat.CLIP_DASH_END, mAnimScriptDustGreat.CLIP_IDLE, -1f, When.When("ReadyForDash", Mode.IfNot));
        GameObject mob = Monster("DustGreat", Identity(6, (int)MonsterStatBaseType.DUST_GREAT, (int)MonsterMovementType.dustGreatMove,
            MonsterTrackGroup.nullAdd, (int)MobHitRelatedPatternType.HitClose, 1101301, 1101302), "1111", new[] { SituationStateSelected.DistanceDetect, SituationStateSelected.General },
            2f, new Vector2(1.2f, 1.2f), animator, 0f, true);
        // Its turn clip's end turns it from the old direction (TurnsAtClipEnd): it starts unrotated.
        mob.transform.rotation = Quaternion.identity;
        GameObject body = null;
        for (int i = 0; i < mob.transform.childCount; i++)
        {
            if (mob.transform.GetChild(i).name == "Body")
                body = mob.transform.GetChild(i).gameObject;
        }
        GameObject muzzle = Object("ExplodeMuzzle", body.transform);
        muzzle.transform.localPosition = new Vector3(0f, -0.6f, 0f);
        muzzle.SetActive(true);
        GameObject ring = Object("Ring", body.transform);
        ParticleSystem.MainModule main = ring.AddComponent<ParticleSystem>().main;
        main.loop = false;
        ring.SetActive(true);
        body.AddComponent<mAnimScriptDustGreat>()
            .Set("MobController", mob.GetComponent<MonsterController>())
            .Set("muzzleForChopExplode", muzzle)
            .Set("efcParticleForRing", ring.GetComponent<ParticleSystem>());
        return mob;
    }

    /// <summary>Cell dust (breed 4): a small flying dust that clings to the player and stings.</summary>
    private static GameObject DustCell()
    {
        var animator = new RuntimeAnimatorController()
            .AddState("ClipIdleCellDust", 1f)
            .AddState("ClipDeathCellDust", 0.5f)
            .AddTransition(null, "ClipDeathCellDust", -1f, When.When("IsDeath", Mode.If));
        GameObject mob = Monster("DustCell", Identity(4, (int)MonsterStatBaseType.DUST_CELL, (int)MonsterMovementType.dustCellMove,
            MonsterTrackGroup.nullAdd, 1101101), "1111", new[] { SituationStateSelected.DistanceDetect, SituationStateSelected.General },
            2.5f, new Vector2(0.5f, 0.5f), animator, 0f);
        mob.AddComponent<mAnimScriptDustCell>().Set("MobController", mob.GetComponent<MonsterController>());
        return mob;
    }

    /// <summary>A monster projectile: a small trigger body moved by its handler.</summary>
    private static GameObject Projectile<T>(string _name, float _radius, Action<T, Rigidbody2D> _fields) where T : MonoBehaviour
    {
        GameObject shot = Object(_name);
        Rigidbody2D body = shot.AddComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        CircleCollider2D collider = shot.AddComponent<CircleCollider2D>();
        collider.radius = _radius;
        collider.isTrigger = true;
        shot.AddComponent<SpriteRenderer>();
        _fields(shot.AddComponent<T>(), body);
        return shot;
    }

    /// <summary>A monster damage box: a trigger that its handler turns into hits on the player.</summary>
    private static GameObject DamageBox<T>(string _name, Vector2 _size) where T : MonoBehaviour
    {
        GameObject box = Object(_name);
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        collider.size = _size;
        collider.isTrigger = true;
        box.AddComponent<T>();
        return box;
    }

    /// <summary>A monster effect that returns itself to its pool after its duration.</summary>
    private static GameObject Effect(string _name)
    {
        GameObject effect = Object(_name);
        effect.AddComponent<SpriteRenderer>();
        effect.AddComponent<mEfcHndlrUnion>();
        return effect;
    }

    /// <summary>The body left where a robot died (MonsterStiffManager's pooled copy).</summary>
    private static GameObject StiffPrefab()
    {
        return InPrefabScene(() =>
        {
            GameObject stiff = Object("MobStiff");
            stiff.AddComponent<SpriteRenderer>();
            return stiff;
        });
    }
}
