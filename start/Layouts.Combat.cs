using System;
using System.Reflection;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

/// <summary>
/// Combat: the weapon and shield prefabs with their bullets, shield bodies and parts, the
/// pooled damage numbers, death effect and dash crash, the player's hit sensor, knockback,
/// debuffs, armour values and immunity, the crosshair and death UI, and in the lobby the DPS dummy
/// with its switch, the weapon grade upgrader and two hazards.
/// </summary>
public static partial class Layouts
{
    /// <summary>Where the lobby's combat pieces stand.</summary>
    public static readonly Vector2 DpsDummyPosition = new Vector2(4f, 4f);
    public static readonly Vector2 DpsSwitchPosition = new Vector2(6.95f, 0.5f);
    public static readonly Vector2 GradeUpgraderPosition = new Vector2(7.7f, 0.5f);
    public static readonly Vector2 CrusherPosition = new Vector2(-1.5f, 2f);
    public static readonly Vector2 SpikesPosition = new Vector2(1.5f, 2.1f);

    /// <summary>The layers a player bullet stops at or hits.</summary>
    private static int BulletMask => Mask("Ground", "NonSlideWall", "BulletOnly", "Monster", "Enemy");

    #region Weapon

    /// <summary>
    /// The weapon of that name in WeaponDevices. Each is the default weapon (Auto, Manual): the
    /// template Weapon (EquipmentManager copies it onto the player's weapon device and destroys it)
    /// with TypeOfWeapon, Reload, CombatMode, WeaponRotation, the crosshair's MouseGUIController,
    /// Recoil (each shot kicks the gun 0.1 back and widens the spread up to maxAccuracy) and
    /// FireEffectController (the muzzle flash for 0.1 s a shot, the smoke for 0.3 s after, fading
    /// 0.2 s) on the root; under it the aim (turned toward the pointer) with the muzzle and its
    /// effects, the flip node, the gun (reload animator) and its sprite. A firing mode's name gives
    /// that mode (ReloadCharging also reloads so; the charging modes fire only the charged shot,
    /// isLimitAttack, and fill a three-round gauge), a reload type's the automatic weapon with that
    /// reload; then the explosive weapon, the one with EquipmentOptions, and the one with that Option_*.
    /// </summary>
    private static GameObject WeaponDevicePrefab(string _name)
    {
        if (Enum.TryParse(_name, out FiringMode mode))
            return WeaponPrefab(mode, mode == FiringMode.ReloadCharging ? ReloadType.ReloadCharging : ReloadType.Manual);
        if (Enum.TryParse(_name, out ReloadType reload))
            return WeaponPrefab(FiringMode.Auto, reload);
        return _name == "Explosive" ? ExplosiveWeaponVariant() : _name == "EquipmentOptions" ? OptionWeaponVariant() : OptionWeapon(_name);
    }

    /// <summary>
    /// The semi-automatic default weapon with equipment options (in the prefab scene): an
    /// EquipmentOptions whose option adds half the damage on each shot (two stacks at most, gone
    /// 1 s after the last shot), and Option_DamageByBulletCount (each spent round adds a ninth of
    /// 0.9 to the damage).
    /// </summary>
    private static GameObject OptionWeaponVariant()
    {
        return InPrefabScene(() =>
        {
            GameObject weapon = WeaponPrefab(FiringMode.SemiAuto, ReloadType.Manual);
            weapon.SetActive(false);
            var option = new Option
            {
                objectType = ObjectType.RobotMonster | ObjectType.DisasterMonster | ObjectType.Object,
                activate = Activate.Active_Weapon,
                deactivate = Deactivate.Nothing,
                affect = EquipAffect.AttackPower,
                floatValue = new[] { 0.5f },
                duplicateCount = 2,
                isHoldTime = true,
                holdTime = 1f,
            };
            weapon.AddComponent<EquipmentOptions>().Set("options", new[] { option });
            var lines = new LineRenderer[4];
            for (int i = 0; i < lines.Length; i++)
                lines[i] = Object("Line" + i, weapon.transform).AddComponent<LineRenderer>();
            var targets = new[] { Object("Target0", weapon.transform).transform, Object("Target1", weapon.transform).transform };
            weapon.AddComponent<Option_DamageByBulletCount>()
                .Set("ratio", 0.9f)
                .Set("lineRenderer", lines)
                .Set("lineTarget", targets);
            ActivateAll(weapon.transform);
            HideWeaponEffects(weapon.transform);
            return weapon;
        });
    }

    private static GameObject WeaponPrefab(FiringMode _mode, ReloadType _reload)
    {
        bool charging = _mode == FiringMode.Charging || _mode == FiringMode.FullCharging || _mode == FiringMode.FullChargingAuto;
        GameObject weapon = Object("Weapon0");
        GameObject aim = Object("Aim", weapon.transform);
        GameObject flip = Object("Flip", aim.transform);
        GameObject gun = Object("Gun", flip.transform);
        gun.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
            .AddState("Idle").AddState("Reload")
            .AddTransition(null, "Reload", -1f, RuntimeAnimatorController.When("reloadOn", RuntimeAnimatorController.ConditionMode.If))
            .AddTransition(null, "Idle", -1f, RuntimeAnimatorController.When("reloadOn", RuntimeAnimatorController.ConditionMode.IfNot));
        GameObject sprite = Object("Sprite", gun.transform);
        sprite.AddComponent<SpriteRenderer>();
        // Its barrel slides back 0.05 on each shot and returns (Recoil fires it).
        Barrel barrel = sprite.AddComponent<Barrel>().Set("barrel", sprite.transform).Set("targetLocalPos", new Vector3(-0.05f, 0f, 0f));
        GameObject muzzle = Object("Muzzle", aim.transform);
        muzzle.transform.localPosition = new Vector3(0.5f, 0f, 0f);

        var bullets = new BulletGroup[1];
        bullets[0].bulletPosition = muzzle.transform;
        bullets[0].bulletPrefab = BulletPrefab();
        bullets[0].bulletDamage = 10f;
        bullets[0].defaultBulletDamage = 10f;
        bullets[0].countPerAttack = 1;
        bullets[0].ammoCount = 1;
        bullets[0].startPointReduction = 0.5f;
        bullets[0].endPointReduction = 1f;
        bullets[0].reductionRate = 0f;
        bullets[0].isWeakPoint = true;
        bullets[0].weakPoint = 1.5f;
        bullets[0].bulletSpeed = 20f;
        bullets[0].isBulletRange = true;
        bullets[0].bulletRange = 15f;
        bullets[0].isRecoil = true;

        weapon.AddComponent<Weapon>()
            .Set("bulletGroup", bullets)
            .Set("weaponGradeAbility", new WeaponGradeAbility { bulletDamage = 0.1f, bulletRange = 0.05f, bulletSpeed = 0.05f, attackSpeed = 0.1f, accuracy = -0.1f })
            .Set("bulletHitPrefab", EffectPrefab("BulletHit"))
            .Set("bulletWallHitPrefab", EffectPrefab("BulletWallHit"))
            .Set("bulletThroughHitPrefab", EffectPrefab("ThroughHit"))
            .Set("attackActivation", true)
            .Set("attackDecisionTime", 0.5f)
            .Set("attackSpeed", 5f)
            .Set("isLimitAttack", charging)
            .Set("defaultGauge", charging ? 3f : 1f)
            .Set("increaseGauge", 1f)
            .Set("decreaseGauge", 1f)
            .Set("gaugeDamage", 10f)
            .Set("fullChargingDamage", 10f)
            .Set("minAccuracy", 0f)
            .Set("maxAccuracy", 0f)
            .Set("reloadActivation", true)
            .Set("reloadType", _reload)
            .Set("bulletCount", 10)
            .Set("reloadTime", 1f)
            .Set("reloadBulletCount", 2)
            .Set("combatTime", 0f)
            .Set("combatWaitTime", 3f)
            .Set("nonCombatTime", 1f)
            .Set("recoilPower", 0.1f)
            .Set("recoilDelay", 0f)
            .Set("backTime", 0.3f)
            .Set("frontTime", 0.7f);
        weapon.GetComponent<Weapon>().barrelList.Add(barrel);
        weapon.AddComponent<TypeOfWeapon>().Set("firingMode", _mode);
        weapon.AddComponent<Reload>();
        weapon.AddComponent<CombatMode>();
        WeaponRotation rotation = weapon.AddComponent<WeaponRotation>();
        rotation.angle0 = new Vector2(0.2f, 0f);
        rotation.angle45 = new Vector2(0.15f, 0.15f);
        rotation.angle135 = new Vector2(-0.15f, 0.15f);
        rotation.angle180 = new Vector2(-0.2f, 0f);
        rotation.angle225 = new Vector2(-0.15f, -0.15f);
        rotation.angle315 = new Vector2(0.15f, -0.15f);
        weapon.AddComponent<MouseGUIController>()
            .Set("m_MouseGUIIndex", 1)
            .Set("startColor", Color.white)
            .Set("endColor", new Color(1f, 1f, 1f, 0.3f));
        weapon.AddComponent<Recoil>();
        GameObject flash = Object("MuzzleFlash", muzzle.transform);
        GameObject smoke = Object("MuzzleSmoke", muzzle.transform);
        weapon.AddComponent<FireEffectController>()
            .Set("momentaryEffect", flash)
            .Set("momentTime", 0.1f)
            .Set("enableCharging", false)
            .Set("continuousEffect", smoke)
            .Set("particles", new[] { smoke.AddComponent<ParticleSystem>() })
            .Set("continuousTime", 0.3f)
            .Set("particleTime", 0.2f);
        ActivateAll(weapon.transform);
        HideWeaponEffects(weapon.transform);
        return weapon;
    }

    /// <summary>Hides the weapon's shot effects and markers, which its scripts show when they act.</summary>
    private static void HideWeaponEffects(Transform _root)
    {
        for (int i = 0; i < _root.childCount; i++)
        {
            Transform child = _root.GetChild(i);
            if (Array.IndexOf(new[] { "MuzzleFlash", "MuzzleSmoke", "ExplosionSize", "ExplosionMarker" }, child.name) >= 0)
                child.gameObject.SetActive(false);
            else
                HideWeaponEffects(child);
        }
    }

    /// <summary>A pooled bullet: a small trigger body that sweeps a line ahead each physics step.</summary>
    private static GameObject BulletPrefab()
    {
        GameObject bullet = BulletBody("Bullet", out Rigidbody2D body, out CircleCollider2D collider);
        ReturnObject returnObject = Pooled(bullet);
        bullet.AddComponent<Bullet>()
            .Set("rayMode", Enum.Parse(Field(typeof(Bullet), "rayMode").FieldType, "SingleRay"))
            .Set("layerMask", (LayerMask)BulletMask)
            .Set("line", new LineRenderer[0])
            .Set("returnObject", returnObject)
            .Set("rig", body)
            .Set("col2D", collider);
        bullet.SetActive(true);
        return bullet;
    }

    /// <summary>A hall turret's pooled bullet, the same body with TurretBullet.</summary>
    private static GameObject TurretBulletPrefab()
    {
        GameObject bullet = BulletBody("TurretBullet", out Rigidbody2D body, out CircleCollider2D collider);
        bullet.AddComponent<TurretBullet>()
            .Set("layerMask", (LayerMask)BulletMask)
            .Set("returnObject", Pooled(bullet))
            .Set("rig", body)
            .Set("col2D", (Collider2D)collider);
        bullet.SetActive(true);
        return bullet;
    }

    /// <summary>A bullet's body: a weightless rigidbody with a small trigger circle, on the player bullets' layer.</summary>
    private static GameObject BulletBody(string _name, out Rigidbody2D _body, out CircleCollider2D _collider)
    {
        GameObject bullet = Object(_name);
        bullet.layer = Layer("PlayerBullet");
        _body = bullet.AddComponent<Rigidbody2D>();
        _body.gravityScale = 0f;
        _collider = bullet.AddComponent<CircleCollider2D>();
        _collider.radius = 0.05f;
        _collider.isTrigger = true;
        return bullet;
    }

    /// <summary>ReturnObject that gives the object back only when the code asks (ReturnType None).</summary>
    private static ReturnObject Pooled(GameObject _object)
    {
        return _object.AddComponent<ReturnObject>().Set("poolingObject", _object);
    }

    private static FieldInfo Field(Type _type, string _name)
    {
        return _type.GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
    }

    #endregion

    #region Shield

    /// <summary>
    /// The shield of that name in ShieldDevices: the default shield raised in another direction,
    /// of another type (ShieldVariant) or with one more part (ShieldPartVariant).
    /// </summary>
    private static GameObject ShieldDevicePrefab(string _name)
    {
        if (Enum.TryParse(_name, out ShieldDirect direct))
            return CombatShieldPrefab(direct);
        return Enum.TryParse(_name, out ShieldType type) ? ShieldVariant(type) : ShieldPartVariant(_name);
    }

    /// <summary>
    /// The default shield: the template Shield (copied onto the player's shield device) and
    /// TypeOfShield. A fixed shield raised in front of the player (or in the given direction), two
    /// charges, 3 s cooldown.
    /// </summary>
    private static GameObject CombatShieldPrefab(ShieldDirect _direct = ShieldDirect.Forward)
    {
        GameObject device = Object("Shield0");
        device.AddComponent<Shield>()
            .Set("shieldPrefab", ShieldBodyPrefab())
            .Set("shieldActivation", true)
            .Set("shieldType", ShieldType.Fixation)
            .Set("shieldDirect", _direct)
            .Set("shieldDistance", 0.6f)
            .Set("healthRatio", 0.5f)
            .Set("shieldRatio", 0f)
            .Set("shieldHoldTime", 2f)
            .Set("cooldownTime", 3f)
            .Set("maxShieldCount", 2)
            .Set("shieldScale", 0f);
        device.AddComponent<TypeOfShield>();
        device.SetActive(true);
        return device;
    }

    /// <summary>
    /// The raised shield: a trigger box on the shield layer with its HitSensor (ShieldBody takes
    /// the hits), opening and closing clips (the collider opens halfway into "Enable"; the body
    /// goes back to the pool at the end of "Disable").
    /// </summary>
    private static GameObject ShieldBodyPrefab()
    {
        GameObject body = Object("ShieldBody");
        body.layer = Layer("PlayerShield");
        BoxCollider2D collider = body.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(0.8f, 0.2f);
        collider.isTrigger = true;
        Animator animator = body.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController()
            .AddState("Enable", 0.2f).AddState("Idle").AddState("Disable", 0.3f)
            .AddTransition("Enable", "Idle", 1f)
            .AddTransition(null, "Disable", -1f, RuntimeAnimatorController.When("destroy", RuntimeAnimatorController.ConditionMode.If));
        ReturnObject returnObject = Pooled(body);
        body.AddComponent<HitSensor>()
            .Set("hitObject", body)
            .Set("objectType", ObjectType.Shield)
            .Set("isHit", true)
            .Set("isKnockBack", true);
        body.AddComponent<ShieldBody>()
            .Set("sizeTransform", new[] { body.transform })
            .Set("col2D", (Collider2D)collider)
            .Set("returnObject", returnObject)
            .Set("animator", animator)
            .Set("enableClip", Clip("Enable", 0.2f))
            .Set("disableClip", Clip("Disable", 0.3f))
            .Set("particle", new ParticleSystem[0])
            .Set("disabledAudio", Sound("DisabledSound", body.transform))
            .Set("hitAudio", Sound("HitSound", body.transform));
        ActivateAll(body.transform);
        return body;
    }

    private static AnimationClip Clip(string _name, float _length)
    {
        return new AnimationClip { name = _name, length = _length };
    }

    /// <summary>An AudioController playing the one blank clip.</summary>
    private static AudioController Sound(string _name, Transform _parent)
    {
        GameObject holder = Object(_name, _parent);
        AudioController sound = Sound(holder);
        holder.SetActive(true);
        return sound;
    }

    #endregion

    #region Pools

    /// <summary>
    /// The scene pools' prefabs (movement's Pools asks for each key with the prefab scene active):
    /// the damage numbers, the death effect, the dash crash, the turret bullet and the curse and
    /// notice marks; the potions' and money's (ConsumablePrefab).
    /// </summary>
    static partial void PoolPrefab(string _key, ref GameObject _prefab)
    {
        switch (_key)
        {
            case "NormalDamageUI":
            case "CriticalDamageUI":
            case "TrueDamageUI":
                _prefab = DamageNumberPrefab(_key);
                break;
            case "DeathEffect":
                _prefab = DeathEffectPrefab();
                break;
            case "CurseBoomEffect":
                _prefab = EffectPrefab(_key, 0.5f);
                break;
            case "DashCrash":
                _prefab = DashCrashPrefab();
                break;
            case "TurretBullet":
                _prefab = TurretBulletPrefab();
                break;
            case "CurseEffect":
            case "NoticeEffect":
                _prefab = Object(_key);
                Pooled(_prefab);
                _prefab.SetActive(true);
                break;
        }
        if (_prefab == null)
            _prefab = ConsumablePrefab(_key);
    }

    /// <summary>
    /// The player's death effect (Player.Death puts it on the player): its clip, and a trigger of
    /// radius 1.5 whose PlayerDeathEffect clears the ordinary monsters it touches.
    /// </summary>
    private static GameObject DeathEffectPrefab()
    {
        GameObject effect = EffectPrefab("DeathEffect", 0.5f);
        CircleCollider2D reach = effect.AddComponent<CircleCollider2D>();
        reach.radius = 1.5f;
        reach.isTrigger = true;
        effect.AddComponent<PlayerDeathEffect>();
        return effect;
    }

    /// <summary>
    /// The dash crash (Option_DashCrash puts it on the player): its clip, and a trigger of radius
    /// 1.5 whose SpecificItemBullet hits each monster it meets for 20, its particles turned the
    /// way the player faces.
    /// </summary>
    private static GameObject DashCrashPrefab()
    {
        GameObject crash = EffectPrefab("DashCrash", 0.5f);
        CircleCollider2D reach = crash.AddComponent<CircleCollider2D>();
        reach.radius = 1.5f;
        reach.isTrigger = true;
        GameObject particles = Object("Particles", crash.transform);
        particles.AddComponent<ParticleSystem>();
        particles.SetActive(true);
        crash.AddComponent<SpecificItemBullet>()
            .Set("damage", 20f)
            .Set("layerMask", (LayerMask)Mask("Monster", "Enemy"))
            .Set("particleGroup", new[] { particles.transform });
        return crash;
    }

    /// <summary>A floating damage number: world text that rises and fades, then returns.</summary>
    private static GameObject DamageNumberPrefab(string _name)
    {
        GameObject number = Object(_name);
        number.AddComponent<RectTransform>();
        number.AddComponent<TextMeshPro>();
        Pooled(number);
        number.AddComponent<DamageTextUI>();
        number.SetActive(true);
        return number;
    }

    #endregion

    #region Player

    /// <summary>
    /// What the player needs to be hurt and to die (movement's GameplayScene calls this before the
    /// player wakes): its HitSensor, KnockBack, DebuffController (the monsters' debuffs, each
    /// with its hidden effect) and hit sounds (the camera impulse and the vignette
    /// are the effects layout's, AnimatorController the items layout's); the armour's barrier
    /// decay and Immunity; the crosshair and the death UI under the UIManager.
    /// </summary>
    private static void CombatPlayer(Player _player)
    {
        GameObject player = _player.gameObject;
        player.AddComponent<HitSensor>()
            .Set("hitObject", player)
            .Set("objectType", ObjectType.Player)
            .Set("isHit", true)
            .Set("isKnockBack", true);
        player.AddComponent<KnockBack>()
            .Set("layerMask", (LayerMask)Mask("Enemy", "Monster"))
            .Set("knockBackActivation", true)
            .Set("knockBackPower", 5f)
            .Set("knockBackMaxPower", 8f)
            .Set("knockBackTime", 0.3f)
            .Set("rig", player.GetComponent<Rigidbody2D>());

        Transform effects = Object("DebuffEffects", player.transform).transform;
        player.AddComponent<DebuffController>()
            .Set("PlayerTransform", player.transform)
            .Set("playerRig2D", player.GetComponent<Rigidbody2D>())
            .Set("playerAnimator", player.transform.GetChild(0).GetComponent<Animator>())
            .Set("timeStopEffect", Object("TimeStop", effects))
            .Set("strongCatchEffect", Object("StrongCatch", effects))
            .Set("weakCatchEffect", Object("WeakCatch", effects))
            .Set("slowDownEffect", Object("SlowDown", effects))
            .Set("weakeningEffect", Object("Weakening", effects))
            .Set("corrosionEffect", Object("Corrosion", effects))
            .Set("faintingEffect", Object("Fainting", effects))
            .Set("redLightEffect", Object("RedLight", effects))
            .Set("yellowLightEffect", Object("YellowLight", effects))
            .Set("blueLightEffect", Object("BlueLight", effects));
        effects.gameObject.SetActive(true);

        GameObject sounds = Object("HitSounds", player.transform);
        _player
            .Set("attackAudio", Sound("Hit", sounds.transform))
            .Set("barrierAttackAudio", Sound("BarrierHit", sounds.transform))
            .Set("specialHitAudio", Sound("SpecialHit", sounds.transform))
            .Set("knockBackPower", 0f)
            .Set("resistance", 0.1f)
            .Set("defense", 1f)
            .Set("maxBarrier", 50f);
        sounds.SetActive(true);

        // The armour device (player child 4): its barrier decays by 10% a second, 1 to 10 a step.
        Transform armor = player.transform.GetChild(4);
        armor.GetComponent<Armor>()
            .Set("decreaseRate", 0.1f)
            .Set("minDecrease", 1f)
            .Set("maxDecrease", 10f)
            .Set("barrierTime", 1f);
        GameObject immunity = Object("Immunity", armor);
        Immunity hitImmunity = immunity.AddComponent<Immunity>();
        hitImmunity.applyImmunity = true;
        hitImmunity.timeOfHitImmunity = 0.5f;
        immunity.SetActive(true);

        Crosshair(UIManager.Instance.mouseUI);
        DeathUi(UIManager.Instance.dieImage);
    }

    /// <summary>
    /// The crosshair under UIManager.mouseUI: child 1 ("Default", the index the weapon's
    /// MouseGUIController picks) with its aim, dot and gauge; MouseGUIController shows it.
    /// </summary>
    private static void Crosshair(Transform _mouseUi)
    {
        GameObject crosshair = Ui("Default", _mouseUi);
        GameObject aim = Ui("Aim", crosshair.transform, true);
        aim.AddComponent<Image>();
        GameObject dot = Ui("Dot", crosshair.transform, true);
        GameObject gauge = Ui("Gauge", crosshair.transform, true);
        Image gaugeImage = gauge.AddComponent<Image>();
        crosshair.AddComponent<MouseGUI>()
            .Set("aim", aim.transform)
            .Set("dot", dot.transform)
            .Set("gauge", gauge.transform)
            .Set("gaugeImage", gaugeImage)
            .Set("defaultSize", new Vector2(30f, 30f));
    }

    /// <summary>
    /// The death UI on UIManager.dieImage (DyingAnimation): background, gears, broken gear, the
    /// destroyed text and the quit panel, all hidden until the player dies.
    /// </summary>
    private static void DeathUi(Transform _die)
    {
        _die.gameObject.SetActive(false);
        GameObject background = Ui("Background", _die, true);
        GameObject gears = Ui("Gears", _die, true);
        var gear = new RectTransform[6];
        for (int i = 0; i < gear.Length; i++)
            gear[i] = Ui("Gear" + i, gears.transform, true).GetComponent<RectTransform>();
        var broken = new RectTransform[2];
        for (int i = 0; i < broken.Length; i++)
            broken[i] = Ui("BrokenGear" + i, _die, true).GetComponent<RectTransform>();
        GameObject destroyText = Ui("DestroyText", _die, true);
        GameObject quitText = Ui("QuitToMainMenuText", _die, true);
        GameObject quitPanel = Ui("QuitPanel", _die, true);
        _die.gameObject.AddComponent<DyingAnimation>()
            .Set("quitPanel", quitPanel)
            .Set("backgroundImageGO", background)
            .Set("backgroundImage", background.AddComponent<Image>())
            .Set("quitToMainMenuText", quitText)
            .Set("gearsParent", gears)
            .Set("gears", gear)
            .Set("brokenGear", broken)
            .Set("destroyTextGO", destroyText)
            .Set("destroyTextImage", destroyText.AddComponent<Image>())
            .Set("DissolveMat", new Material(new Shader()))
            .Set("startDuring", 1f);
        _die.gameObject.SetActive(true);
    }

    #endregion

    #region Lobby

    /// <summary>
    /// The lobby's combat pieces (movement's LobbyScene calls this): the DPS dummy hanging in the
    /// air with its HitSensor and DpsUi, its switch on the ground, the weapon grade upgrader
    /// (100 gold a roll) by the wall, and two hanging hazards: the
    /// crusher (a damage box that hits the player or a raised shield once and knocks back) and the
    /// spikes (a damage aura that hurts the player every 0.2 s while it is inside).
    /// </summary>
    public static void CombatLobby(Transform _lobby)
    {
        DPSCalculator calculator = DpsDummy(_lobby);

        GameObject button = Object("DpsSwitch", _lobby);
        button.transform.position = DpsSwitchPosition;
        BoxCollider2D buttonBox = button.AddComponent<BoxCollider2D>();
        buttonBox.size = new Vector2(0.6f, 1f);
        buttonBox.isTrigger = true;
        button.AddComponent<DPSCalculatorSwitch>()
            .Set("calculator", calculator)
            .Set("spriteRenderers", new[] { button.AddComponent<SpriteRenderer>() });
        button.SetActive(true);

        GameObject upgrader = Object("GradeUpgrader", _lobby);
        upgrader.transform.position = GradeUpgraderPosition;
        BoxCollider2D upgraderBox = upgrader.AddComponent<BoxCollider2D>();
        upgraderBox.size = new Vector2(0.5f, 1f);
        upgraderBox.isTrigger = true;
        GameObject price = Object("Price", upgrader.transform);
        ShopFieldGoldUIObject priceUi = price.AddComponent<ShopFieldGoldUIObject>().Set("text", price.AddComponent<TextMeshPro>());
        upgrader.AddComponent<GoldUpgradeWeaponGrade>()
            .Set("spriteRenderers", new[] { upgrader.AddComponent<SpriteRenderer>() })
            .Set("m_Gold", 100)
            .Set("shopFieldGoldUIObject", priceUi)
            .Set("audioController", Sound("Roll", upgrader.transform))
            .Set("goodParticles", new ParticleSystem[0])
            .Set("badParticles", new ParticleSystem[0]);
        ActivateAll(upgrader.transform);

        GameObject crusher = Object("Crusher", _lobby);
        crusher.transform.position = CrusherPosition;
        BoxCollider2D crusherBox = crusher.AddComponent<BoxCollider2D>();
        crusherBox.size = new Vector2(0.6f, 0.3f);
        crusherBox.isTrigger = true;
        GameObject impact = Object("Impact", crusher.transform);
        DamageBoxHandlerRobotChop chop = crusher.AddComponent<DamageBoxHandlerRobotChop>();
        chop.Effector = BlankAnimator("Effector", crusher.transform);
        chop.impactBox = impact;
        chop.damage = 30f;
        chop.knockBack = 6f;
        ActivateAll(crusher.transform);

        GameObject spikes = Object("Spikes", _lobby);
        spikes.transform.position = SpikesPosition;
        CircleCollider2D spikesCircle = spikes.AddComponent<CircleCollider2D>();
        spikesCircle.radius = 0.6f;
        spikesCircle.isTrigger = true;
        DamageBoxHandlerRustDrone aura = spikes.AddComponent<DamageBoxHandlerRustDrone>();
        aura.damage = 20f;
        spikes.SetActive(true);
    }

    /// <summary>
    /// The DPS dummy: a trigger box on the monster layer with its HitSensor (the dummy takes the
    /// hits), DPSCalculator and the DpsUi panel (hidden until the meter runs).
    /// </summary>
    private static DPSCalculator DpsDummy(Transform _lobby)
    {
        GameObject dummy = Object("DpsDummy", _lobby);
        dummy.layer = Layer("Monster");
        dummy.transform.position = DpsDummyPosition;
        BoxCollider2D box = dummy.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.8f, 1.4f);
        box.isTrigger = true;

        GameObject panel = Object("DpsUi", dummy.transform);
        GameObject canvas = Object("Canvas", panel.transform);
        DpsUi ui = panel.AddComponent<DpsUi>()
            .Set("canvas", canvas)
            .Set("totalDamage", Label("TotalDamage", canvas.transform))
            .Set("totalTime", Label("TotalTime", canvas.transform))
            .Set("totalCount", Label("TotalCount", canvas.transform))
            .Set("dps", Label("Dps", canvas.transform));
        panel.SetActive(true);

        HitSensor sensor = dummy.AddComponent<HitSensor>()
            .Set("hitObject", dummy)
            .Set("objectType", ObjectType.Object)
            .Set("isHit", true)
            .Set("isKnockBack", false);
        DPSCalculator calculator = dummy.AddComponent<DPSCalculator>()
            .Set("hitSensor", sensor)
            .Set("audioController", Sound("Cue", dummy.transform))
            .Set("dpsUi", ui);
        dummy.SetActive(true);
        return calculator;
    }

    #endregion

    #region Options, explosions and the other shields

    /// <summary>
    /// The default weapon (in the prefab scene) carrying one of the Option_* classes with plain
    /// values, as a weapon with that option would: BackStreet, DashCrash, Expert (stack of 15 at
    /// most, 1 damage a stack), Overemission (per loaded round +1 bullet speed, +0.1 size, +0.1
    /// explosion range), RangePerChargingGauge (0.5 range a gauge unit, on the explosive charging
    /// weapon), Recycle (5 curse a normal round; the charged round hits for twice the curse: the
    /// charging weapon fires normal rounds while it charges, and its charged round is a second
    /// bullet group), SevenStar (two star points beside the muzzle) and SoulFlame.
    /// </summary>
    private static GameObject OptionWeapon(string _option)
    {
        return InPrefabScene(() =>
        {
            FiringMode mode = _option == "RangePerChargingGauge" || _option == "Recycle" ? FiringMode.Charging : FiringMode.SemiAuto;
            GameObject weapon = WeaponPrefab(mode, ReloadType.Manual);
            weapon.SetActive(false);
            Weapon template = weapon.GetComponent<Weapon>();
            GameObject chargeEffect = null;
            switch (_option)
            {
                case "BackStreet":
                    weapon.AddComponent<Option_BackStreet>();
                    break;
                case "DashCrash":
                    weapon.AddComponent<Option_DashCrash>();
                    break;
                case "Expert":
                    weapon.AddComponent<Option_Expert>().Set("maxAffectCount", 15).Set("damagePerCount", 1f);
                    break;
                case "Overemission":
                    weapon.AddComponent<Option_Overemission>()
                        .Set("absoluteBulletSpeed", 1f)
                        .Set("bulletScale", 0.1f)
                        .Set("explosionScale", 0.1f);
                    break;
                case "RangePerChargingGauge":
                    Explosive(template);
                    weapon.AddComponent<Option_RangePerChargingGauge>().Set("rangeRatio", 0.5f);
                    break;
                case "Recycle":
                    template.Set("isLimitAttack", false);
                    template.bulletGroup = new[] { template.bulletGroup[0], template.bulletGroup[0] };
                    template.bulletGroup[1].bulletPrefab = BulletPrefab();
                    weapon.AddComponent<Option_Recycle>()
                        .Set("debuffCountPerBullet", 5f)
                        .Set("multiplierDebuffCount", 2f);
                    break;
                case "SevenStar":
                    Transform aim = weapon.transform.GetChild(0);
                    var stars = new Transform[2];
                    for (int i = 0; i < stars.Length; i++)
                    {
                        stars[i] = Object("Star" + i, aim).transform;
                        stars[i].localPosition = new Vector3(0.5f, i == 0 ? 0.15f : -0.15f, 0f);
                    }
                    weapon.AddComponent<Option_SevenStar>()
                        .Set("defaultEffect", (chargeEffect = Object("ChargeEffect", aim)).transform)
                        .Set("chargingEffects", stars)
                        .Set("weaponAngle", aim);
                    break;
                case "SoulFlame":
                    weapon.AddComponent<Option_SoulFlame>();
                    break;
            }
            ActivateAll(weapon.transform);
            HideWeaponEffects(weapon.transform);
            if (chargeEffect != null)
                chargeEffect.SetActive(false);
            return weapon;
        });
    }

    /// <summary>
    /// The semi-automatic default weapon whose rounds explode where they end (in the prefab
    /// scene): 20 damage within a radius of 2, less half of it from a quarter to three quarters of
    /// the radius. Its ExplosionSizeController shows the blast sized by the range for 0.2 s a shot
    /// (hidden 0.3 s later) and its ExplosionGUI the blast's area at the aim while a charge is
    /// held (half the range).
    /// </summary>
    private static GameObject ExplosiveWeaponVariant()
    {
        return InPrefabScene(() =>
        {
            GameObject weapon = WeaponPrefab(FiringMode.SemiAuto, ReloadType.Manual);
            Explosive(weapon.GetComponent<Weapon>());
            return weapon;
        });
    }

    private static void Explosive(Weapon _weapon)
    {
        _weapon.bulletGroup[0].explosionActivation = true;
        _weapon.bulletGroup[0].explosionPrefab = ExplosionPrefab();
        _weapon.bulletGroup[0].explosionDamage = 20f;
        _weapon.bulletGroup[0].explosionRange = 2f;
        _weapon.bulletGroup[0].explosionKnockBack = 0f;
        _weapon.bulletGroup[0].reduceRate = 0.5f;
        _weapon.bulletGroup[0].startReduction = 0.25f;
        _weapon.bulletGroup[0].endReduction = 0.75f;

        GameObject size = Object("ExplosionSize", _weapon.transform);
        Object("Range", size.transform).SetActive(true);
        _weapon.gameObject.AddComponent<ExplosionSizeController>()
            .Set("sizeObj", size)
            .Set("particleSystems", new[] { size.AddComponent<ParticleSystem>() })
            .Set("playTime", 0.2f)
            .Set("deactiveTime", 0.3f);
        GameObject marker = Object("ExplosionMarker", _weapon.transform);
        Object("Area", marker.transform).SetActive(true);
        _weapon.gameObject.AddComponent<ExplosionGUI>()
            .Set("guiObject", marker)
            .Set("scaleRatio", 0.5f);
    }

    /// <summary>
    /// A pooled explosion: its blast (the child the range scales) and the layers it reaches: the
    /// monsters and also the player and its shield, which a player's own blast (isPlayerHit off)
    /// must spare (a blast that hurt the player would give it half of the damage).
    /// </summary>
    private static GameObject ExplosionPrefab()
    {
        GameObject explosion = Object("BulletExplosion");
        Object("Blast", explosion.transform);
        ReturnObject returnObject = Pooled(explosion);
        explosion.AddComponent<BulletExplosion>()
            .Set("scaleRatio", 1f)
            .Set("layerMask", (LayerMask)Mask("Monster", "Enemy", "Player", "PlayerShield"))
            .Set("isPlayerHit", false)
            .Set("playerHitRatio", 0.5f)
            .Set("isReturn", true)
            .Set("returnObject", returnObject);
        ActivateAll(explosion.transform);
        return explosion;
    }

    /// <summary>
    /// The default shield with another type (in the prefab scene): Mount drops the shield 4 ahead
    /// of the player and keeps three quarters of each hit (the player takes the rest), and its
    /// fall fires a shield bullet upward; MountAddForce throws a shield projectile forward with an
    /// impulse of 5 that sets the shield down where it lands.
    /// </summary>
    private static GameObject ShieldVariant(ShieldType _type)
    {
        return InPrefabScene(() =>
        {
            GameObject device = CombatShieldPrefab();
            device.SetActive(false);
            Shield shield = device.GetComponent<Shield>()
                .Set("shieldType", _type)
                .Set("shieldDistance", _type == ShieldType.Mount ? 4f : 5f)
                .Set("divideDamage", _type == ShieldType.Mount ? 0.75f : 0f);
            if (_type == ShieldType.Mount)
            {
                shield.shieldBulletActivation = true;
                shield.shieldBulletPrefab = ShieldBulletPrefab();
                shield.isDirectionRight = false;
            }
            else
            {
                shield.Set("shieldProjectile", ShieldProjectilePrefab());
            }
            device.SetActive(true);
            return device;
        });
    }

    /// <summary>
    /// The default shield with one more part (in the prefab scene): "RangeAttack" puts
    /// ShieldRangeAttack beside TypeOfShield (while a shield is up, a hit on the player blasts the
    /// monsters within 3 for twice the player's damage, then cools down for 1 s); "Magnetic" puts
    /// ShieldMagnetic on the raised shield (every 0.25 s it hits the monsters inside its box).
    /// </summary>
    private static GameObject ShieldPartVariant(string _part)
    {
        return InPrefabScene(() =>
        {
            GameObject device = CombatShieldPrefab();
            device.SetActive(false);
            LayerMask monsters = Mask("Monster", "Enemy");
            if (_part == "RangeAttack")
            {
                GameObject blast = Object("Blast", device.transform);
                device.AddComponent<ShieldRangeAttack>()
                    .Set("layerMask", monsters)
                    .Set("radius", 3f)
                    .Set("damage", 2f)
                    .Set("coolTime", 1f)
                    .Set("particleObj", blast);
            }
            else
            {
                GameObject body = ShieldBodyPrefab();
                body.AddComponent<ShieldMagnetic>()
                    .Set("col2D", body.GetComponent<Collider2D>())
                    .Set("layerMask", monsters);
                device.GetComponent<Shield>().Set("shieldPrefab", body);
            }
            device.SetActive(true);
            return device;
        });
    }

    /// <summary>The shield's bullet: a small trigger body that flies at 10 and hits monsters.</summary>
    private static GameObject ShieldBulletPrefab()
    {
        GameObject bullet = Object("ShieldBullet");
        bullet.layer = Layer("PlayerBullet");
        Rigidbody2D body = bullet.AddComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        CircleCollider2D collider = bullet.AddComponent<CircleCollider2D>();
        collider.radius = 0.2f;
        collider.isTrigger = true;
        Pooled(bullet);
        bullet.AddComponent<ShieldBullet>()
            .Set("layerMask", (LayerMask)Mask("Monster", "Enemy"))
            .Set("speed", 10f)
            .Set("penetratingPower", 0f)
            .Set("knockBack", 0f);
        bullet.SetActive(true);
        return bullet;
    }

    /// <summary>The thrown shield: a falling trigger ball that looks for the ground just below it.</summary>
    private static GameObject ShieldProjectilePrefab()
    {
        GameObject projectile = Object("ShieldProjectile");
        projectile.layer = Layer("PlayerShield");
        projectile.AddComponent<Rigidbody2D>().gravityScale = 1f;
        CircleCollider2D collider = projectile.AddComponent<CircleCollider2D>();
        collider.radius = 0.2f;
        collider.isTrigger = true;
        ReturnObject returnObject = Pooled(projectile);
        projectile.AddComponent<ShieldProjectile>()
            .Set("layerMask", (LayerMask)Mask("Ground"))
            .Set("rayDistance", 0.05f)
            .Set("returnObject", returnObject);
        projectile.SetActive(true);
        return projectile;
    }

    #endregion
}
