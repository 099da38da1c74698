using System.Collections.Generic;
using Cinemachine;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using When = UnityEngine.RuntimeAnimatorController;
using Mode = UnityEngine.RuntimeAnimatorController.ConditionMode;

/// <summary>
/// The boss scenes ("Boss0".."Boss5") and the final map ("Boss6", behind boss 5's exit door): each an
/// arena (ground, walls, the StageController that places the player and ends the fade, the screen
/// Volume), the boss's health bar (BossHealthUI, DisableBossHPPlayerDeath), the boss with its scripts,
/// the reward spawner (AddressableBossSpawner) and the exit door (InteractiveLoadScene, shown when the
/// boss dies). The boss scene i follows the boss collection's order (the breeds that
/// MobAllRefObjectsCollect.CheckBossBreed maps to 0..6): 0 the Scrap Tumor, 1 the Researcher,
/// 2 the Traffic Warder, 3 the Transporter, 4 the Guardian, 5 the Blasphemer, 6 the Anemone's final map.
/// </summary>
public static partial class Layouts
{
    /// <summary>The final map's index among the boss scenes (GameManager has no other scene list left).</summary>
    public const int FinalMapIndex = 6;

    /// <summary>Where the player lands in a boss arena.</summary>
    public static readonly Vector2 BossArenaStart = new Vector2(-8f, 0.5f);

    /// <summary>Where the boss stands (or hovers) in its arena.</summary>
    public static readonly Vector2 BossPoint = new Vector2(4f, 2f);

    /// <summary>Where the exit door stands: right of the boss, on the ground.</summary>
    public const float BossExitX = 12f;

    /// <summary>
    /// Registers the boss scenes and the bosses' projectile prefabs, and a plain effect under every
    /// monster effect key (before the stage's monsters register theirs, which then take the key).
    /// </summary>
    private static void RegisterBossScenes()
    {
        BossPrefabs();
        MoreMonsterKinds();
        RegisterClip(BossFightBgmKey, 60f);
        Catalog.RegisterScene(BossKey(0), ScrapTumorScene);
        Catalog.RegisterScene(BossKey(1), ResearcherScene);
        Catalog.RegisterScene(BossKey(2), TrafficWarderScene);
        Catalog.RegisterScene(BossKey(3), TransporterScene);
        Catalog.RegisterScene(BossKey(4), GuardianScene);
        Catalog.RegisterScene(BossKey(5), BlasphemerScene);
        Catalog.RegisterScene(BossKey(FinalMapIndex), FinalMapScene);
    }

    /// <summary>The music the bosses fade in when their fight starts (AudioManager's second BGM).</summary>
    public const string BossFightBgmKey = "BGM_BossFight";

    /// <summary>AudioManager.m_BGMAssetReference: the clips loaded up front for the second BGM.</summary>
    private static AssetReference[] BossFightMusic() => new[] { new AssetReference(BossFightBgmKey) };

    // ------------------------------------------------------------------ the arena

    /// <summary>
    /// A boss arena: ground 40 wide with its top at y = 0, walls at x = -20 and 20, the camera and
    /// the StageController, the Volume (MonsterManager adds the roots the bosses find by name,
    /// "AllMobprojectiles" and "AllTemporaryMobs", after each scene load); SwitchMoneyUIOnBossScene
    /// hides the HUD's money while the scene is loaded.
    /// </summary>
    private static GameObject Arena()
    {
        GameObject arena = Object("Arena");
        Block("Ground", arena.transform, "Ground", new Vector2(0f, -1f), new Vector2(40f, 2f));
        Block("LeftWall", arena.transform, "Ground", new Vector2(-20.5f, 6f), new Vector2(1f, 14f));
        Block("RightWall", arena.transform, "Ground", new Vector2(20.5f, 6f), new Vector2(1f, 14f));
        GameObject camera = Object("BossCamera", arena.transform);
        CinemachineVirtualCamera virtualCamera = camera.AddComponent<CinemachineVirtualCamera>();
        camera.SetActive(true);
        arena.AddComponent<StageController>()
            .Set("isFadeOut", true)
            .Set("isMovePosition", true)
            .Set("startPosition", BossArenaStart)
            .Set("cinemachine", virtualCamera);
        arena.AddComponent<SwitchMoneyUIOnBossScene>();
        arena.SetActive(true);
        ScreenVolume();
        return arena;
    }

    /// <summary>
    /// The boss's health bar: "BossUI" with BossHealthUI (its bar "BossUI/Bar" hidden until the
    /// intro shows it) and DisableBossHPPlayerDeath (hides it when the player dies).
    /// </summary>
    private static GameObject BossHealthBar()
    {
        GameObject canvas = Object("BossUI");
        canvas.AddComponent<Canvas>();
        RectTransform bar = Ui("Bar", canvas.transform).GetComponent<RectTransform>();
        RectTransform main = Ui("Main", bar, true).GetComponent<RectTransform>();
        main.sizeDelta = new Vector2(400f, 20f);
        BossHealthUI health = canvas.AddComponent<BossHealthUI>()
            .Set("ui", bar)
            .Set("hpMainSize", main)
            .Set("speed_hpBackgournd", 0.5f)
            .Set("speed_hpMain", 0.2f)
            .Set("hpBackgroundMat", new Material(new Shader()))
            .Set("hpMainMat", new Material(new Shader()))
            .Set("hpStart", Sound("HpStart", canvas.transform));
        canvas.AddComponent<DisableBossHPPlayerDeath>().Set("bossHealthUI", health);
        canvas.SetActive(true);
        return canvas;
    }

    /// <summary>The rewards: two item rolls, an equipment roll and a weapon roll at four points near the boss.</summary>
    private static AddressableBossSpawner BossRewards(MonsterController _boss)
    {
        GameObject rewards = Object("BossRewards");
        var points = new List<Transform>();
        for (int i = 0; i < 4; i++)
        {
            GameObject point = Object("Point" + i, rewards.transform);
            point.transform.position = new Vector3(BossPoint.x - 3f + 1.5f * i, 0.5f, 0f);
            point.SetActive(true);
            points.Add(point.transform);
        }
        AddressableBossSpawner spawner = rewards.AddComponent<AddressableBossSpawner>()
            .Set("itemAssets", Rewards(ItemKey(2), ItemKey(3)))
            .Set("equipmentAssets", Rewards(ItemKey(4)))
            .Set("weaponAssets", Rewards(ItemKey(5)))
            .Set("spawnPoints", points)
            .Set("monsterController", _boss);
        rewards.SetActive(true);
        return spawner;
    }

    private static List<SpawnAsset> Rewards(params string[] _keys)
    {
        var list = new List<SpawnAsset>();
        foreach (string key in _keys)
            list.Add(new SpawnAsset { asset = new AssetReference(key), percentage = 1f / _keys.Length, condition = SpawnAssetCondition.None });
        return list;
    }

    /// <summary>
    /// The exit door (hidden until the boss dies): to the next stage, raising the level; boss 5's
    /// leads to the final map.
    /// </summary>
    private static void BossExit(int _index, MonsterController _boss)
    {
        GameObject door = Object("ExitDoor");
        door.transform.position = new Vector3(BossExitX, 1f, 0f);
        SpriteRenderer[] sprites = Interactable(door);
        bool last = _index == BossSceneCount - 2;
        door.AddComponent<InteractiveLoadScene>()
            .Set("sceneMode", last ? SceneMode.Boss : SceneMode.Stage)
            .Set("sceneIndex", last ? FinalMapIndex : _index + 1)
            .Set("isUpdateStage", !last)
            .Set("monsterController", _boss)
            .Set("spriteRenderers", sprites)
            .Set("audioController", door.GetComponent<AudioController>());
        door.SetActive(true);
    }

    // ------------------------------------------------------------------ the way to a boss for gold

    /// <summary>Where the teleport NPC stands in a stage's spawn room: left of the player's start.</summary>
    public const float BossNpcX = -5f;

    /// <summary>
    /// A stage's teleport NPC (NpcBossController) in its spawn room: talking to it opens the talk box
    /// in teleport mode, whose last line shows the Teleport button (BossGoldButton). Called from the
    /// stage's layout.
    /// </summary>
    public static void BossNpc()
    {
        GameObject npc = Object("BossNpc");
        npc.transform.position = new Vector3(BossNpcX, 1f, 0f);
        npc.AddComponent<NpcBossController>().Set("spriteRenderers", Interactable(npc));
        npc.SetActive(true);
    }

    /// <summary>
    /// The talk box's Teleport button as NpcBossGoldButton: its price on the button's label; a click
    /// closes the talk and, if the player can pay, takes them to the stage's boss. Called from the
    /// talk box's layout.
    /// </summary>
    public static void BossGoldButton(TalkToNpc _talk, Button _teleport, TextMeshProUGUI _price)
    {
        NpcBossGoldButton gold = _teleport.gameObject.AddComponent<NpcBossGoldButton>().Set("goldText", _price);
        _teleport.onClick.AddListener(() =>
        {
            _talk.Btn_TurnOffUI();
            gold.LoadBossScene();
        });
    }

    /// <summary>A boss body: MonsterController (no movement of its own, no tracking), its hit sensor, its animator.</summary>
    private static GameObject BossBody(string _name, Transform _parent, int _breed, int _stat, string _code,
        SituationStateSelected[] _states, Vector2 _size, RuntimeAnimatorController _animator, params int[] _attacks)
    {
        GameObject boss = Monster(_name, Identity(_breed, _stat, (int)MonsterMovementType.noneMove, MonsterTrackGroup.nullAdd, _attacks),
            _code, _states, 0f, _size, _animator, 0f);
        boss.transform.SetParent(_parent);
        boss.transform.position = BossPoint;
        boss.transform.rotation = Quaternion.identity;
        // A boss drops its rewards through AddressableBossSpawner, not the monsters' drop table.
        boss.transform.GetChild(boss.transform.childCount - 1).GetComponent<ConsumableSpawner>().Set("deactiveSpawn", true);
        return boss;
    }

    /// <summary>
    /// A boss of foot type Stuck is a block of ground (its foot type's layer): its body's box stands
    /// inside its hit sensor, so the player's shots find the sensor before the ground.
    /// </summary>
    private static void BodyInsideSensor(GameObject _boss, Vector2 _size) => _boss.GetComponent<BoxCollider2D>().size = _size;

    /// <summary>A blank animator of a boss's part, its parameters stored and read back.</summary>
    private static Animator PartAnimator(string _name, Transform _parent)
    {
        GameObject part = Object(_name, _parent);
        Animator animator = part.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController().AddState("Idle");
        part.SetActive(true);
        return animator;
    }

    private static GameObject Point(string _name, Transform _parent, Vector2 _local)
    {
        GameObject point = Object(_name, _parent);
        point.transform.localPosition = _local;
        point.SetActive(true);
        return point;
    }

    // ------------------------------------------------------------------ prefabs

    /// <summary>The bosses' projectiles and effects, registered under their table keys.</summary>
    private static void BossPrefabs()
    {
        InPrefabScene(() =>
        {
            GameObject shot = Projectile<PrjctBossResrcherTp1>("ResearcherShot", 0.2f, (_handler, _body) => { });
            _ = shot.GetComponent<PrjctBossResrcherTp1>().Set("objEndPoint", Point("EndPoint", shot.transform, new Vector2(0.2f, 0f)));
            Prefab(TableKey<BossProjectileUnitPrefab>("prjcResrcherTp1"), shot);
            Prefab(TableKey<MobProjectileUnitPrefabs>("prjcEliteTrfcWrdrTp1"),
                Projectile<PrjctEliteTrfcWrdrTp1>("TrafficWarderShot", 0.2f, (_handler, _body) => _handler.Set("rigid", _body)));
            Prefab(TableKey<MobProjectileUnitPrefabs>("prjcEliteGuardianTp1"),
                Projectile<PrjctEliteGuardianTp1>("GuardianBullet", 0.15f, (_handler, _body) => _handler.Set("rigid", _body)));
            Prefab(TableKey<MobProjectileUnitPrefabs>("prjcEliteGuardianTp2"),
                Projectile<PrjctEliteGuardianTp2>("GuardianStomp", 0.3f, (_handler, _body) => _handler.Set("rigid", _body)));
            Prefab(TableKey<MobProjectileUnitPrefabs>("prjcEliteGuardianTp3"),
                Projectile<PrjctEliteGuardianTp3>("GuardianSpread", 0.15f, (_handler, _body) => _handler
                    .Set("rigid", _body).Set("audioContrScript", PunchSound(_handler.transform))));
            Prefab(TableKey<MobDamageUnitPrefabs>("dmgObEliteGuardianTp1"),
                Projectile<DmgBoxHndlrGuardianTp1>("GuardianCatch", 0.5f, (_handler, _body) => { }));
            Prefab(TableKey<BossProjectileUnitPrefab>("prjcTransprtTp1"),
                Projectile<PrjctBossTransprtrTp1>("TransporterShot", 0.15f, (_handler, _body) => _handler
                    .Set("rigid", _body).Set("audioContrScript", PunchSound(_handler.transform))));
            Prefab(TableKey<BossProjectileUnitPrefab>("prjcTransprtTp2"),
                Projectile<PrjctBossTransprtrTp2>("TransporterShell", 0.2f, (_handler, _body) => _handler
                    .Set("rigid", _body).Set("audioContrScript", PunchSound(_handler.transform))));
            Prefab(TableKey<BossProjectileUnitPrefab>("prjcScrapTumorTp1"), TumorHand());
            Prefab(TableKey<BossProjectileUnitPrefab>("prjcScrapTumorTp2"),
                Projectile<PrjctSmallScrapTumorTp1>("TumorSpit", 0.15f, (_handler, _body) => _body.gravityScale = 1f));
            // The Blasphemer's wreckage (the rain of wreckage, MobAreaRainningWreckage, fires all three
            // from its top edge; their type, hidden from the inspector, is 1 on each: they fall till they
            // meet the ground) and its main shot, the black hole's bullet (its hole shot fires it, code
            // 16100301).
            Prefab(TableKey<BossProjectileUnitPrefab>("prjcBlasphemerTp1"),
                Projectile<BulletBoxBlaspHole>("BlackHoleBullet", 0.3f, (_handler, _body) => _handler.Set("rigid", _body)
                    .Set("_col", _handler.GetComponent<Collider2D>()).Set("particle", _handler.gameObject.AddComponent<ParticleSystem>())));
            foreach (string key in new[] { "prjcBlasphemerWrckageTp1", "prjcBlasphemerWrckageTp2", "prjcBlasphemerWrckageTp3" })
                Prefab(TableKey<BossProjectileUnitPrefab>(key), Projectile<PrjcBlaspWreckage>(key, 0.3f, (_handler, _body) => _handler.isAllowedColGround = true));
            foreach (System.Reflection.FieldInfo field in typeof(MonsterEffectPrefabs).GetFields())
            {
                if (field.FieldType == typeof(AssetReference))
                    Prefab(TableKey<MonsterEffectPrefabs>(field.Name), Effect(field.Name));
            }
            for (int i = 1; i <= 6; i++)
                Prefab(TableKey<EffectBossDeath>("effectBossDeathTp" + i), Effect("BossDeath" + i));
            Catalog.RegisterPrefab(BossSkillKey, UnlockReward<InteractorUnlockItemObject>(BossSkillKey, null, "Skill", BossSkillIndex).gameObject);
        });
    }

    // ------------------------------------------------------------------ boss 0: the Scrap Tumor

    /// <summary>
    /// Boss 0: the Scrap Tumor (breed 1006), a mass on the arena's right: its intro clip (its end
    /// shows the health bar), its three mouths, the path-find box where its hands come up every two
    /// seconds; its patterns (MonsterController's tree): the spit volley from mouth 2 at the root, under
    /// it the scrap call (scream 1) and the spit volley from mouth 3; under the scrap call the cell
    /// dust call (scream 2) and the great dust call (scream 3). The spit volleys play scream clips 2
    /// and 3 too; the calls, listed after them, are what those clips' events bring (the tumor's script
    /// wires the last listed). Its idle clip lets it die at its last 0.1. As the first boss, it drops
    /// a skill (FirstBossSkill).
    /// </summary>
    private static void ScrapTumorScene()
    {
        Arena();
        GameObject healthBar = BossHealthBar();
        var clips = new RuntimeAnimatorController()
            .AddState(AnimCtrlrScrapTumor.CLIP_Intro, 2f)
            .AddEvent(AnimCtrlrScrapTumor.CLIP_Intro, 0.95f, "FuncEventRunOnIntroOver")
            .AddState(AnimCtrlrScrapTumor.CLIP_IDLE, 1f)
            .AddEvent(AnimCtrlrScrapTumor.CLIP_IDLE, 0.5f, "FuncEventInpectHp")
            .AddState(AnimCtrlrScrapTumor.CLIP_DEATH, 2f)
            .AddEvent(AnimCtrlrScrapTumor.CLIP_DEATH, 0.5f, "FuncEventExplosionForItemDrop")
            .AddTransition(null, AnimCtrlrScrapTumor.CLIP_DEATH, -1f, When.When("readyForDeath", Mode.If))
            .AddTransition(AnimCtrlrScrapTumor.CLIP_Intro, AnimCtrlrScrapTumor.CLIP_IDLE, 1f);
        for (int number = 1; number <= 3; number++)
        {
            string clip = "ClipScrapTumorScreamTp" + number;
            clips.AddState(clip, 1.5f)
                .AddTransition(AnimCtrlrScrapTumor.CLIP_IDLE, clip, -1f, When.When("readyForAtck", Mode.If), When.When("AttackNumber", Mode.Equals, number))
                .AddTransition(clip, AnimCtrlrScrapTumor.CLIP_IDLE, 1f, When.When("readyForAtck", Mode.IfNot))
                .AddEvent(clip, 0.5f, "FuncEventRecallTp" + number);
        }

        GameObject tumor = BossBody("ScrapTumor", null, 1006, (int)MonsterStatBaseType.BOSS_SCRAP_TUMOR, "1100",
            new[] { SituationStateSelected.General, SituationStateSelected.General }, new Vector2(4f, 6f), clips,
            16100604, 16100601, 16100605, 16100602, 16100603);
        tumor.transform.position = new Vector3(10f, 3f, 0f);
        tumor.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        tumor.GetComponent<MonsterSight>().Set("sightRange", 40f);
        GameObject hands = PathFindBox(null, new Vector2(0f, 1f), new Vector2(16f, 2f));
        tumor.AddComponent<AnimCtrlrScrapTumor>()
            .Set("mobCtrlr", tumor.GetComponent<MonsterController>())
            .Set("mouthTp1", Point("Mouth1", tumor.transform, new Vector2(-2f, 2f)))
            .Set("mouthTp2", Point("Mouth2", tumor.transform, new Vector2(-2f, 0f)))
            .Set("mouthTp3", Point("Mouth3", tumor.transform, new Vector2(-2f, -2f)))
            .Set("scriptForPlaceDmgbox", hands.GetComponent<GraphPathFindObjectController>())
            .Set("objForHeathUI", healthBar)
            .Set("mainBGM", new AssetReference(BossFightBgmKey))
            .Set("environmentBGM", new AssetReference());
        tumor.SetActive(true);
        ScrapWall();

        MonsterController boss = tumor.GetComponent<MonsterController>();
        BossRewards(boss);
        BossExit(0, boss);
        FirstBossSkill(boss);
    }

    /// <summary>The skill the first boss drops (the save file's skill index) and its prefab's key.</summary>
    public const int BossSkillIndex = 1;
    public const string BossSkillKey = "BossSkill";

    /// <summary>Where the first boss's skill drops: between the rewards and the tumor, on the ground.</summary>
    public const float BossSkillX = 7f;

    /// <summary>
    /// The first boss's skill (AddressableSkillDeathCountAndBossSpawner with the boss): as the boss's
    /// death starts, the skill's unlock (BossSkillKey, picked up with the interaction key) drops, unless
    /// the save file has it already.
    /// </summary>
    private static void FirstBossSkill(MonsterController _boss)
    {
        GameObject spawner = Object("BossSkillSpawner");
        spawner.transform.position = new Vector3(BossSkillX, 0.5f, 0f);
        spawner.AddComponent<AddressableSkillDeathCountAndBossSpawner>()
            .Set("monsterController", _boss)
            .Set("skillAsset", new AssetReference(BossSkillKey))
            .Set("skillIndex", BossSkillIndex);
        spawner.SetActive(true);
    }

    /// <summary>Where the Scrap Tumor's wall of scrap stands, between the player's landing and the tumor.</summary>
    public const float ScrapWallX = -3f;

    /// <summary>
    /// The Scrap Tumor's wall of scrap: "ScrapWallParts" holds three parts (breed 1007, each
    /// AnimCtrlrScrapPartial: its intro once the player is within 10, its death clip), and the wall
    /// itself (breed 1008, AnimCtrlrScrapWalls) whose health is the sum of its parts' and falls as
    /// each part dies, so the wall goes with its last part.
    /// </summary>
    private static void ScrapWall()
    {
        GameObject parts = Object("ScrapWallParts");
        parts.transform.position = new Vector3(ScrapWallX, 0f, 0f);
        for (int i = 0; i < 3; i++)
        {
            var clips = new RuntimeAnimatorController()
                .AddState("ClipIdleScrapPartial", 1f)
                .AddState("ClipIntroScrapPartial", 1f)
                .AddState("ClipDeathScrapPartial", 1f)
                .AddTransition(null, "ClipDeathScrapPartial", -1f, When.When("readyForDeath", Mode.If))
                .AddTransition("ClipIdleScrapPartial", "ClipIntroScrapPartial", -1f, When.When("readyForIntro", Mode.If));
            GameObject part = BossBody("ScrapPart" + i, parts.transform, 1007, (int)MonsterStatBaseType.BOSS_SCRAP_PARTIAL, "1100",
                new[] { SituationStateSelected.General, SituationStateSelected.General }, new Vector2(2.5f, 2f), clips,
                (int)MobHitRelatedPatternType.HitClose);
            part.transform.position = new Vector3(ScrapWallX, 1f + 2f * i, 0f);
            BodyInsideSensor(part, new Vector2(1.5f, 2f));
            part.AddComponent<AnimCtrlrScrapPartial>().Set("mobController", part.GetComponent<MonsterController>());
            part.SetActive(true);
        }
        parts.SetActive(true);

        GameObject wall = BossBody("ScrapWall", null, 1008, (int)MonsterStatBaseType.BOSS_SCRAP_WALLS, "1100",
            new[] { SituationStateSelected.General, SituationStateSelected.General }, new Vector2(1.5f, 1f), Blank(),
            (int)MobHitRelatedPatternType.HitClose);
        // Its own body caps the column of parts (shots at a part hit the part).
        wall.transform.position = new Vector3(ScrapWallX, 6.5f, 0f);
        wall.AddComponent<AnimCtrlrScrapWalls>()
            .Set("mobController", wall.GetComponent<MonsterController>())
            .Set("nameStandObject", "ScrapWallParts");
        wall.SetActive(true);
    }

    /// <summary>The Scrap Tumor's hand (its damage box): its own clips (idle, then death when its time is up or it hits).</summary>
    private static GameObject TumorHand()
    {
        GameObject hand = Object("TumorHand");
        hand.AddComponent<BoxCollider2D>().isTrigger = true;
        hand.AddComponent<SpriteRenderer>();
        Animator animator = hand.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController()
            .AddState("ClipIdleTumorBullet", 1f)
            .AddState("ClipDeathTumorBullet", 0.5f)
            .AddTransition(null, "ClipDeathTumorBullet", -1f, When.When("readyForDeath", Mode.If))
            .AddTransition("ClipDeathTumorBullet", "ClipIdleTumorBullet", -1f, When.When("readyForDeath", Mode.IfNot));
        GameObject strike = Object("Strike", hand.transform);
        strike.AddComponent<BoxCollider2D>().isTrigger = true;
        ScratScriptTumor script = strike.AddComponent<ScratScriptTumor>();
        strike.SetActive(true);
        hand.AddComponent<PrjctBossScrapTumor>().Set("animtr", animator).Set("scriptForAttack", script);
        return hand;
    }

    // ------------------------------------------------------------------ boss 1: the Researcher

    /// <summary>How long the Researcher's idle clip loops: it may attack from mid-clip, surely at its end.</summary>
    public const float ResearcherIdleLength = 1f;

    /// <summary>
    /// Boss 1: the Researcher in two phases under one parent (the first phase's rest pattern finds
    /// the second as its parent's child 1), ActivateBossResearcherAI starting the intro (at once when
    /// the talk was had before, else after the talk), its propeller, body and ground parts.
    /// </summary>
    private static void ResearcherScene()
    {
        Arena();
        GameObject healthBar = BossHealthBar();
        GameObject researcher = Object("Researcher");
        researcher.transform.position = Vector3.zero;

        // Phase 1, its patterns as MonsterController's tree checks them (each node's children before
        // itself): the rest at the root (the only one at the health floor), under it the drop (by
        // side, whenever above the floor); under the drop the shot (near) and the laser (far); under
        // the laser, which it replaces when ready, the burst (far). The drop holds whenever anything
        // but the rest could, so closed loop blocks fill the other slots.
        const int close = (int)MobHitRelatedPatternType.HitClose;
        GameObject first = BossBody("ResearcherPhase1", researcher.transform, 1002, (int)MonsterStatBaseType.BOSS_FP_RESEARCHER, "1100",
            new[] { SituationStateSelected.CustomState, SituationStateSelected.General }, new Vector2(2f, 2f), ResearcherAnimator(false),
            16100106, 16100101, close, 16100104, 16100103, close, close, close, close, 16100102, close);
        // Phase 2 (woken when phase 1's death clip ends): drop, laser, burst.
        GameObject second = BossBody("ResearcherPhase2", researcher.transform, 1002, (int)MonsterStatBaseType.BOSS_SP_RESEARCHER, "1100",
            new[] { SituationStateSelected.CustomState, SituationStateSelected.General }, new Vector2(2f, 2f), ResearcherAnimator(true),
            16100201, 16100202, 16100203);

        ResearcherLaser(first.transform);
        ResearcherLaser(second.transform);
        Animator mainBody = PartAnimator("MainBody", researcher.transform);
        Animator groundPart = PartAnimator("GroundPart", researcher.transform);
        first.AddComponent<AniCtrlScriptRsrch1st>()
            .Set("mobController", first.GetComponent<MonsterController>())
            .Set("muzzle", Point("Muzzle", first.transform, new Vector2(-1f, -0.5f)))
            .Set("propellerAnimtor", PartAnimator("Propeller", first.transform))
            .Set("mainBodyAnimtor", mainBody)
            .Set("groundAnimtor", groundPart)
            .Set("objForHeathUI", healthBar)
            .Set("bossAnimator", first.GetComponent<Animator>())
            .Set("audioScriptForPunch", PunchSound(first.transform))
            .Set("mainBGM_TP1", new AssetReference(BossFightBgmKey))
            .Set("environmentBGM_TP1", new AssetReference())
            .Set("mainBGM_TP2", new AssetReference(BossFightBgmKey))
            .Set("environmentBGM_TP2", new AssetReference());
        second.AddComponent<AniCtrlScriptRsrch2st>()
            .Set("mobController", second.GetComponent<MonsterController>())
            .Set("muzzle", new[] { Point("Muzzle0", second.transform, new Vector2(-1f, 0f)), Point("Muzzle1", second.transform, new Vector2(1f, 0f)) })
            .Set("propellerAnimtor", PartAnimator("Propeller", second.transform))
            .Set("mainBodyAnimtor", mainBody)
            .Set("groundAnimtor", groundPart)
            .Set("objForHeathUI", healthBar)
            .Set("mainBGM", new AssetReference(BossFightBgmKey))
            .Set("environmentBGM", new AssetReference());
        first.SetActive(true);
        researcher.AddComponent<ActivateBossResearcherAI>().Set("bossPhase_1", first);
        researcher.SetActive(true);

        MonsterController last = second.GetComponent<MonsterController>();
        BossRewards(last);
        BossExit(1, last);
    }

    /// <summary>
    /// A Researcher phase's laser (hidden but while its laser clip shows it): a damage area
    /// (DmgAreaCombineHandler) sweeping the floor across the arena under it, 15 a quarter second.
    /// </summary>
    private static void ResearcherLaser(Transform _phase)
    {
        GameObject laser = Object("Laser", _phase);
        laser.transform.localPosition = Vector3.zero;
        laser.AddComponent<DmgAreaCombineHandler>()
            .Set("standardPoints", new[] { new Vector2(-24f, -2f), new Vector2(24f, -2f), new Vector2(24f, -0.5f), new Vector2(-24f, -0.5f) })
            .Set("damageFigure", 15f)
            .Set("delayFigure", 0.25f);
    }

    /// <summary>
    /// The Researcher's clips: waiting for its intro, idle (it may attack from mid-clip, surely at
    /// its end), the attacks by AnimNumber (1, 2, 7 drops, 3 laser, 4 burst, 5 shot, 6 rest), each
    /// played through before idle comes back (once the number is another: the drop's check sets its
    /// own before a pattern under it is chosen), and death. The laser clip shows the phase's laser.
    /// </summary>
    private static RuntimeAnimatorController ResearcherAnimator(bool _second)
    {
        string death = _second ? "ClipRsrchrDeath" : "ClipDeath";
        string deathFlag = _second ? "readyForDeath" : "IsDeath";
        var animator = new RuntimeAnimatorController();
        if (!_second)
            animator.AddState("ClipWait", 1f);
        animator.AddState("ClipIdle", ResearcherIdleLength)
            .AddEvent("ClipIdle", 0.5f, "FuncEventDuringIdle")
            .AddEvent("ClipIdle", 0.95f, "FuncEventEndIdle")
            .AddState(death, 1f)
            .AddTransition(null, death, -1f, When.When(deathFlag, Mode.If));
        if (!_second)
            animator.AddTransition("ClipWait", "ClipIdle", -1f, When.When("IsReady", Mode.If));
        int[] numbers = _second ? new[] { 1, 2, 3, 4 } : new[] { 1, 2, 3, 4, 5, 7 };
        foreach (int number in numbers)
        {
            string clip = "ClipAttackType0" + (number == 7 ? 6 : number);
            animator.AddState(clip, 0.6f)
                .AddTransition("ClipIdle", clip, -1f, When.When("AnimNumber", Mode.Equals, number))
                .AddTransition(clip, "ClipIdle", 1f, When.When("AnimNumber", Mode.NotEqual, number));
        }
        animator.AddActive("ClipAttackType03", "Laser", 0.2f, 0.9f);
        if (!_second)
        {
            // The rest heals by its punch (CURE_PER_ACTION over the rests so far).
            animator.AddEvent("ClipAttackType05", 0.5f, "FuncEventFire")
                .AddState("ClipRest", 2f)
                .AddEvent("ClipRest", 0.5f, "FuncEventPunchPlayer")
                .AddEvent("ClipRest", 0.95f, "FuncEventStopRestClip")
                .AddTransition("ClipIdle", "ClipRest", -1f, When.When("AnimNumber", Mode.Equals, 6))
                .AddTransition("ClipRest", "ClipIdle", 1f, When.When("AnimNumber", Mode.Equals, 0));
        }
        else
        {
            animator.AddEvent("ClipAttackType01", 0.5f, "FuncEventFire", 0)
                .AddEvent("ClipAttackType02", 0.5f, "FuncEventFire", 1)
                .AddEvent(death, 0.5f, "FuncEventExplosionForItemDrop");
        }
        return animator;
    }

    /// <summary>An AudioSourceController playing the one sound the start registers (a punch, a shot).</summary>
    private static AudioSourceController PunchSound(Transform _parent)
    {
        GameObject holder = Object("PunchSound", _parent);
        AudioSource source = holder.AddComponent<AudioSource>();
        source.playOnAwake = false;
        AudioSourceController sound = holder.AddComponent<AudioSourceController>()
            .Set("audioSource", source)
            .Set("audioReference", new[] { new AssetReference(UiSoundKey) })
            .Set("volume", 1f)
            .Set("pitch", 1f);
        holder.SetActive(true);
        return sound;
    }

    // ------------------------------------------------------------------ boss 2: the Traffic Warder

    /// <summary>
    /// Boss 2: the Traffic Warder (elite, breed 1102): a walking body (MonsterController, its motion,
    /// its sight) whose child "Body" carries the animation script and its animator (the script turns
    /// the body through its parent); its stick, muzzle, the leap's box and patterns: leap, swing, roar
    /// (shots), the debuff lights, fall.
    /// </summary>
    private static void TrafficWarderScene()
    {
        Arena();
        GameObject healthBar = BossHealthBar();
        GameObject warder = Monster("TrafficWarder", Identity(1102, (int)MonsterStatBaseType.ELITE_TRFC_WRDR, (int)MonsterMovementType.eliteTrfcWrdrMove,
            MonsterTrackGroup.nullAdd, 16110201, 16110202, 16110203, 16110204, 16110205), GroundCode, GroundStates, 4f, new Vector2(2f, 3f), Blank(), 1f);
        warder.transform.position = new Vector3(BossPoint.x, 1.5f, 0f);
        warder.GetComponent<MonsterSight>().Set("sightRange", 30f);
        warder.transform.GetChild(warder.transform.childCount - 1).GetComponent<ConsumableSpawner>().Set("deactiveSpawn", true);

        GameObject body = Object("Body", warder.transform);
        body.transform.localPosition = Vector3.zero;
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Animator>().runtimeAnimatorController = EliteAnimator("ClipEliteTrafficWrder", "AtckNumber",
            (1, "AtckTp1"), (2, "AtckTp2"), (3, "AtckTp3"), (4, "AtckTp4rby"), (5, "AtckTp4r"), (6, "AtckTp4b"), (7, "AtckTp4y"), (8, "AtckTp5"))
            .AddEvent("ClipEliteTrafficWrderAtckTp1", 0.2f, "FuncEventLeapStart")
            .AddEvent("ClipEliteTrafficWrderAtckTp1", 0.7f, "FuncEventLeapEnd")
            .AddEvent("ClipEliteTrafficWrderAtckTp3", 0.5f, "FuncEventBulletShot")
            .AddEvent("ClipEliteTrafficWrderAtckTp4r", 0.5f, "FuncEventBanDash")
            .AddEvent("ClipEliteTrafficWrderAtckTp4b", 0.5f, "FuncEventBanShield")
            .AddEvent("ClipEliteTrafficWrderAtckTp4y", 0.5f, "FuncEventBanJump")
            .AddEvent("ClipEliteTrafficWrderAtckTp4rby", 0.3f, "FuncEventBanDash")
            .AddEvent("ClipEliteTrafficWrderAtckTp4rby", 0.5f, "FuncEventBanShield")
            .AddEvent("ClipEliteTrafficWrderAtckTp4rby", 0.7f, "FuncEventBanJump")
            .AddEvent("ClipEliteTrafficWrderAtckTp5", 0.2f, "FuncEventFallStart")
            .AddEvent("ClipEliteTrafficWrderAtckTp5", 0.7f, "FuncEventFallEnd")
            .AddEvent("ClipEliteTrafficWrderTurn", 0.9f, "FuncEventTurnAnimEnd")
            .AddEvent("ClipEliteTrafficWrderDeath", 0.5f, "FuncEventExplosionForItemDrop")
            .AddField("ClipEliteTrafficWrderAtckTp2", "Stick", "EnableCol", true, 0.3f, 0.6f)
            .AddField("ClipEliteTrafficWrderAtckTp2", "Stick", "velocityFigures", 20f, 0.3f, 0.6f)
            .AddActive("ClipEliteTrafficWrderAtckTp1", "LeapBox", 0.2f, 0.7f);
        // The leap's box, out while it leaps: the player it comes upon is hit once and thrown up.
        GameObject leapBox = DamageBox<DmgBoxHndlrTrfcWrdrTp1>("LeapBox", body.transform);
        leapBox.transform.localPosition = Vector3.zero;
        leapBox.GetComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
        leapBox.GetComponent<DmgBoxHndlrTrfcWrdrTp1>().dmgFigures = 4f;
        GameObject stick = Object("Stick", body.transform);
        stick.AddComponent<EliteTrfcWrdrStickScript>()
            .Set("twoPoints", new[] { Point("StickA", stick.transform, new Vector2(0.5f, 0.5f)), Point("StickB", stick.transform, new Vector2(2.5f, 0.5f)) });
        stick.SetActive(true);
        body.AddComponent<mAnimScriptEliteTrfcWrder>()
            .Set("valueForMoveSpeed", 2f)
            .Set("mobCtrlr", warder.GetComponent<MonsterController>())
            .Set("muzzleObject", Point("Muzzle", body.transform, new Vector2(-1f, 1f)))
            .Set("bodytObject", body)
            .Set("objForHeathUI", healthBar)
            .Set("scriptFopStick", stick.GetComponent<EliteTrfcWrdrStickScript>())
            .Set("mainBGM", new AssetReference(BossFightBgmKey))
            .Set("environmentBGM", new AssetReference());
        body.SetActive(true);
        WakeBodyFirst(warder);

        MonsterController boss = warder.GetComponent<MonsterController>();
        BossRewards(boss);
        BossExit(2, boss);
    }

    // ------------------------------------------------------------------ boss 3: the Transporter

    /// <summary>Where the Transporter's intro area hangs: the player below it starts the intro.</summary>
    public const float TransporterIntroY = 6f;

    /// <summary>
    /// Boss 3: the Transporter (breed 1005), hanging over the arena: its intro (IntroHndlrTranspotor
    /// above the player turns its animator to the intro, whose events grab the player, then show the
    /// health bar), its muzzles, the block that closes behind the intro, the platform, the grid, the
    /// laser box; its patterns (MonsterController's tree): non-stop volleys at the root (when nothing
    /// else is ready), under it the jam (every 5 s) and the rage (once, at 2000 health, whenever the jam
    /// is not ready); under the jam the arrival and the derailment (laser), which come first when the
    /// jam is ready and they are too. Its body's box hits the player in it by the body's speed.
    /// </summary>
    private static void TransporterScene()
    {
        Arena();
        GameObject healthBar = BossHealthBar();
        var clips = new RuntimeAnimatorController()
            .AddState("ClipTransprtrWait", 1f)
            .AddState("ClipTransprtrIntro", 3f)
            .AddEvent("ClipTransprtrIntro", 0.2f, "FuncEventCatchForIntro")
            .AddEvent("ClipTransprtrIntro", 0.7f, "FuncEventAfterForIntro")
            .AddEvent("ClipTransprtrIntro", 0.95f, "FuncEventIntroAnimOver")
            .AddState(AniCtrlScriptTransptr.CLIP_IDLE, 1f)
            .AddState(AniCtrlScriptTransptr.CLIP_Rage, 1.5f)
            .AddState(AniCtrlScriptTransptr.CLIP_DEATH, 2f)
            .AddEvent(AniCtrlScriptTransptr.CLIP_DEATH, 0.5f, "FuncEventExplosionForItemDrop")
            .AddTransition(null, AniCtrlScriptTransptr.CLIP_DEATH, -1f, When.When("readyForDeath", Mode.If))
            .AddTransition("ClipTransprtrWait", "ClipTransprtrIntro", -1f, When.When("isInArea", Mode.If))
            .AddTransition("ClipTransprtrIntro", AniCtrlScriptTransptr.CLIP_IDLE, 1f)
            .AddTransition(AniCtrlScriptTransptr.CLIP_IDLE, AniCtrlScriptTransptr.CLIP_Rage, -1f, When.When("readyForRage", Mode.If))
            .AddTransition(AniCtrlScriptTransptr.CLIP_Rage, AniCtrlScriptTransptr.CLIP_IDLE, -1f, When.When("readyForRage", Mode.IfNot));
        string[] attacks =
        {
            null, "NonStopTp1", "NonStopTp2", "NonStopTp3", "NonStopTp4", "NonStopTp5", "NonStopTp6", "NonStopTp7", "NonStopTp8",
            "ArrivalTp1", "ArrivalTp2", "ArrivalTp3", "ArrivalTp4", "ArrivalTp5", "ArrivalTp6", "ArrivalTp7", "ArrivalTp8",
            "JamTp1", "JamTp2", "JamTp3", "JamTp4", "JamTp5", "JamTp6", "JamTp7", "JamTp8",
            "DetrailmentTp1", "DetrailmentTp2", "DetrailmentTp3", "DetrailmentTp4",
        };
        for (int code = 1; code < attacks.Length; code++)
        {
            string clip = "ClipTransprtr" + attacks[code];
            clips.AddState(clip, 1.5f)
                .AddTransition(AniCtrlScriptTransptr.CLIP_IDLE, clip, -1f, When.When("TypeNumber", Mode.Equals, code))
                .AddTransition(clip, AniCtrlScriptTransptr.CLIP_IDLE, -1f, When.When("AttackNumber", Mode.Equals, 0));
            if (code <= 8)
                clips.AddEvent(clip, 0.5f, "FuncEventShotAtckTp1");
            else if (code <= 16)
            {
                // The arrival's five muzzles come out one after another (each fires once), and go in.
                for (int muzzle = 0; muzzle < 5; muzzle++)
                    clips.AddActive(clip, "ArrivalMuzzle" + muzzle, 0.2f + 0.1f * muzzle, 0.95f);
            }
            else if (code <= 24)
            {
                // The jam's muzzle is out (firing every 0.15 s) from 0.2 to 0.8 of the clip.
                clips.AddActive(clip, "JamMuzzle", 0.2f, 0.8f);
            }
        }

        GameObject transporter = BossBody("Transporter", null, 1005, (int)MonsterStatBaseType.BOSS_TRANSPRT, "1100",
            new[] { SituationStateSelected.General, SituationStateSelected.General }, new Vector2(6f, 2f), clips,
            16100501, 16100503, 16100505, 16100502, 16100504);
        transporter.transform.position = new Vector3(BossPoint.x, 4f, 0f);
        // The clips' muzzles, hidden until a clip brings them out (the clips' active curves): the
        // arrival's five spread over the arena (each fires up and down), the jam's.
        var muzzles = new GameObject[6];
        for (int i = 0; i < 5; i++)
            muzzles[i] = Point("ArrivalMuzzle" + i, transporter.transform, new Vector2(-12f + 4f * i, -1f));
        muzzles[5] = Point("JamMuzzle", transporter.transform, new Vector2(-2f, -1f));
        foreach (GameObject muzzle in muzzles)
            muzzle.SetActive(false);

        GameObject intro = Object("IntroArea");
        intro.transform.position = new Vector3(BossArenaStart.x, TransporterIntroY, 0f);
        intro.AddComponent<IntroHndlrTranspotor>().Set("controller", transporter.GetComponent<Animator>());
        intro.SetActive(true);
        GameObject block = Object("Block");
        block.AddComponent<BoxCollider2D>().size = new Vector2(1f, 10f);
        block.transform.position = new Vector3(-19f, 5f, 0f);
        block.layer = Layer("Ground");
        GameObject platform = Object("Platform");
        platform.transform.position = new Vector3(0f, 3f, 0f);
        platform.AddComponent<BoxCollider2D>().size = new Vector2(4f, 0.2f);
        platform.SetActive(true);
        GameObject laser = Object("Laser", transporter.transform);
        laser.AddComponent<BoxCollider2D>().isTrigger = true;
        laser.AddComponent<DmgBoxTransprtrTp2>();
        TransporterBodyBox(transporter.transform);

        transporter.AddComponent<AniCtrlScriptTransptr>()
            .Set("introController", intro.GetComponent<IntroHndlrTranspotor>())
            .Set("mobCtrlr", transporter.GetComponent<MonsterController>())
            .Set("bodyObject", transporter)
            .Set("endPointMuzzle", Point("EndMuzzle", transporter.transform, new Vector2(-3f, -1f)))
            .Set("ArrivalAtckMuzzles", muzzles[..5])
            .Set("jamAtckMuzzle", muzzles[5])
            .Set("blockObject", block)
            .Set("platform", platform)
            .Set("ObjectsForSprite", new[] { transporter })
            .Set("gridAnimtr", PartAnimator("Grid", null))
            .Set("objForHeathUI", healthBar)
            .Set("mainBGM", new AssetReference(BossFightBgmKey))
            .Set("environmentBGM", new AssetReference())
            .Set("objForLaser", laser);
        transporter.SetActive(true);

        MonsterController boss = transporter.GetComponent<MonsterController>();
        BossRewards(boss);
        BossExit(3, boss);
    }

    /// <summary>
    /// The Transporter's body box (DmgBoxTransprtrTp1, its corners round the 6 by 2 body): the player
    /// in it is hit every 0.3 s, harder and thrown further the faster the body moves (the speed that
    /// AniCtrlScriptTransptr measures of its bodyObject for it).
    /// </summary>
    private static void TransporterBodyBox(Transform _transporter)
    {
        GameObject box = Object("BodyBox", _transporter);
        box.transform.localPosition = Vector3.zero;
        DmgBoxTransprtrTp1 script = box.AddComponent<DmgBoxTransprtrTp1>();
        script.pointEdgeTp1 = new Vector2(-3f, -1f);
        script.pointEdgeTp2 = new Vector2(3f, -1f);
        script.pointEdgeTp3 = new Vector2(3f, 1f);
        script.pointEdgeTp4 = new Vector2(-3f, 1f);
        box.SetActive(true);
    }

    // ------------------------------------------------------------------ boss 4: the Guardian

    /// <summary>
    /// Boss 4: the Guardian (elite, breed 1101), built as the Traffic Warder: a walking body whose
    /// child "Body" carries the animation script and its animator; its gun, hands and muzzles; its
    /// patterns: drill (machine gun), walk (stomp shots), spread, catch (gravity grab), shock. The
    /// muzzle flashes the drill and the spread fire on, and the grabbing hand the catch waits for,
    /// are hidden but while their clips show them.
    /// </summary>
    private static void GuardianScene()
    {
        Arena();
        GameObject healthBar = BossHealthBar();
        GameObject guardian = Monster("Guardian", Identity(1101, (int)MonsterStatBaseType.ELITE_GUARDIAN, (int)MonsterMovementType.eliteGuardianMove,
            MonsterTrackGroup.nullAdd, 16110101, 16110102, 16110103, 16110104, 16110105), GroundCode, GroundStates, 4f, new Vector2(2f, 3f), Blank(), 1f);
        guardian.transform.position = new Vector3(BossPoint.x, 1.5f, 0f);
        // A heavy body: its turn's push (MotionEliteGuardian.FlyDuringTurn) is a short hop back.
        guardian.GetComponent<Rigidbody2D>().mass = 6f;
        guardian.GetComponent<MonsterSight>().Set("sightRange", 30f);
        guardian.transform.GetChild(guardian.transform.childCount - 1).GetComponent<ConsumableSpawner>().Set("deactiveSpawn", true);

        GameObject body = Object("Body", guardian.transform);
        body.transform.localPosition = Vector3.zero;
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Animator>().runtimeAnimatorController = EliteAnimator("ClipEliteGuardian", "AttackNumber",
            (1, "AtckTp1"), (2, "AtckTp2"), (3, "AtckTp3"), (4, "AtckTp4"), (5, "AtckTp5"))
            .AddEvent("ClipEliteGuardianAtckTp2", 0.5f, "FuncEventAtckTp2Anim")
            .AddEvent("ClipEliteGuardianAtckTp4", 0.5f, "FuncEventAtckTp4Anim")
            .AddEvent("ClipEliteGuardianAtckTp5", 0.5f, "FuncEventAtckTp5Anim")
            .AddEvent("ClipEliteGuardianTurn", 0.5f, "FuncEventTurnAnim")
            .AddEvent("ClipEliteGuardianTurn", 0.9f, "FuncEventTurnAnimEnd")
            .AddEvent("ClipEliteGuardianDeath", 0.5f, "FuncEventExplosionForItemDrop")
            .AddActive("ClipEliteGuardianAtckTp1", "Gun/MuzzleTp1", 0.2f, 0.3f)
            .AddActive("ClipEliteGuardianAtckTp1", "Gun/MuzzleTp1", 0.45f, 0.55f)
            .AddActive("ClipEliteGuardianAtckTp1", "Gun/MuzzleTp1", 0.7f, 0.8f)
            .AddActive("ClipEliteGuardianAtckTp3", "Hand/MuzzleTp3", 0.3f, 0.8f)
            .AddActive("ClipEliteGuardianAtckTp4", "HandTp4", 0.4f, 1f);
        GameObject gun = Point("Gun", body.transform, new Vector2(-1f, 1f));
        GameObject hand = Point("Hand", body.transform, new Vector2(-1f, 0.5f));
        GameObject handTp4 = Point("HandTp4", body.transform, new Vector2(-1.5f, 0.5f));
        body.AddComponent<mAnimScriptEliteGuardian>()
            .Set("mobCtrlr", guardian.GetComponent<MonsterController>())
            .Set("valueForMoveSpeed", 2f)
            .Set("muzzleEfcObjectTp1", Point("MuzzleTp1", gun.transform, new Vector2(-0.5f, 0f)))
            .Set("muzzleEfcObjectTp2", Point("MuzzleTp2", body.transform, new Vector2(-1f, -1f)))
            .Set("muzzleEfcObjectTp3", Point("MuzzleTp3", hand.transform, new Vector2(-0.3f, 0f)))
            .Set("handObject", hand)
            .Set("muzzleEfcObjectTp4", Point("MuzzleTp4", handTp4.transform, new Vector2(-0.3f, 0f)))
            .Set("handObjectTp4", handTp4)
            .Set("ObjectsForSprite", new[] { body })
            .Set("gunObjectForAngle", gun)
            .Set("objForHeathUI", healthBar)
            .Set("mainBGM", new AssetReference(BossFightBgmKey))
            .Set("environmentBGM", new AssetReference());
        gun.transform.GetChild(0).gameObject.SetActive(false);
        hand.transform.GetChild(0).gameObject.SetActive(false);
        handTp4.SetActive(false);
        body.SetActive(true);
        WakeBodyFirst(guardian);

        MonsterController boss = guardian.GetComponent<MonsterController>();
        BossRewards(boss);
        BossExit(4, boss);
    }

    /// <summary>
    /// Activates a monster whose animation script sits on a child: as the project's script order
    /// has it, the child's script wakes (hooking its per-frame call) before MonsterController's
    /// OnEnable builds the motion, whose per-frame calls read what that hook sets up first.
    /// </summary>
    private static void WakeBodyFirst(GameObject _mob)
    {
        MonsterController controller = _mob.GetComponent<MonsterController>();
        controller.enabled = false;
        _mob.SetActive(true);
        controller.enabled = true;
    }

    /// <summary>A placeholder controller for a body whose clips play on a child's animator.</summary>
    private static RuntimeAnimatorController Blank() => new RuntimeAnimatorController().AddState("Idle");

    /// <summary>
    /// An elite's clips (prefix + Idle, Walk, Turn, Death and the attacks): walk while AnimNumber is 0
    /// and idle while 1 (the motion's choice), the attack _attacks[i] while readyForAttack and the
    /// attack number match (played through, then idle once the script lets go or asks for another),
    /// the turn while readyForTurn, death on readyForDeath.
    /// </summary>
    private static RuntimeAnimatorController EliteAnimator(string _prefix, string _attackParameter, params (int number, string clip)[] _attacks)
    {
        string idle = _prefix + "Idle", walk = "ClipEliteGuardianWalk", turn = _prefix + "Turn", death = _prefix + "Death";
        var animator = new RuntimeAnimatorController()
            .AddState(idle, 1f)
            .AddState(walk, 1f)
            .AddState(turn, 0.5f)
            .AddState(death, 1.5f)
            .AddTransition(null, death, -1f, When.When("readyForDeath", Mode.If))
            .AddTransition(idle, turn, -1f, When.When("readyForTurn", Mode.If))
            .AddTransition(walk, turn, -1f, When.When("readyForTurn", Mode.If))
            .AddTransition(turn, idle, -1f, When.When("readyForTurn", Mode.IfNot))
            .AddTransition(idle, walk, -1f, When.When("AnimNumber", Mode.Equals, 0), When.When("readyForAttack", Mode.IfNot))
            .AddTransition(walk, idle, -1f, When.When("AnimNumber", Mode.Equals, 1));
        foreach ((int number, string clip) in _attacks)
        {
            string state = _prefix + clip;
            animator.AddState(state, 1f)
                .AddTransition(idle, state, -1f, When.When("readyForAttack", Mode.If), When.When(_attackParameter, Mode.Equals, number))
                .AddTransition(walk, state, -1f, When.When("readyForAttack", Mode.If), When.When(_attackParameter, Mode.Equals, number))
                .AddTransition(state, idle, 1f, When.When(_attackParameter, Mode.NotEqual, number));
        }
        return animator;
    }

    // ------------------------------------------------------------------ boss 5: the Blasphemer

    /// <summary>
    /// Boss 5: the Blasphemer's first phase (breed 1004): its intro clip (whose end shows the bar),
    /// its right and left stances (each held five seconds of idle, then it turns), the time-slow fields
    /// it sows over the arena three seconds into its right stance and the blocking forms three seconds
    /// into its left one, and "BulletPannelForBoss" with the objects the first phase finds there
    /// (thunders, their vanishing effect, the field and form templates, the path box the fields are
    /// placed in, BlasphemerAttackObjects, and the second phase's). Its patterns (MonsterController's
    /// tree, each node's children before itself; a right stance's pattern runs only in that stance, a
    /// left one's only in that one): the time thunder at the root (right, while the thunder cools),
    /// under it the thunder (right, by the player's side) and the hole shot (left); under the thunder,
    /// which they replace when ready, the great wreckage (the player left of the boss) and the wreckage
    /// rain (the player under it); under the hole shot the crack lasers and the vertical lasers; under
    /// the crack lasers, which it replaces when ready, the camera steal (left: the player stopped at the
    /// arena's centre); closed loop blocks fill the tree's other slots. Its death clip's end wakes the
    /// second phase (BlasphemerSecondPhase), which holds the rewards and the exit. Wreckage rains over
    /// the arena all the while (WreckageRain).
    /// </summary>
    private static void BlasphemerScene()
    {
        const int close = (int)MobHitRelatedPatternType.HitClose;
        Arena();
        GameObject healthBar = BossHealthBar();

        GameObject panel = Object(BulletPannelBlasp.panelObjectName);
        GameObject disappear = Object("ThunderDisappear", panel.transform);
        ParticleSystem.MainModule disappearMain = disappear.AddComponent<ParticleSystem>().main;
        disappearMain.loop = false;
        // The thunders, the arena's height: right of the boss, left of it, under it.
        float[] thunderX = { BossPoint.x + 8f, BossPoint.x - 12f, BossPoint.x };
        float[] thunderWidth = { 10f, 14f, 4.8f };
        var thunders = new GameObject[3];
        for (int i = 0; i < thunders.Length; i++)
        {
            thunders[i] = DamageBox<BulletBoxBlaspThunder>("Thunder" + i, panel.transform);
            thunders[i].transform.position = new Vector3(thunderX[i], 5f, 0f);
            thunders[i].GetComponent<BoxCollider2D>().size = new Vector2(thunderWidth[i], 10f);
        }
        GameObject timeSlow = DamageBox<DmgBoxBlaspTimeSlow>("TimeSlow", panel.transform);
        ParticleSystem.MainModule slowMain = timeSlow.AddComponent<ParticleSystem>().main;
        slowMain.loop = false;
        GameObject blockForm = DamageBox<DmgBoxBlaspBlockForm>("BlockForm", panel.transform);
        ParticleSystem.MainModule blockMain = blockForm.AddComponent<ParticleSystem>().main;
        blockMain.loop = false;
        GameObject pathBox = PathFindBox(panel.transform, new Vector2(0f, 4f), new Vector2(24f, 8f));
        pathBox.transform.GetChild(0).localScale = new Vector3(2f, 2f, 1f);
        panel.AddComponent<BulletPannelBlasp>();
        BulletPannelBlasp bullets = panel.GetComponent<BulletPannelBlasp>();
        bullets.thunders = thunders;
        bullets.bulletBlackHall = new GameObject[0];
        bullets.cloneWreckages = new GameObject[0];
        bullets.objsCrack = new GameObject[0];
        bullets.objsForLaser = new GameObject[0];
        bullets.thunderDisappear = disappear;
        bullets.objectTimeSlow = timeSlow;
        bullets.objectBlockBullet = blockForm;
        bullets.pathBox = pathBox;
        BlasphemerAttackObjects(bullets, disappear);
        BlasphemerSecondPanel(bullets);
        panel.SetActive(true);

        var clips = new RuntimeAnimatorController()
            .AddState("Intro", 2f)
            .AddEvent("Intro", 0.9f, "FuncEventEnableBossHpForScreenUI")
            .AddState("Right_Idle", 1f)
            .AddState("Left_Idle", 1f)
            .AddState("RightToLeft", 1f)
            .AddState("LeftToRight", 1f)
            .AddState("ClipBlaspPaseFstOver", 2f)
            .AddEvent("ClipBlaspPaseFstOver", 0.95f, "NextPase")
            .AddTransition(null, "ClipBlaspPaseFstOver", -1f, When.When("readyForDeath", Mode.If))
            .AddTransition("Intro", "Right_Idle", 1f);
        // The attacks by AttackNumber, each from its stance's idle and back to it; checked before the
        // turns, so an attack asked for as its stance ends still plays.
        (int number, string clip, string idle, float length)[] attacks =
        {
            (1, "ClipBlaspThunderTime_1", "Right_Idle", 1.5f), (2, "ClipBlaspThunderTime_2", "Right_Idle", 1.5f),
            (3, "ClipBlaspThunderTime_3", "Right_Idle", 1.5f),
            (4, "ClipBlaspGreatWreckage", "Right_Idle", 1.5f), (5, "ClipBlaspThunder_1", "Right_Idle", 1.5f),
            (6, "ClipBlaspThunder_2", "Right_Idle", 1.5f), (7, "ClipBlaspThunder_3", "Right_Idle", 1.5f),
            (8, "ClipBlaspWreckage_1", "Right_Idle", 2f), (9, "ClipBlaspWreckage_2", "Right_Idle", 2f),
            (10, "ClipBlaspShotRay_1", "Left_Idle", 1.5f), (11, "ClipBlaspShotRay_2", "Left_Idle", 1.5f),
            (12, "ClipBlaspCreateHole_1", "Left_Idle", 3f), (13, "ClipBlaspCreateHole_2", "Left_Idle", 3f),
            (14, "ClipBlaspStealCam_1", "Left_Idle", 1.5f), (15, "ClipBlaspStealCam_2", "Left_Idle", 1.5f),
            (16, "ClipBlaspVtcalLazer", "Left_Idle", 2f),
        };
        foreach ((int number, string clip, string idle, float length) in attacks)
        {
            clips.AddState(clip, length)
                .AddTransition(idle, clip, -1f, When.When("readyForAttack", Mode.If), When.When("AttackNumber", Mode.Equals, number))
                .AddTransition(clip, idle, 1f, When.When("readyForAttack", Mode.IfNot));
        }
        clips.AddTransition("Right_Idle", "RightToLeft", -1f, When.When("AnimNumber", Mode.Equals, 1))
            .AddTransition("RightToLeft", "Left_Idle", 1f)
            .AddTransition("Left_Idle", "LeftToRight", -1f, When.When("AnimNumber", Mode.Equals, 0))
            .AddTransition("LeftToRight", "Right_Idle", 1f);
        // What the clips do: each thunder clip strikes its thunder (right of the boss, left, under) and
        // puts it out, the time thunder's after stopping the player for a second; the great wreckage
        // falls; the wreckage drops (and in the second clip rises again); the rays cross the arena low
        // or high; the holes draw the ring of bullets in or send its thirds out; the vertical lasers stand.
        // The panel's objects are shown and hidden through ObjOnOffTest's events.
        var shown = new List<GameObject>();
        for (int i = 0; i < bullets.thunders.Length; i++)
        {
            string clip = "ClipBlaspThunder_" + (i + 1), timeClip = "ClipBlaspThunderTime_" + (i + 1);
            Show(clips, shown, clip, 0.3f, 0.95f, bullets.thunders[i]);
            Show(clips, shown, timeClip, 0.3f, 0.95f, bullets.thunders[i]);
            clips.AddEvent(clip, 0.9f, "FuncEventDisableThunder", i)
                .AddEvent(timeClip, 0.1f, "FuncEventStopPlayer")
                .AddEvent(timeClip, 0.9f, "FuncEventDisableThunderTimeStop", i);
        }
        Show(clips, shown, "ClipBlaspGreatWreckage", 0.4f, 0.9f, bullets.greatWrkg);
        clips.AddEvent("ClipBlaspWreckage_1", 0.1f, "FuncEventDropWreckages")
            .AddEvent("ClipBlaspWreckage_2", 0.1f, "FuncEventDropWreckages")
            .AddEvent("ClipBlaspWreckage_2", 0.8f, "FuncEventRiseWreckages")
            .AddEvent("ClipBlaspCreateHole_1", 0.1f, "FuncEventEnableBckhBullet")
            .AddEvent("ClipBlaspCreateHole_1", 0.95f, "FuncEventDisableBckhBullet")
            .AddEvent("ClipBlaspCreateHole_2", 0.1f, "FuncEventEnablePartBckhBullet", 1)
            .AddEvent("ClipBlaspCreateHole_2", 0.3f, "FuncEventEnablePartBckhBullet", 2)
            .AddEvent("ClipBlaspCreateHole_2", 0.5f, "FuncEventEnablePartBckhBullet", 3)
            .AddEvent("ClipBlaspCreateHole_2", 0.95f, "FuncEventDisableBckhBullet");
        for (int i = 0; i < bullets.laserCrack.Length; i++)
        {
            string clip = i < 2 ? "ClipBlaspShotRay_1" : "ClipBlaspShotRay_2";
            Show(clips, shown, clip, 0.3f, 0.9f, bullets.laserCrack[i]);
        }
        clips.AddEvent("ClipBlaspStealCam_1", 0.5f, "FuncFixedPositionPlayer")
            .AddEvent("ClipBlaspStealCam_2", 0.5f, "FuncFixedPositionPlayer");
        foreach (GameObject laser in bullets.vtcLaser)
            Show(clips, shown, "ClipBlaspVtcalLazer", 0.3f, 0.9f, laser);

        GameObject blasphemer = BossBody("Blasphemer", null, 1004, (int)MonsterStatBaseType.BOSS_BLASP_1ST, "1100",
            new[] { SituationStateSelected.General, SituationStateSelected.General }, new Vector2(4f, 4f), clips,
            16100301, 16100302, 16100306, 16100303, 16100304, 16100305, 16100308, close, close, close, close, 16100307, close);
        blasphemer.transform.position = new Vector3(BossPoint.x, 5f, 0f);
        // It sees the whole arena (a half-turn cone from its left to its right), so its thunder and
        // drops go by the player's place.
        blasphemer.GetComponent<MonsterSight>().Set("sightRange", 40f).Set("angleA", 180f).Set("angleB", 360f);
        GameObject platforms = Object("Platforms");
        platforms.SetActive(true);
        WreckageRain();
        blasphemer.AddComponent<AniCtrlScriptBlasp1st>()
            .Set("mobController", blasphemer.GetComponent<MonsterController>())
            .Set("mainRBodyAnimtor", PartAnimator("RightBody", blasphemer.transform))
            .Set("mainLBodyAnimtor", PartAnimator("LeftBody", blasphemer.transform))
            .Set("mainRBodyObject", Point("RightBodyPoint", blasphemer.transform, new Vector2(2f, 0f)))
            .Set("mainLBodyObject", Point("LeftBodyPoint", blasphemer.transform, new Vector2(-2f, 0f)))
            .Set("BulletsWreckage", bullets.wreckages)
            .Set("objForHeathUI", healthBar)
            .Set("objForPlatForms", platforms)
            .Set("mainBGM", new AssetReference(BossFightBgmKey))
            .Set("environmentBGM", new AssetReference());
        // The phase change: the end of phase 1's death clip wakes phase 2 and puts phase 1 away
        // (Boss_1_Pase_1.NextPase, a clip event of ClipBlaspPaseFstOver).
        GameObject second = BlasphemerSecondPhase(healthBar);
        blasphemer.AddComponent<ObjOnOffTest>().Set("targetObj", shown.ToArray());
        blasphemer.AddComponent<Boss_1_Pase_1>()
            .Set("autoPattern", new Animator[0])
            .Set("nomalPatternPer", new int[0])
            .Set("nextPase", second);
        blasphemer.SetActive(true);

        MonsterController boss = second.GetComponent<MonsterController>();
        BossRewards(boss);
        BossExit(5, boss);
    }

    /// <summary>
    /// The rain of wreckage over the Blasphemer's arena (MobAreaRainningWreckage, whose scale is the
    /// area): every four seconds its three kinds of wreckage (the boss projectiles 16100302 to 16100304)
    /// fall from random points of its top edge, 12 up; each hits the player once and stuns them.
    /// </summary>
    private static void WreckageRain()
    {
        GameObject rain = Object("WreckageRain");
        rain.transform.position = new Vector3(0f, 6f, 0f);
        rain.transform.localScale = new Vector3(38f, 12f, 1f);
        MobAreaRainningWreckage area = rain.AddComponent<MobAreaRainningWreckage>();
        area.damage = 5f;
        area.duration = 4f;
        area.speed = 6f;
        rain.SetActive(true);
    }

    /// <summary>
    /// The first phase's attack objects in "BulletPannelForBoss" (each hidden until its clip shows it):
    /// the great wreckage (the arena left of the boss); the six pieces of the wreckage rain, falling
    /// from above the boss (their breaking effect as the thunder's vanishing one); the four crack lasers
    /// (low and high, each over half of the arena) and the four vertical lasers.
    /// </summary>
    private static void BlasphemerAttackObjects(BulletPannelBlasp _bullets, GameObject _effect)
    {
        Transform panel = _bullets.transform;
        _bullets.greatWrkg = DamageBox<BulletBoxBlaspGreatWrkg>("GreatWreckage", panel);
        _bullets.greatWrkg.transform.position = new Vector3(-8f, 1f, 0f);
        _bullets.greatWrkg.GetComponent<BoxCollider2D>().size = new Vector2(20f, 2f);
        // The pieces place themselves over their parent (10 either side, 11 to 12.5 up) as they are shown.
        GameObject rain = Point("Wreckages", panel, new Vector2(BossPoint.x, -1f));
        _bullets.wreckages = new GameObject[6];
        for (int i = 0; i < _bullets.wreckages.Length; i++)
        {
            _bullets.wreckages[i] = DamageBox<BulletBoxBlaspWreckage>("Wreckage" + i, rain.transform);
            _bullets.wreckages[i].AddComponent<Rigidbody2D>().gravityScale = 0f;
            _bullets.wreckages[i].GetComponent<BulletBoxBlaspWreckage>().EffectWreckagePrefab = _effect;
        }
        _bullets.laserCrack = new[]
        {
            BlasphemerLaser("CrackLowLeft", panel, new Vector2(-10f, 0.6f), new Vector2(20f, 1.2f)),
            BlasphemerLaser("CrackLowRight", panel, new Vector2(10f, 0.6f), new Vector2(20f, 1.2f)),
            BlasphemerLaser("CrackHighLeft", panel, new Vector2(-10f, 2.6f), new Vector2(20f, 1.2f)),
            BlasphemerLaser("CrackHighRight", panel, new Vector2(10f, 2.6f), new Vector2(20f, 1.2f)),
        };
        _bullets.vtcLaser = new GameObject[4];
        for (int i = 0; i < _bullets.vtcLaser.Length; i++)
            _bullets.vtcLaser[i] = BlasphemerLaser("VerticalLaser" + i, panel, new Vector2(-12f + 8f * i, 6f), new Vector2(1.5f, 12f));
    }

    /// <summary>
    /// A laser of the Blasphemer (hidden until its clip shows it): DmgBoxBlaspLaser with the corners of
    /// a box of _size around _position, which it checks the player against.
    /// </summary>
    private static GameObject BlasphemerLaser(string _name, Transform _parent, Vector2 _position, Vector2 _size)
    {
        GameObject laser = Object(_name, _parent);
        laser.transform.position = _position;
        DmgBoxBlaspLaser box = laser.AddComponent<DmgBoxBlaspLaser>();
        box.pointEdgeTp1 = new Vector2(-_size.x, -_size.y) * 0.5f;
        box.pointEdgeTp2 = new Vector2(_size.x, -_size.y) * 0.5f;
        box.pointEdgeTp3 = new Vector2(-_size.x, _size.y) * 0.5f;
        box.pointEdgeTp4 = new Vector2(_size.x, _size.y) * 0.5f;
        return laser;
    }

    /// <summary>
    /// The second phase's objects in "BulletPannelForBoss": the time-stop field template (its own
    /// copies are made by phase 2), the chop box under the boss, the burst laser through it and the
    /// black hole on the floor below it that pulls the player in, the gather's thunders (the main
    /// strike under the boss; the left, centre and right ticking ones) and its two lasers along the
    /// floor either side of the boss, the three wreckage templates the shake's rain is copied from,
    /// the crack centre with the sixteen points its shock rays aim at.
    /// </summary>
    private static void BlasphemerSecondPanel(BulletPannelBlasp _bullets)
    {
        Transform panel = _bullets.transform;
        GameObject timeStop = DamageBox<DmgBoxBlaspTimeStop>("TimeStop", panel);
        ParticleSystem.MainModule stopMain = timeStop.AddComponent<ParticleSystem>().main;
        stopMain.loop = false;
        _bullets.objectTimeStop = timeStop;
        _bullets.chopObject = BlasphemerBox<DmgBoxBlaspChop>("Chop", panel, new Vector2(BossPoint.x, 1.5f), new Vector2(12f, 3f));
        _bullets.burstLaser = BlasphemerBox<DmgBoxBlaspBurstLaser>("BurstLaser", panel, new Vector2(BossPoint.x, 3f), new Vector2(3f, 6f));
        _bullets.grabBlackHall = BlasphemerBox<DmgBoxBlaspGrabBckHall>("GrabBlackHole", panel, new Vector2(BossPoint.x, 1f), Vector2.one);

        // The main strike hits while its particle plays (a few strikes); the others tick.
        _bullets.groundThunder = BlasphemerBox<DmgBoxBlaspGrdThunder>("GroundThunder", panel, new Vector2(BossPoint.x, 1f), new Vector2(4f, 2f));
        ParticleSystem strike = _bullets.groundThunder.AddComponent<ParticleSystem>();
        ParticleSystem.MainModule strikeMain = strike.main;
        strikeMain.loop = false;
        strikeMain.duration = 0.3f;
        _bullets.groundThunder.GetComponent<DmgBoxBlaspGrdThunder>().Set("particle", strike);
        _bullets.grndLeftThunder = BlasphemerBox<DmgBoxBlaspUnionTick>("GroundThunderLeft", panel, new Vector2(BossPoint.x - 8f, 1f), new Vector2(3f, 2f));
        _bullets.grndCenterThunder = BlasphemerBox<DmgBoxBlaspUnionTick>("GroundThunderCenter", panel, new Vector2(BossPoint.x, 1f), new Vector2(3f, 2f));
        _bullets.grndRightThunder = BlasphemerBox<DmgBoxBlaspUnionTick>("GroundThunderRight", panel, new Vector2(BossPoint.x + 8f, 1f), new Vector2(3f, 2f));
        _bullets.objsForLaser = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            DmgBoxBlaspLaser laser = BlasphemerBox<DmgBoxBlaspLaser>("Laser" + i, panel, new Vector2(BossPoint.x, 0f), Vector2.one)
                .GetComponent<DmgBoxBlaspLaser>();
            float from = i == 0 ? -20f : 0f;
            laser.pointEdgeTp1 = new Vector2(from, 0f);
            laser.pointEdgeTp2 = new Vector2(from + 20f, 0f);
            laser.pointEdgeTp3 = new Vector2(from, 1.5f);
            laser.pointEdgeTp4 = new Vector2(from + 20f, 1.5f);
            _bullets.objsForLaser[i] = laser.gameObject;
        }

        // The shake copies twelve pieces from these; each copy takes its own burst effect along.
        _bullets.cloneWreckages = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject wreckage = BlasphemerBox<BulletBoxBlaspWreckage>("Wreckage" + i, panel, Vector2.zero, Vector2.one * (1f + 0.5f * i));
            wreckage.AddComponent<Rigidbody2D>().gravityScale = 0f;
            GameObject effect = Object("WreckageEffect", wreckage.transform);
            ParticleSystem.MainModule effectMain = effect.AddComponent<ParticleSystem>().main;
            effectMain.loop = false;
            effectMain.playOnAwake = false;
            effect.SetActive(true);
            wreckage.GetComponent<BulletBoxBlaspWreckage>().EffectWreckagePrefab = effect;
            _bullets.cloneWreckages[i] = wreckage;
        }

        GameObject crack = Point("Crack", panel, new Vector2(BossPoint.x, 4f));
        _bullets.crackObjParent = crack;
        _bullets.objsCrack = new GameObject[16];
        for (int i = 0; i < 16; i++)
        {
            float angle = Mathf.PI * (i + 0.5f) / 16f;
            _bullets.objsCrack[i] = Point("Crack" + i, crack.transform, new Vector2(-Mathf.Cos(angle) * 12f, -Mathf.Sin(angle) * 4f));
        }
    }

    /// <summary>A second-phase damage box (hidden until its clip shows it) of the given size, centred at a point of the arena.</summary>
    private static GameObject BlasphemerBox<T>(string _name, Transform _panel, Vector2 _at, Vector2 _size) where T : Component
    {
        GameObject box = DamageBox<T>(_name, _panel);
        box.transform.position = _at;
        box.GetComponent<BoxCollider2D>().size = _size;
        return box;
    }

    /// <summary>
    /// Boss 5's second phase (breed 1004, hidden until phase 1 ends): its intro clip (the bar at
    /// full health again, the light on), idle, death, and its patterns (MonsterController's tree,
    /// which goes down to the first child whose condition holds): the shake at the root (whenever
    /// nothing else is due, a second after its last: one or two waves of falling wreckage); under
    /// it the shock (every ten seconds: sixteen rays from the crack centre, and six time-stop
    /// fields sown over the arena as it starts) and the burst (once, below 40% health: the black
    /// hole pulls the player into the killing laser); under the shock, taken in its place when
    /// they are due too, the gather (every fifteen seconds: the main strike, the three ground
    /// thunders or the lasers) and the chop (every eighteen). The clips show the panel's boxes,
    /// and hide them before they end, through ObjOnOffTest's events.
    /// </summary>
    private static GameObject BlasphemerSecondPhase(GameObject _healthBar)
    {
        const string idle = "Pase_2_Idle", death = "Pase_2_Die";
        var clips = new RuntimeAnimatorController()
            .AddState("Pase_2_Intro", 2f)
            .AddEvent("Pase_2_Intro", 0.5f, "FuncEventTurnOnLight")
            .AddEvent("Pase_2_Intro", 0.9f, "FuncEventEnableBossHpForScreenUI")
            .AddState(idle, 1f)
            .AddState(death, 2f)
            .AddTransition(null, death, -1f, When.When("readyForDeath", Mode.If))
            .AddTransition("Pase_2_Intro", idle, 1f);
        string[] attacks = { null, "ClipBlaspShock_1", "ClipBlaspShock_2", "ClipBlaspBurst", "ClipBlaspShake_1", "ClipBlaspShake_2",
            "ClipBlaspGather_1", "ClipBlaspGather_2", "ClipBlaspGather_3", "ClipBlaspChop_1", "ClipBlaspChop_2" };
        for (int number = 1; number < attacks.Length; number++)
        {
            clips.AddState(attacks[number], attacks[number] == "ClipBlaspBurst" ? 3f : 1.5f)
                .AddTransition(idle, attacks[number], -1f, When.When("readyForAttack", Mode.If), When.When("AttackNumber", Mode.Equals, number))
                .AddTransition(attacks[number], idle, 1f, When.When("readyForAttack", Mode.IfNot));
        }
        clips.AddEvent("ClipBlaspShock_1", 0.2f, "FuncEventGnrationTimeStop")
            .AddEvent("ClipBlaspShock_1", 0.5f, "FuncEventShockAttackTp1")
            .AddEvent("ClipBlaspShock_1", 0.7f, "FuncEventShockAttackTp2")
            .AddEvent("ClipBlaspShake_1", 0.5f, "FuncEventDropWrkgsWave")
            .AddEvent("ClipBlaspShake_2", 0.3f, "FuncEventDropWrkgsWave")
            .AddEvent("ClipBlaspShake_2", 0.7f, "FuncEventDropWrkgsWave");

        // The panel's boxes, shown and hidden through ObjOnOffTest's events.
        BulletPannelBlasp bullets = GameObject.Find(BulletPannelBlasp.panelObjectName).GetComponent<BulletPannelBlasp>();
        var shown = new List<GameObject>();
        Show(clips, shown, "ClipBlaspBurst", 0.1f, 0.95f, bullets.grabBlackHall);
        Show(clips, shown, "ClipBlaspBurst", 0.5f, 0.95f, bullets.burstLaser);
        Show(clips, shown, "ClipBlaspGather_1", 0.3f, 0.95f, bullets.groundThunder);
        foreach (GameObject thunder in new[] { bullets.grndLeftThunder, bullets.grndCenterThunder, bullets.grndRightThunder })
            Show(clips, shown, "ClipBlaspGather_2", 0.3f, 0.95f, thunder);
        foreach (GameObject laser in bullets.objsForLaser)
            Show(clips, shown, "ClipBlaspGather_3", 0.3f, 0.95f, laser);
        Show(clips, shown, "ClipBlaspChop_1", 0.4f, 0.95f, bullets.chopObject);
        Show(clips, shown, "ClipBlaspChop_2", 0.6f, 0.95f, bullets.chopObject);

        GameObject second = BossBody("BlasphemerPhase2", null, 1004, (int)MonsterStatBaseType.BOSS_BLASP_2ST, "1100",
            new[] { SituationStateSelected.CustomState, SituationStateSelected.General }, new Vector2(4f, 4f), clips,
            16100403, 16100401, 16100402, 16100404, 16100405);
        second.transform.position = new Vector3(BossPoint.x, 5f, 0f);
        GameObject light = Point("Light", second.transform, Vector2.zero);
        light.SetActive(false);
        second.AddComponent<AniCtrlScriptBlasp2st>()
            .Set("mobController", second.GetComponent<MonsterController>())
            .Set("objForHeathUI", _healthBar)
            .Set("objForLight", light)
            .Set("mainBGM", new AssetReference(BossFightBgmKey))
            .Set("environmentBGM", new AssetReference());
        second.AddComponent<ObjOnOffTest>().Set("targetObj", shown.ToArray());
        return second;
    }

    // ------------------------------------------------------------------ the final map

    /// <summary>Where the final map's ending trigger stands (walking into it loads the ending).</summary>
    public const float EndingTriggerX = 15f;

    /// <summary>Where the Anemone's hidden trigger stands (only a player with skill 11 wakes it).</summary>
    public const float AnemoneTriggerX = 4f;

    /// <summary>The Anemone's arena, where LastMapEndingController puts the player for the fight.</summary>
    public static readonly Vector2 AnemoneArena = new Vector2(264.9f, 110f);

    /// <summary>
    /// The final map ("Boss6", behind boss 5's exit door): walking right, the ending trigger
    /// (LastMapLoadEndingScene: main 5, or main 6 with skill 11); before it the Anemone's trigger
    /// (LastMapEndingController: with skill 11 it plays the boss intro, whose end brings the player
    /// in a white fade to the Anemone's arena and starts its intro; its death brings the player
    /// back); the arena's blocks (LastMapBlockController) and the Anemone (breed 1009): chop (by side),
    /// spray, laser. Its six damage areas are hidden but while their clips show them: the chop's
    /// (one hit and a push up) on the side its clip faces, both sprays' (a hit a second), and a
    /// fog's (ticking) with each laser.
    /// </summary>
    private static void FinalMapScene()
    {
        Arena();
        GameObject healthBar = BossHealthBar();

        // The Anemone's arena, far off.
        GameObject arena = Object("AnemoneArena");
        arena.transform.position = AnemoneArena;
        Block("Ground", arena.transform, "Ground", AnemoneArena + new Vector2(0f, -1.5f), new Vector2(30f, 2f));
        Animator block = PartAnimator("Block", arena.transform);
        arena.SetActive(true);

        var clips = new RuntimeAnimatorController()
            .AddState(AnimCtrlrAnemone.CLIP_Intro, 2f)
            .AddEvent(AnimCtrlrAnemone.CLIP_Intro, 0.95f, "FuncEventRunOnIntroOver")
            .AddState(AnimCtrlrAnemone.CLIP_IDLE, 1f)
            .AddEvent(AnimCtrlrAnemone.CLIP_IDLE, 0.5f, "FuncEventInpectHp")
            .AddState(AnimCtrlrAnemone.CLIP_DEATH, 2f)
            .AddTransition(null, AnimCtrlrAnemone.CLIP_DEATH, -1f, When.When("readyForDeath", Mode.If))
            .AddTransition(AnimCtrlrAnemone.CLIP_Intro, AnimCtrlrAnemone.CLIP_IDLE, 1f);
        string[] attackClips = { null, AnimCtrlrAnemone.CLIP_Attack_TP1, AnimCtrlrAnemone.CLIP_Attack_TP2, AnimCtrlrAnemone.CLIP_Attack_TP3,
            AnimCtrlrAnemone.CLIP_Attack_TP4, AnimCtrlrAnemone.CLIP_Attack_TP5 };
        for (int number = 1; number < attackClips.Length; number++)
        {
            clips.AddState(attackClips[number], 1.5f)
                .AddTransition(AnimCtrlrAnemone.CLIP_IDLE, attackClips[number], -1f, When.When("readyForAtck", Mode.If), When.When("AttackNumber", Mode.Equals, number))
                .AddTransition(attackClips[number], AnimCtrlrAnemone.CLIP_IDLE, 1f, When.When("readyForAtck", Mode.IfNot));
        }
        clips.AddActive(AnimCtrlrAnemone.CLIP_Attack_TP1, "ChopLeft", 0.4f, 0.7f)
            .AddActive(AnimCtrlrAnemone.CLIP_Attack_TP2, "ChopRight", 0.4f, 0.7f)
            .AddActive(AnimCtrlrAnemone.CLIP_Attack_TP3, "SprayLeft", 0.3f, 0.9f)
            .AddActive(AnimCtrlrAnemone.CLIP_Attack_TP3, "SprayRight", 0.3f, 0.9f)
            .AddActive(AnimCtrlrAnemone.CLIP_Attack_TP4, "Fog1", 0.3f, 0.9f)
            .AddActive(AnimCtrlrAnemone.CLIP_Attack_TP5, "Fog2", 0.3f, 0.9f);
        // The animation script and its animator (off until the intro) on "Anemone", its body
        // (MonsterController, hidden until the intro) a child.
        GameObject anemone = Object("Anemone");
        anemone.transform.position = AnemoneArena + new Vector2(8f, 2f);
        Animator anemoneClips = anemone.AddComponent<Animator>();
        anemoneClips.runtimeAnimatorController = clips;
        anemoneClips.enabled = false;
        GameObject body = BossBody("AnemoneBody", anemone.transform, 1009, (int)MonsterStatBaseType.BOSS_ANEMONE, "1100",
            new[] { SituationStateSelected.General, SituationStateSelected.General }, new Vector2(4f, 6f), Blank(),
            16100901, 16100902, 16100903);
        body.transform.position = anemone.transform.position;
        BodyInsideSensor(body, new Vector2(3f, 5f));
        GameObject bodies = Object("Bodies", anemone.transform);
        anemone.AddComponent<AnimCtrlrAnemone>()
            .Set("mobCtrlr", body.GetComponent<MonsterController>())
            .Set("objForHeathUI", healthBar)
            .Set("objTp1ForSprayAtck", AnemoneArea<DmgBoxAnemoneTp1>("SprayLeft", anemone.transform, new Vector2(-12f, -3f), new Vector2(-2f, 1f)))
            .Set("objTp2ForSprayAtck", AnemoneArea<DmgBoxAnemoneTp1>("SprayRight", anemone.transform, new Vector2(2f, -3f), new Vector2(12f, 1f)))
            .Set("objTp1ForChopAtck", AnemoneArea<DmgBoxAnemoneTp2>("ChopLeft", anemone.transform, new Vector2(-9f, -3f), new Vector2(-2f, 0f)))
            .Set("objTp2ForChopAtck", AnemoneArea<DmgBoxAnemoneTp2>("ChopRight", anemone.transform, new Vector2(2f, -3f), new Vector2(9f, 0f)))
            .Set("objTp1ForFog", AnemoneArea<DmgBoxAnemoneTp1>("Fog1", anemone.transform, new Vector2(-22f, -3f), new Vector2(-2f, -1.5f)))
            .Set("objTp2ForFog", AnemoneArea<DmgBoxAnemoneTp1>("Fog2", anemone.transform, new Vector2(-22f, -1.5f), new Vector2(-2f, 0f)))
            .Set("objForBodies", bodies)
            .Set("mainBGM", new AssetReference(BossFightBgmKey))
            .Set("environmentBGM", new AssetReference());
        anemone.SetActive(true);
        MonsterController boss = body.GetComponent<MonsterController>();

        GameObject arenaEntry = Trigger("ArenaEntry", arena.transform, AnemoneArena, new Vector2(4f, 4f));
        arenaEntry.AddComponent<LastMapBlockController>()
            .Set("blockAnimators", new[] { block })
            .Set("monsterController", boss)
            .Set("monsterHitSensor", new[] { body.transform.GetChild(0).GetComponent<HitSensor>() })
            .Set("movingObject", Point("Moving", arena.transform, Vector2.zero));
        arenaEntry.SetActive(true);

        // The map's own triggers: the hidden boss's, then the ending's.
        GameObject bossTrigger = Trigger("AnemoneTrigger", null, new Vector2(AnemoneTriggerX, 1f), new Vector2(1f, 4f));
        GameObject intro = Object("BossIntro");
        intro.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
            .AddState("Intro", 2f)
            .AddEvent("Intro", 0.9f, "PlayIntro");
        LastMapEndingController ending = bossTrigger.AddComponent<LastMapEndingController>()
            .Set("blockAnimator", block)
            .Set("animCtrlrAnemone", anemone.GetComponent<AnimCtrlrAnemone>())
            .Set("monsterController", boss)
            .Set("lastBossIntroAni", intro);
        intro.AddComponent<LastMapBossIntroController>().Set("endingController", ending);
        bossTrigger.SetActive(true);

        GameObject endingTrigger = Trigger("EndingTrigger", null, new Vector2(EndingTriggerX, 1f), new Vector2(1f, 4f));
        endingTrigger.AddComponent<LastMapLoadEndingScene>();
        endingTrigger.SetActive(true);
        SmallBlasphemer();
    }

    /// <summary>Where the Small Blasphemer's blocks close behind the player (walking left from the start).</summary>
    public const float SmallBlasphemerEntryX = -13f;

    /// <summary>
    /// The Small Blasphemer (breed 1012; nothing in the code spawns it, so it stands in the final
    /// map, left of the start, behind a LastMapBlockController like the Anemone's): asleep and not
    /// to be hit until the player walks into its blocks; then its two volleys (the converging shots
    /// and the rain, AniCtrlScriptSmallBlasphmr's AtckNumber 1 and 2), under a closed loop block (the
    /// chooser's tree needs both child slots of its root filled).
    /// </summary>
    private static void SmallBlasphemer()
    {
        const string idle = AniCtrlScriptSmallBlasphmr.CLIP_IDLE, death = AniCtrlScriptSmallBlasphmr.CLIP_DEATH;
        var clips = new RuntimeAnimatorController()
            .AddState(idle, 1f)
            .AddState(death, 2f)
            .AddTransition(null, death, -1f, When.When("readyForDeath", Mode.If));
        foreach ((int number, string clip) in new[] { (1, AniCtrlScriptSmallBlasphmr.CLIP_ATTACK_TP1), (2, AniCtrlScriptSmallBlasphmr.CLIP_ATTACK_TP2) })
        {
            clips.AddState(clip, 2.5f)
                .AddTransition(idle, clip, -1f, When.When("AtckNumber", Mode.Equals, number))
                .AddTransition(clip, idle, 1f, When.When("AtckNumber", Mode.Equals, 0));
        }
        GameObject blasphemer = BossBody("SmallBlasphemer", null, 1012, (int)MonsterStatBaseType.SMALL_BLASPHEMER, "1100",
            new[] { SituationStateSelected.General, SituationStateSelected.General }, new Vector2(2f, 3f), clips,
            (int)MobHitRelatedPatternType.HitClose, 16101201, 16101202);
        blasphemer.transform.position = new Vector3(-17f, 2f, 0f);
        BodyInsideSensor(blasphemer, new Vector2(1f, 2f));
        blasphemer.AddComponent<AniCtrlScriptSmallBlasphmr>()
            .Set("mobCtrlr", blasphemer.GetComponent<MonsterController>())
            .Set("objForAttackTp1", Point("Muzzle", blasphemer.transform, new Vector2(0f, 1f)))
            .Set("scriptForLaserTp1", DamageBox<DmgBoxSmallBlasphrLaser>("LaserTp1", blasphemer.transform).GetComponent<DmgBoxSmallBlasphrLaser>())
            .Set("scriptForLaserTp2", DamageBox<DmgBoxSmallBlasphrLaser>("LaserTp2", blasphemer.transform).GetComponent<DmgBoxSmallBlasphrLaser>());
        blasphemer.SetActive(true);

        GameObject entry = Trigger("SmallBlasphemerEntry", null, new Vector2(SmallBlasphemerEntryX, 1f), new Vector2(1f, 4f));
        entry.AddComponent<LastMapBlockController>()
            .Set("blockAnimators", new[] { PartAnimator("SmallBlasphemerBlock", entry.transform) })
            .Set("monsterController", blasphemer.GetComponent<MonsterController>())
            .Set("monsterHitSensor", new[] { blasphemer.transform.GetChild(0).GetComponent<HitSensor>() });
        entry.SetActive(true);
    }

    /// <summary>
    /// One of the Anemone's damage areas (hidden until its clip shows it): its script's four corners,
    /// from the lower left round to the upper left, around the Anemone.
    /// </summary>
    private static GameObject AnemoneArea<T>(string _name, Transform _parent, Vector2 _min, Vector2 _max) where T : Component
    {
        GameObject area = DamageBox<T>(_name, _parent);
        area.transform.localPosition = Vector3.zero;
        area.GetComponent<T>()
            .Set("pointEdgeTp1", _min)
            .Set("pointEdgeTp2", new Vector2(_max.x, _min.y))
            .Set("pointEdgeTp3", _max)
            .Set("pointEdgeTp4", new Vector2(_min.x, _max.y));
        return area;
    }

    /// <summary>
    /// An object outside the animator's own parts, shown from _on to _off of a clip by the game's
    /// ObjOnOffTest (its ObjOn/ObjOff events, by the object's index in _shown, the test's targets).
    /// </summary>
    private static void Show(RuntimeAnimatorController _clips, List<GameObject> _shown, string _clip, float _on, float _off, GameObject _object)
    {
        _clips.AddEvent(_clip, _on, "ObjOn", _shown.Count).AddEvent(_clip, _off, "ObjOff", _shown.Count);
        _shown.Add(_object);
    }

    /// <summary>A trigger box of the given size at a point (not yet active), for the player to walk into.</summary>
    private static GameObject Trigger(string _name, Transform _parent, Vector2 _at, Vector2 _size)
    {
        GameObject trigger = Object(_name, _parent);
        trigger.transform.position = _at;
        BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
        box.size = _size;
        box.isTrigger = true;
        return trigger;
    }

    /// <summary>A boss's damage box (hidden until its clip shows it): a trigger with the box's script.</summary>
    private static GameObject DamageBox<T>(string _name, Transform _parent) where T : Component
    {
        GameObject box = Object(_name, _parent);
        box.AddComponent<BoxCollider2D>().isTrigger = true;
        box.AddComponent<T>();
        return box;
    }

    // ------------------------------------------------------------------ the battle line

    /// <summary>
    /// The HUD's battle line (BattleUIAnim), which each boss's intro shows: UI/HUD/BattleLine, its
    /// strip hidden 150 below; sets UIManager.battleUIAnim. Called from the HUD's layout.
    /// </summary>
    public static void BattleUi(Transform _hud, UIManager _manager)
    {
        GameObject line = Ui("BattleLine", _hud, true);
        RectTransform strip = Ui("Strip", line.transform, true).GetComponent<RectTransform>();
        strip.anchoredPosition = new Vector2(0f, -150f);
        _manager.battleUIAnim = line.AddComponent<BattleUIAnim>().Set("lineUp", strip);
    }
}
