using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using When = UnityEngine.RuntimeAnimatorController;
using Mode = UnityEngine.RuntimeAnimatorController.ConditionMode;

/// <summary>
/// The monster kinds beyond the stage's (start/Layouts.Monsters.cs: scrap light, security drone, dust cell, great dust): each kind's prefab
/// under its MonsterPrefabs key, with its MonsterIdentity (breed, stat, motion, attacks) that
/// EnumToDictionary turns into its classes, its animation script and the clips that script waits on;
/// the shields some kinds raise, the dust colonies, and the kinds' projectiles and damage boxes.
/// Three kinds are built by hand (scrap plain, dust normal, encroached turret); the rest from one
/// plain recipe (PlainKinds, Kind), blank art: placeholders where the prefab had art or effects.
/// </summary>
public static partial class Layouts
{
    /// <summary>The kinds built here: their table field (MonsterPrefabs, or MobCreationUnitPrefabs for a negative breed) and their breed (UnionFactorRead's key).</summary>
    public static (string field, int breed)[] MoreKinds => new[]
    {
        ("scrapPlainClone", 2),
        ("dustNormalClone", 5),
        ("turretEncroachedClone", 14),
    }.Concat(PlainKinds.Select(k => (k.field, k.breed))).ToArray();

    /// <summary>The kinds' projectiles and damage boxes: table key, handler (the class the code finds on it), projectile or box.</summary>
    private static readonly (string key, Type handler, bool projectile)[] Shots =
    {
        (TableKey<MobProjectileUnitPrefabs>("prjcRobotGnralTp1"), typeof(BulletBoxHandlerSecurityRobot), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcTurretGeneralTp1"), typeof(BulletBoxHandlerSecurityRobot), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcPotTp1"), typeof(ProjectileScriptPot), true),
        (TableKey<MobProjectileUnitPrefabs>("prjctRobotArsonTp1"), typeof(ProjectileScriptRobotArson), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcRobotArsonTp1"), typeof(ProjectileScriptRobotArson), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcRobotBrnOrdnrTp1"), typeof(ProjectileScriptBurnRobotOrd), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcRobotBrnGiantTp1"), typeof(BlockBoxScriptBrnGiant), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcDroneFireFightTp1"), typeof(ProjectileScriptDroneFireFight), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcDroneRustTp1"), typeof(ProjectileScriptDroneRust), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcStatueStrgorTp1"), typeof(ProjectileHndlrStatueStrgor), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcStatueArmTp1"), typeof(ProjectileHndlrStatueArm), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcStatueCrackTp1"), typeof(ProjectileHndlrStatueCrack), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcStatueRollorTp1"), typeof(ProjectileHndlrStatueRollor), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcStatueSpaceTp1"), typeof(ProjectileHndlrStatueSpace), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcStatueSpaceTp2"), typeof(BlockPrjcHndlrStatueSpace), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcStatueWingTp1"), typeof(ProjectileHndlrStatueWing), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcStatueGazerTp1"), typeof(ProjectileHndlrStatueGazer), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcStatueFaceTp1"), typeof(DmgBoxBlaspTimeSlow), true),
        (TableKey<MobProjectileUnitPrefabs>("prjcStatueTimeTp1"), typeof(areaForSlowPrjcHandler), true),
        (TableKey<MobDamageUnitPrefabs>("dmgObjScrapPlainTp1"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObjScrapHeavyTp1"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObjScrapHeavyTp2"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObScrapRecklsTp1"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObRobotGiantTp1"), typeof(HookBoxHandlerGiantRobot), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObRobotGiantTp2"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObRobotGiantTp3"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObRobotSuicideTp1"), typeof(ExplosionBoxHandlerSuicideRobot), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObRobotGuardTp1"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObRobotWasteTp1"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObDronePunchTp1"), typeof(DetectBoxHandlerDronePunch), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObDronePunchTp2"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObCinderLightTp1"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObCinderMagmaTp1"), typeof(DamageBoxHandlerMagmaCinder), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObBrntRobotGiantTp1"), typeof(DmgBoxScriptBrnGiant), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObBrntRobotGiantTp2"), typeof(DmgBoxHandlerUniver), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObStatueFaceTp1"), typeof(DmgBoxHndlrStatueFace), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObStatueCrackTp1"), typeof(DmgBoxHndlrCrackThunder), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObStatueCrackTp2"), typeof(DmgBoxHndlrCrackShork), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObStatueCrackTp3"), typeof(DmgBoxHndlrCrackShork), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObStatueDevotTp1"), typeof(DmgBoxHndlrStatueDevot), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObStatueTimeTp1"), typeof(DmgBoxBlaspTimeSlow), false),
        (TableKey<MobDamageUnitPrefabs>("dmgObGhostReaperTp1"), typeof(DmgBoxHndlrGhostReaper), false),
    };

    /// <summary>A kind's projectile (a small trigger body) or damage box (a trigger box) with its effect and its handler, its inspector filled in blank.</summary>
    private static GameObject Shot(string _name, Type _handler, bool _projectile)
    {
        GameObject shot = Object(_name);
        if (_projectile)
        {
            shot.AddComponent<Rigidbody2D>().gravityScale = 0f;
            CircleCollider2D circle = shot.AddComponent<CircleCollider2D>();
            circle.radius = 0.2f;
            circle.isTrigger = true;
        }
        else
        {
            BoxCollider2D box = shot.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1.2f, 1f);
            box.isTrigger = true;
        }
        shot.AddComponent<SpriteRenderer>();
        // Its effect, by whose end several handlers put the shot away.
        ParticleSystem.MainModule main = shot.AddComponent<ParticleSystem>().main;
        main.loop = false;
        FillInspector((MonoBehaviour)shot.AddComponent(_handler), null);
        return shot;
    }

    /// <summary>How a kind stands: walks on the ground, flies, or stays where it was put.</summary>
    private enum Stand { Walk, Fly, Fixed }

    /// <summary>
    /// The kinds built from the plain recipe (Kind): field, breed, stat code, movement code, attack codes,
    /// animation script, whether the script works from a child "Body" (it turns its parent), how it stands, size.
    /// </summary>
    private static readonly (string field, int breed, MonsterStatBaseType stat, MonsterMovementType move, int[] attacks, Type script, bool onBody, Stand stand, float size)[] PlainKinds =
    {
        ("robotGeneralClone", 7, MonsterStatBaseType.ROBOT_GENERAL, MonsterMovementType.robotGeneralMove, new[] { 1102101 }, typeof(mAnimScriptRobotGeneral), true, Stand.Walk, 1f),
        // The giant robot's chop (1102202) first: its shield, the third under the first, wants the player over 3 units away, out of its trample's reach.
        ("robotGiantClone", 8, MonsterStatBaseType.ROBOT_GIANT, MonsterMovementType.robotGiantMove, new[] { 1102202, 1102201, 1102203 }, typeof(mAnimScriptRobotGiant), true, Stand.Walk, 1.6f),
        ("robotSuicideClone", 10, MonsterStatBaseType.ROBOT_SUICIDE, MonsterMovementType.robotSuicideMove, new[] { 1102301 }, typeof(mAnimScriptRobotSuicide), true, Stand.Walk, 0.8f),
        ("robotAssaultClone", 11, MonsterStatBaseType.ROBOT_ASSAULT, MonsterMovementType.robotAssaultMove, new[] { 1102401 }, typeof(mAnimScriptRobotAssault), true, Stand.Walk, 1f),
        ("robotGuardClone", 12, MonsterStatBaseType.ROBOT_GUARD, MonsterMovementType.robotGuardMove, new[] { 1102501, 1102502 }, typeof(mAnimScriptRobotGuard), true, Stand.Walk, 1.2f),
        ("robotArsonClone", 19, MonsterStatBaseType.ROBOT_ARSON, MonsterMovementType.robotArsonMove, new[] { 1102601 }, typeof(mAnimScriptRobotArson), true, Stand.Walk, 1f),
        ("robotWasteClone", 28, MonsterStatBaseType.ROBOT_WASTE_CLEANER, MonsterMovementType.robotWasteCleanerMove, new[] { 1102701 }, typeof(mAnimScriptRobotWasteCleaner), true, Stand.Walk, 1.2f),
        ("burntRobotGeneralClone", 16, MonsterStatBaseType.BURNT_ROBOT_GENERAL, MonsterMovementType.robotGeneralMove, new[] { 1105101 }, typeof(mAnimScriptRobotBGeneral), true, Stand.Walk, 1f),
        ("burntRobotGiantClone", 18, MonsterStatBaseType.BURNT_ROBOT_GIANT, MonsterMovementType.burntRobotGiantMove, new[] { 1105201, 1105202 }, typeof(mAnimScriptRobotBGiant), true, Stand.Walk, 1.6f),
        ("potOverHeatClone", 22, MonsterStatBaseType.OVERHEAT_POT, MonsterMovementType.noneMove, new[] { 1106101 }, typeof(mAnimScriptPotUnion), true, Stand.Fixed, 0.8f),
        ("potOverCookedClone", 23, MonsterStatBaseType.OVERCOOKED_POT, MonsterMovementType.noneMove, new[] { 1106201 }, typeof(mAnimScriptPotUnion), true, Stand.Fixed, 0.8f),
        ("potOverBoilClone", 24, MonsterStatBaseType.OVERBOIL_POT, MonsterMovementType.noneMove, new[] { 1106301 }, typeof(mAnimScriptPotUnion), true, Stand.Fixed, 0.8f),
        ("turretGeneralClone", 13, MonsterStatBaseType.TURRET_GENERAL, MonsterMovementType.noneMove, new[] { 1104101 }, typeof(mAnimScriptTurretGeneral), false, Stand.Fixed, 1f),
        ("turretInAirClone", 15, MonsterStatBaseType.TURRET_STICKY, MonsterMovementType.noneMove, new[] { 1104101 }, typeof(mAnimScriptTurretInAir), false, Stand.Fixed, 1f),
        ("statueFrivoClone", 31, MonsterStatBaseType.STATUE_FRIVO, MonsterMovementType.statueFriveMove, new[] { 1108101 }, typeof(mAnimScriptStatueFrivo), true, Stand.Walk, 1f),
        ("statueRollorClone", 32, MonsterStatBaseType.STATUE_ROLLOR, MonsterMovementType.statueRollorMove, new int[0], typeof(mAnimScriptStatueRollor), false, Stand.Walk, 1f),
        ("statueStrgorClone", 33, MonsterStatBaseType.STATUE_STRGOR, MonsterMovementType.statueStrgorMove, new[] { 1108301, 1108302 }, typeof(mAnimScriptStatueStrgor), false, Stand.Walk, 1.2f),
        ("statueFaceClone", 34, MonsterStatBaseType.STATUE_FACE, MonsterMovementType.statueFaceMove, new[] { 1108401, 1108402 }, typeof(mAnimScriptStatueFace), false, Stand.Walk, 1f),
        // What some kinds raise (MonsterCreatureManager's negative keys): the guard robot's and the storage statue's shields.
        ("RobotGuardType_1", -2, MonsterStatBaseType.SHIELD_FOR_GUARD_ROBOT, MonsterMovementType.noneMove, new int[0], typeof(mpS_AnimScriptRobotGuard), false, Stand.Fixed, 1f),
        ("StatueStrgorType_1", -3, MonsterStatBaseType.SHIELD_FOR_STATUE_STRGOR, MonsterMovementType.noneMove, new int[0], typeof(mAnimtrShieldForStrgor), true, Stand.Fixed, 1f),
        ("statueShelfClone", 35, MonsterStatBaseType.STATUE_SHELF, MonsterMovementType.statueShelfMove, new int[0], typeof(mAnimScriptStatueShelf), false, Stand.Walk, 1f),
        ("RobotGiantType_1", -1, MonsterStatBaseType.SHIELD_FOR_GIANT_ROBOT, MonsterMovementType.noneMove, new int[0], typeof(mAnimScriptNull), false, Stand.Fixed, 1.2f),
        ("statueCrackClone", 36, MonsterStatBaseType.STATUE_CRACK, MonsterMovementType.statueCrackMove, new[] { 1108601, 1108602, 1108603 }, typeof(mAnimScriptStatueCrack), false, Stand.Walk, 1f),
        ("statueDevotClone", 37, MonsterStatBaseType.STATUE_DEVOT, MonsterMovementType.noneMove, new[] { 1108701 }, typeof(mAnimScriptStatueDevot), false, Stand.Fixed, 1f),
        ("statueSpaceClone", 38, MonsterStatBaseType.STATUE_SPACE, MonsterMovementType.noneMove, new[] { 1108801, 1108802 }, typeof(mAnimScriptStatueSpace), false, Stand.Fixed, 1f),
        ("statueTimeClone", 39, MonsterStatBaseType.STATUE_TIME, MonsterMovementType.noneMove, new[] { 1108901, 1108902, 1108903 }, typeof(mAnimScriptStatueTime), false, Stand.Fixed, 1f),
        ("statueWingClone", 40, MonsterStatBaseType.STATUE_WING, MonsterMovementType.noneMove, new[] { 1109001 }, typeof(mAnimScriptStatueWing), false, Stand.Fixed, 1f),
        ("statueArmClone", 42, MonsterStatBaseType.STATUE_ARM, MonsterMovementType.statueArmMove, new[] { 1109201 }, typeof(mAnimScriptStatueArm), false, Stand.Fly, 1f),
        ("StatueGazerClone", 43, MonsterStatBaseType.STATUE_GAZER, MonsterMovementType.statueGazerMove, new[] { 1109301 }, typeof(mAnimScriptStatueGazer), false, Stand.Walk, 1f),
        ("statueSonClone", 45, MonsterStatBaseType.STATUE_SON, MonsterMovementType.noneMove, new int[0], typeof(mAnimScriptStatueSon), false, Stand.Fixed, 1f),
        ("ghostPhantomClone", 41, MonsterStatBaseType.GHOST_PHANTOM, MonsterMovementType.statuePhantomMove, new[] { 1109101 }, typeof(mAnimScriptGhostPhantom), true, Stand.Fly, 1f),
        ("ghostReaperClone", 44, MonsterStatBaseType.STATUE_REAPER, MonsterMovementType.statueReaperMove, new[] { 1109401 }, typeof(mAnimScriptGhostReaper), false, Stand.Fly, 1f),
        ("cinderLightClone", 26, MonsterStatBaseType.CINDER_LIGHT, MonsterMovementType.cinderLightMove, new[] { 1107101 }, typeof(mAnimScriptCinderLight), false, Stand.Walk, 0.8f),
        ("cinderMagmaClone", 29, MonsterStatBaseType.CINDER_MAGMA, MonsterMovementType.cinderMagmaMove, new[] { 1107201 }, typeof(mAnimScriptCinderMagma), true, Stand.Walk, 1f),
        ("droneFireFightClone", 17, MonsterStatBaseType.DRONE_FIRE_FIGHT, MonsterMovementType.droneFireFightMove, new[] { 1103201 }, typeof(mAnimScriptDroneFireFight), true, Stand.Fly, 0.8f),
        ("droneRustClone", 27, MonsterStatBaseType.DRONE_RUST_CLEANER, MonsterMovementType.droneRustCleanerMove, new[] { 1103301 }, typeof(mAnimScriptDroneRustCleaner), true, Stand.Fly, 0.8f),
        ("dronePunchClone", 30, MonsterStatBaseType.DRONE_PUNCH, MonsterMovementType.dronePunchMove, new[] { 1103401, 1103402 }, typeof(mAnimScriptDronePunch), true, Stand.Fly, 0.8f),
        ("scrapHeavyClone", 3, MonsterStatBaseType.SCRAP_HEAVY, MonsterMovementType.scrapHeavyMove, new[] { 1100301, 1100302, 1100303 }, typeof(mAnimScriptScrapHeavy), true, Stand.Walk, 1.2f),
        ("scrapPrickClone", 20, MonsterStatBaseType.SCRAP_PRICK, MonsterMovementType.scrapPrickMove, new[] { 1100401 }, typeof(mAnimScriptScrapPrick), true, Stand.Walk, 0.9f),
        ("scrapTramsmogClone", 21, MonsterStatBaseType.SCRAP_TRANSMOG, MonsterMovementType.scrapTransmogMove, new[] { 1100501 }, typeof(mAnimScriptScrapTransmog), true, Stand.Walk, 1f),
        ("scrapRecklessClone", 25, MonsterStatBaseType.SCRAP_RECKLESS, MonsterMovementType.scrapRecklessMove, new[] { 1100601, 1100602 }, typeof(mAnimScriptScrapReckless), true, Stand.Walk, 1f),
    };

    /// <summary>Registers the kinds' prefabs (called with the other monster registrations).</summary>
    private static void MoreMonsterKinds()
    {
        InPrefabScene(() =>
        {
            Prefab(TableKey<MonsterPrefabs>("scrapPlainClone"), ScrapPlain());
            Prefab(TableKey<MonsterPrefabs>("dustNormalClone"), DustNormal());
            Prefab(TableKey<MonsterPrefabs>("turretEncroachedClone"), TurretEncroached());
            for (int i = 1; i <= 4; i++)
                Prefab(TableKey<ColonyPrefabs>("DustType0" + i), DustColony(499 + i));
            // The three small scraps that the heavy scrap's third attack raises (MonsterCreatureManager key 100, their breed).
            Prefab(TableKey<MobCreationUnitPrefabs>("ScrapHeavyType_1"), Unit(ScrapLight(), 100));
            foreach ((string key, Type handler, bool projectile) in Shots)
            {
                GameObject shot = Shot(key.Substring(key.IndexOf('/') + 1), handler, projectile);
                if (handler == typeof(ProjectileHndlrStatueCrack))
                    // The crack statue's shot, which its attack waits out: a speed of its own (the blank 1 takes seconds a leg).
                    shot.GetComponent<ProjectileHndlrStatueCrack>().speed = 6f;
                if (handler == typeof(DmgBoxHndlrStatueDevot))
                    // The devot statue's curse: its effect clip hurts the player halfway, and its end ends the attack.
                    shot.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
                        .AddState("Curse", 1.5f).AddEvent("Curse", 0.5f, "FuncEventHurtPlayer");
                Prefab(key, shot);
            }
            foreach (var kind in PlainKinds)
            {
                GameObject mob = Kind(kind.field, kind.breed, kind.stat, kind.move, kind.attacks, kind.script, kind.onBody, kind.stand, kind.size, out MonoBehaviour script);
                if (kind.script == typeof(mAnimScriptDroneRustCleaner))
                    script.Set("shieldObjs", RustShields(mob));
                if (kind.script == typeof(mAnimScriptStatueShelf))
                    ShelfHurtBox(mob);
                foreach (var line in ClipBoxes.Where(l => l.script == kind.script))
                    // Off till its attack clip turns it on.
                    ((Component)Inspector.Get(script, line.box)).gameObject.SetActive(false);
                if (kind.script == typeof(mAnimScriptStatueDevot))
                    // Its beam: the line drawn from its emitter to the player.
                    ((GameObject)Inspector.Get(script, "lineObj")).AddComponent<LineRenderer>();
                if (kind.script == typeof(mAnimScriptGhostPhantom))
                {
                    ((GameObject)Inspector.Get(script, "DmgBoxTp1")).AddComponent<DmgBoxHndlrGhostPhantom>();
                    ((GameObject)Inspector.Get(script, "DmgBoxTp2")).AddComponent<DmgBoxHndlrGhostPhantom>();
                }
                Prefab(kind.breed < 0 ? TableKey<MobCreationUnitPrefabs>(kind.field) : TableKey<MonsterPrefabs>(kind.field), mob);
            }
            // The rust-cleaning drone's warning lines (its attack's effect, code 1103301): each drawn along a laser's way.
            Prefab(TableKey<MonsterEffectPrefabs>("DroneRustCleanerTp1"), RustWarningLine());
            Prefab(TableKey<MobProjectileUnitPrefabs>("prjcTurretEncoachedTp1"),
                Projectile<ProjectileHandlerEncroachedTurret>("EncroachedTurretShot", 0.15f, (_handler, _body) => { }));
            Prefab(TableKey<MobProjectileUnitPrefabs>("prjcDustNormalTp1"),
                Projectile<BulletBoxHandlerNomalDust>("DustNormalShot", 0.2f, (_handler, _body) => _handler.Set("rigid", _body)));
        });
    }

    /// <summary>
    /// The rust-cleaning drone's two shields, on its either side: monsters of their own (breed 0: no
    /// routines run, they only stand and take hits) with the guard robot's shield stat (none of their
    /// own; the guard's shield script is the twin of their empty mpS_AnimScriptDroneRust), whose top
    /// object holds their animation script; the drone removes them when it dies, waits for their
    /// death clips, and brings them back with full health when it comes back.
    /// </summary>
    private static GameObject[] RustShields(GameObject _drone)
    {
        var shields = new GameObject[2];
        for (int i = 0; i < shields.Length; i++)
        {
            shields[i] = Kind("RustShield" + i, 0, MonsterStatBaseType.SHIELD_FOR_GUARD_ROBOT, MonsterMovementType.noneMove, new int[0],
                typeof(mAnimtrShieldForDroneRust), false, Stand.Fly, 0.5f, out _);
            shields[i].transform.SetParent(_drone.transform);
            shields[i].transform.localPosition = new Vector3(i == 0 ? -0.7f : 0.7f, 0f, 0f);
            shields[i].transform.localRotation = Quaternion.identity;
            shields[i].SetActive(true);
        }
        return shields;
    }

    /// <summary>
    /// The shelf statue's hurt box (it has no attack: it hurts by touch), its child at its centre:
    /// the player inside its top or bottom half is hit and thrown off, at most once a second.
    /// </summary>
    private static void ShelfHurtBox(GameObject _shelf)
    {
        GameObject box = Object("ShelfHurtBox", _shelf.transform);
        box.AddComponent<DmgBoxHndlrStatueShelf>()
            .Set("topPoints", new[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) })
            .Set("btmPoints", new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0f), new Vector2(-0.5f, 0f) });
        box.SetActive(true);
    }

    /// <summary>The rust-cleaning drone's warning line (pooled by MonsterEffectManager): a line from its point along the laser's way.</summary>
    private static GameObject RustWarningLine()
    {
        GameObject warning = Object("RustCleanerWarningLine");
        warning.AddComponent<mEfcHndlrRustCleaner>().Set("lineRenderer", warning.AddComponent<LineRenderer>());
        return warning;
    }

    /// <summary>
    /// A walking kind whose animation script sits on its first child "Body" (with the body's animator): the
    /// script finds the MonsterController on its parent and turns the parent.
    /// </summary>
    private static GameObject BodyKind(string _name, MonsterIdentity _identity, float _speed, Vector2 _size, RuntimeAnimatorController _clips, out GameObject _body)
    {
        GameObject mob = Monster(_name, _identity, GroundCode, GroundStates, _speed, _size, _clips, 1f, true);
        _body = mob.transform.GetChild(0).gameObject;
        return mob;
    }

    /// <summary>Scrap Plain (breed 2): walks at the player, turns, and strikes when close.</summary>
    private static GameObject ScrapPlain()
    {
        var clips = new RuntimeAnimatorController()
            .AddState("PlainScrapsIdleClip", 1f)
            .AddState("PlainScrapsWalkClip", 1f)
            .AddState("PlainScrapsAirClip", 1f)
            .AddState("PlainScrapsAttackClip", 0.8f)
            .AddEvent("PlainScrapsAttackClip", 0.5f, "FuncEventPlaceDamageBox")
            .AddState("PlainScrapsTurnClip", 0.4f)
            .AddEvent("PlainScrapsTurnClip", 0.9f, "FuncEventTurnAnimOver")
            .AddState("PlainScrapsDeathClip", 0.6f)
            .AddTransition(null, "PlainScrapsDeathClip", -1f, When.When("readyForDeath", Mode.If))
            .AddTransition(null, "PlainScrapsAttackClip", -1f, When.When("curAttackable", Mode.If), When.When("readyForDeath", Mode.IfNot))
            .AddTransition(null, "PlainScrapsTurnClip", -1f, When.When("readyForTurn", Mode.If), When.When("curAttackable", Mode.IfNot), When.When("readyForDeath", Mode.IfNot))
            .AddTransition("PlainScrapsAttackClip", "PlainScrapsIdleClip", -1f, When.When("curAttackable", Mode.IfNot))
            .AddTransition("PlainScrapsTurnClip", "PlainScrapsIdleClip", -1f, When.When("readyForTurn", Mode.IfNot))
            .AddTransition("PlainScrapsIdleClip", "PlainScrapsWalkClip", -1f, When.When("AnimNumber", Mode.Equals, 1))
            .AddTransition("PlainScrapsIdleClip", "PlainScrapsAirClip", -1f, When.When("AnimNumber", Mode.Equals, 2))
            .AddTransition("PlainScrapsWalkClip", "PlainScrapsIdleClip", -1f, When.When("AnimNumber", Mode.NotEqual, 1))
            .AddTransition("PlainScrapsAirClip", "PlainScrapsIdleClip", -1f, When.When("AnimNumber", Mode.NotEqual, 2));
        GameObject mob = BodyKind("ScrapPlain", Identity(2, (int)MonsterStatBaseType.SCRAP_PLAIN, (int)MonsterMovementType.scrapPlainMove,
            MonsterTrackGroup.nullAdd, 1100201), 2f, new Vector2(0.9f, 1f), clips, out GameObject body);
        // Its turn clip's end turns it from the old direction (TurnsAtClipEnd): it starts unrotated.
        mob.transform.rotation = Quaternion.identity;
        // Its damage box, the body's first child, where its attack takes it from.
        Object("DamageBox", body.transform).AddComponent<DmgBoxHandlerUniver>();
        body.AddComponent<mAnimScriptScrapPlain>().Set("mobController", mob.GetComponent<MonsterController>());
        return mob;
    }

    /// <summary>Dust Normal (breed 5): floats near the player and spits dust from its muzzle.</summary>
    private static GameObject DustNormal()
    {
        var clips = new RuntimeAnimatorController()
            .AddState(mAnimScriptDustNomal.Clip_Idle, 1f)
            .AddState("NomalDustAttackAnim", 0.8f)
            .AddState("NomalDustDeathAnim", 0.6f)
            .AddTransition(null, "NomalDustDeathAnim", -1f, When.When("IsDie", Mode.If))
            .AddTransition(mAnimScriptDustNomal.Clip_Idle, "NomalDustAttackAnim", -1f, When.When("IsAttackable", Mode.If))
            .AddTransition("NomalDustAttackAnim", mAnimScriptDustNomal.Clip_Idle, -1f, When.When("IsAttackable", Mode.IfNot));
        GameObject mob = Monster("DustNormal", Identity(5, (int)MonsterStatBaseType.DUST_NORMAL, (int)MonsterMovementType.dustNormalMove,
            MonsterTrackGroup.nullAdd, 1101201), "1111", new[] { SituationStateSelected.DistanceDetect, SituationStateSelected.General },
            2f, new Vector2(0.7f, 0.7f), clips, 0f);
        mob.AddComponent<mAnimScriptDustNomal>()
            .Set("mobController", mob.GetComponent<MonsterController>())
            .Set("muzzleObj", Point("Muzzle", mob.transform, new Vector2(0.4f, 0f)))
            .Set("scriptAudioForAtck", PunchSound(mob.transform));
        return mob;
    }

    /// <summary>Encroached Turret (breed 14): stands fixed and fires at the player within 15 units.</summary>
    private static GameObject TurretEncroached()
    {
        var clips = new RuntimeAnimatorController()
            .AddState("EncroachedTurretIdleClip", 1f)
            .AddState("EncroachedTurretAttackClip", 0.5f)
            .AddState("EncroachedTurretDeathClip", 0.6f)
            .AddTransition(null, "EncroachedTurretDeathClip", -1f, When.When("IsDeath", Mode.If))
            .AddTransition("EncroachedTurretIdleClip", "EncroachedTurretAttackClip", -1f, When.When("readyForAttack", Mode.If))
            .AddTransition("EncroachedTurretAttackClip", "EncroachedTurretIdleClip", -1f, When.When("readyForAttack", Mode.IfNot));
        GameObject mob = Monster("TurretEncroached", Identity(14, (int)MonsterStatBaseType.TURRET_ENCROACHED, (int)MonsterMovementType.noneMove,
            MonsterTrackGroup.nullAdd, 1104201), "1111", new[] { SituationStateSelected.DistanceDetect, SituationStateSelected.General },
            0f, new Vector2(1f, 1f), clips);
        mob.AddComponent<mAnimScriptTurretEncroached>()
            .Set("mobController", mob.GetComponent<MonsterController>())
            .Set("objectForMuzzle", Point("Muzzle", mob.transform, new Vector2(0.5f, 0.3f)));
        return mob;
    }

    /// <summary>
    /// A dust colony (MonsterCreatureManager keys 500 to 503): a still holder whose colony pattern
    /// (1150001) lets out the cell dusts it carries as children, one every 0.1 s, and dies when all
    /// of them are gone. Blank: three cells each.
    /// </summary>
    private static GameObject DustColony(int _breed)
    {
        GameObject colony = Monster("DustColony", Identity(_breed, (int)MonsterStatBaseType.DUST_CELL, (int)MonsterMovementType.noneMove,
            MonsterTrackGroup.nullAdd, 1150001), "1111", new[] { SituationStateSelected.DistanceDetect, SituationStateSelected.General },
            0f, new Vector2(0.6f, 0.6f), Blank(), 0f);
        colony.AddComponent<mAnimScriptNull>();
        for (int i = 0; i < 3; i++)
        {
            GameObject cell = DustCell();
            cell.transform.SetParent(colony.transform);
            cell.transform.localPosition = new Vector3(i * 0.6f - 0.6f, 0f, 0f);
            cell.SetActive(true);
        }
        return colony;
    }

    /// <summary>
    /// A kind from the plain recipe: the monster's body (Monster), its animation script on it or on its
    /// child "Body", each object the script's inspector shows filled with a blank one of its type
    /// (FillInspector), and the animator states its script names (ClipsOf); unrotated if it turns at
    /// its turn clip's end (TurnsAtClipEnd). Its attacks fill
    /// MonsterController's tree (each node's children are tried in order, a node with children needs
    /// both): one at the root; two under a closed loop block; three as the two, the third under the
    /// first beside a closed block (tried once the first's condition holds).
    /// </summary>
    private static GameObject Kind(string _name, int _breed, MonsterStatBaseType _stat, MonsterMovementType _move, int[] _attacks,
        Type _script, bool _onBody, Stand _stand, float _size, out MonoBehaviour _made)
    {
        const int close = (int)MobHitRelatedPatternType.HitClose;
        int[] attacks = _attacks.Length == 3 ? new[] { close, _attacks[0], _attacks[1], _attacks[2], close }
            : _attacks.Length == 2 ? new[] { close, _attacks[0], _attacks[1] }
            : _attacks.Length == 1 ? _attacks : new[] { close };
        MonsterIdentity identity = Identity(_breed, (int)_stat, (int)_move, MonsterTrackGroup.nullAdd, attacks);
        GameObject mob = _stand == Stand.Walk
            ? Monster(_name, identity, GroundCode, GroundStates, 2f, new Vector2(_size, _size), Blank(), 1f, _onBody)
            : Monster(_name, identity, "1111", new[] { SituationStateSelected.DistanceDetect, SituationStateSelected.General },
                _stand == Stand.Fly ? 2f : 0f, new Vector2(_size, _size), Blank(), _stand == Stand.Fly ? 0f : 1f, _onBody);
        GameObject holder = _onBody ? mob.transform.GetChild(0).gameObject : mob;
        _made = (MonoBehaviour)holder.AddComponent(_script);
        FillInspector(_made, mob);
        holder.GetComponent<Animator>().runtimeAnimatorController = ClipsOf(_made);
        if (TurnsAtClipEnd(_script))
            mob.transform.rotation = Quaternion.identity;
        return mob;
    }

    /// <summary>
    /// The animator a kind's art would give, in blank, from the clip and parameter names its script
    /// declares: its idle clip (CLIP_IDLE, else "Idle") first; its death clip (CLIP_DEATH), entered
    /// from any state while its death flag (the bool parameter naming death) is on; its turn clip
    /// (CLIP_TURN, else "Turn" if it has a turn-end event) while its turn flag is on, with its
    /// turn-end event (FuncEvent...Turn...) near the end; its attack clips: with an attack number (an
    /// int parameter naming the attack) the n-th CLIP_ATTACK.../CLIP_ATCK... clip while the number is
    /// n, else its one attack clip (CLIP_ATTACK/CLIP_ATCK) while its attack flag (readyFor...Attack/Atck)
    /// is on, back to idle when it is off, with the script's clip-event methods (FuncEvent..., no turn
    /// or death ones; of several clips, the one whose name ends as the clip's: Tp1, Tp2) halfway; then
    /// the kind's lines in MoreClips; the attack boxes its clips turn on (ClipBoxes). Attack clips play
    /// once (their events on the first pass), but those named as loops (Loop, Roop) or walks.
    /// </summary>
    private static RuntimeAnimatorController ClipsOf(MonoBehaviour _script)
    {
        var names = new System.Collections.Generic.Dictionary<string, string>();
        foreach (FieldInfo field in _script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.FieldType == typeof(string) && (field.IsLiteral || field.IsInitOnly))
                names[field.Name.ToUpperInvariant()] = (string)(field.IsLiteral ? field.GetRawConstantValue() : field.GetValue(field.IsStatic ? null : _script));
        }
        string Value(Func<string, string, bool> _match) => names.Where(p => p.Value != null && _match(p.Key, p.Value.ToLowerInvariant())).Select(p => p.Value).FirstOrDefault();
        string idle = Value((k, v) => k == "CLIP_IDLE") ?? "Idle";
        string death = Value((k, v) => k == "CLIP_DEATH");
        string deathFlag = Value((k, v) => k.Contains("BOOL") && (v.Contains("death") || v.Contains("die") || v.Contains("destroy")));
        string[] attacks = names.Keys.Where(k => k.StartsWith("CLIP_ATTACK") || k.StartsWith("CLIP_ATCK")).ToArray();
        string attackFlag = Value((k, v) => k.Contains("BOOL") && v.StartsWith("readyfor") && (v.Contains("attack") || v.Contains("atck")));
        string attackNumber = Value((k, v) => k.Contains("INTTYPE") && (v.Contains("attack") || v.Contains("atck")));
        string turn = Value((k, v) => k.StartsWith("CLIP") && k.Contains("TURN")) ?? (Events(_script, "Turn").Length > 0 ? "Turn" : null);
        string turnFlag = Value((k, v) => k.Contains("BOOL") && v.Contains("turn"));
        bool Loops(string _clip) => _clip.Contains("Loop") || _clip.Contains("Roop") || _clip.Contains("Walk");

        var clips = new RuntimeAnimatorController().AddState(idle, 1f);
        if (death != null && death != idle && deathFlag != null)
            clips.AddState(death, 0.6f).AddTransition(null, death, -1f, When.When(deathFlag, Mode.If));
        if (turn != null && turnFlag != null)
        {
            clips.AddState(turn, 0.4f)
                .AddTransition(idle, turn, -1f, When.When(turnFlag, Mode.If))
                .AddTransition(turn, idle, -1f, When.When(turnFlag, Mode.IfNot));
            foreach (string method in Events(_script, "Turn"))
                clips.AddEvent(turn, 0.9f, method);
        }
        for (int i = 0; i < attacks.Length; i++)
        {
            RuntimeAnimatorController.Condition on = attackNumber != null ? When.When(attackNumber, Mode.Equals, i + 1)
                : attackFlag != null && attacks.Length == 1 ? When.When(attackFlag, Mode.If) : null;
            if (on == null)
                continue;
            string clip = names[attacks[i]];
            clips.AddState(clip, 0.8f, Loops(clip))
                .AddTransition(idle, clip, -1f, on)
                .AddTransition(clip, idle, -1f, When.When(on.parameter, on.mode == Mode.If ? Mode.IfNot : Mode.NotEqual, on.threshold));
            string end = attacks[i].Substring(attacks[i].LastIndexOf('_') + 1);
            foreach (string method in Events(_script, null).Where(m => attacks.Length == 1 || m.ToUpperInvariant().EndsWith(end)))
                clips.AddEvent(clip, 0.5f, method);
        }
        foreach (var line in MoreClips.Where(l => l.script == _script.GetType()))
        {
            string from = line.from != null ? names[line.from.ToUpperInvariant()] : idle;
            string clip = names.TryGetValue(line.clip.ToUpperInvariant(), out string named) ? named : line.clip;
            RuntimeAnimatorController.Condition[] when = line.when.Split(' ').Select(c => c.StartsWith("!")
                ? When.When(names[c.Substring(1).ToUpperInvariant()], Mode.IfNot)
                : c.Contains('=') ? When.When(names[c.Split('=')[0].ToUpperInvariant()], Mode.Equals, int.Parse(c.Split('=')[1]))
                : When.When(names[c.ToUpperInvariant()], Mode.If)).ToArray();
            clips.AddState(clip, 0.8f, Loops(clip)).AddTransition(from, clip, line.from != null ? 1f : -1f, when);
            // Back to idle as soon as one of its conditions fails (but a trigger, which entering spends).
            foreach (var c in when.Where((c, i) => !line.when.Split(' ')[i].Contains("TRIGGER")))
                clips.AddTransition(clip, idle, -1f, When.When(c.parameter, c.mode == Mode.If ? Mode.IfNot : c.mode == Mode.IfNot ? Mode.If : Mode.NotEqual, c.threshold));
            foreach (string method in line.events.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                clips.AddEvent(clip, 0.5f, method);
        }
        foreach (var line in ClipBoxes.Where(l => l.script == _script.GetType()))
            clips.AddActive(names[line.clip.ToUpperInvariant()], line.box);
        return clips;
    }

    /// <summary>
    /// The kinds' attack boxes that their attack clips turn on (a curve on the box's active flag:
    /// nothing in their code does; the prick's, the reckless's and the frivo's hit once each time on,
    /// the transmog's all the while), by the script's constant naming the clip and the field holding
    /// the box (FillInspector's placeholder, named so).
    /// </summary>
    private static readonly (Type script, string clip, string box)[] ClipBoxes =
    {
        (typeof(mAnimScriptScrapPrick), "CLIP_ATTACK", "scriptForAtck"),
        (typeof(mAnimScriptScrapReckless), "CLIP_RUSH", "scriptForAtck2"),
        (typeof(mAnimScriptScrapTransmog), "Clip_Convert_Mid", "scriptForAtck"),
        (typeof(mAnimScriptStatueFrivo), "CLIP_ATTACK", "scriptForAtck"),
    };

    /// <summary>
    /// The clips some kinds' scripts wait on beyond ClipsOf's rules, by the script's own constant
    /// names: the clip it comes from (null: idle; else at that clip's end), the clip (or its name), the conditions
    /// that enter it (a bool on, !bool off, int=value) and the clip-event methods played halfway.
    /// </summary>
    private static readonly (Type script, string from, string clip, string when, string events)[] MoreClips =
    {
        (typeof(mAnimScriptRobotGeneral), null, "Clip_Attack", "PARAMETER_BOOLTYPE_05", "FuncEventShotProjectiles"),
        (typeof(mAnimScriptRobotGeneral), null, "Clip_AngleAttack", "PARAMETER_BOOLTYPE_06", "FuncEventShotProjectiles"),
        (typeof(mAnimScriptRobotAssault), null, "Clip_Attack", "PARAMETER_BOOLTYPE_04 PARAMETER_INTTYPE_02=0", "FuncEventDefaultAttackAnim"),
        (typeof(mAnimScriptRobotAssault), null, "Clip_AngleAttack", "PARAMETER_BOOLTYPE_04 PARAMETER_INTTYPE_02=1", "FuncEventAngleAttackAnim"),
        (typeof(mAnimScriptRobotGuard), null, "Clip_Attack", "PARAMETER_BOOLTYPE_09 PARAMETER_INTTYPE_02=0", "FuncEventPushAttackAnim"),
        (typeof(mAnimScriptRobotGuard), null, "Clip_AngleAttack", "PARAMETER_BOOLTYPE_09 PARAMETER_INTTYPE_02=1", "FuncEventPushAngleAttackAnim"),
        (typeof(mAnimScriptRobotGuard), null, "Clip_ShieldWall", "PARAMETER_BOOLTYPE_04 PARAMETER_INTTYPE_02=2", "FuncEventPlaceShield"),
        (typeof(mAnimScriptRobotGiant), null, "Clip_Attack", "PARAMETER_BOOLTYPE_05", "FuncEventPlaceGrabOB"),
        (typeof(mAnimScriptRobotGiant), "Clip_Attack", "CLIP_CHOP", "PARAMETER_BOOLTYPE_05", "FuncEventPlaceDmgBoxTp2"),
        (typeof(mAnimScriptRobotGiant), null, "CLIP_TRAMPLE", "PARAMETER_BOOLTYPE_06", "FuncEventPlaceDmgBoxTp1"),
        // Its shield clip (no constant: named here).
        (typeof(mAnimScriptRobotGiant), null, "GiantRobotShieldClip", "PARAMETER_BOOLTYPE_09", "FuncEventPlaceShield"),
        (typeof(mAnimScriptRobotBGiant), null, "Clip_Charge", "PARAMETER_BOOLTYPE_04 PARAMETER_INTTYPE_02=1", "FuncEventFireBullet"),
        (typeof(mAnimScriptRobotBGiant), null, "Clip_Chop", "PARAMETER_BOOLTYPE_04 PARAMETER_INTTYPE_02=2", ""),
        (typeof(mAnimScriptScrapHeavy), null, "CLIP_ATTACK", "PARAMETER_BOOLTYPE_01", "FuncEventPlaceDamageBox"),
        (typeof(mAnimScriptScrapHeavy), null, "CLIP_ROAR", "PARAMETER_BOOLTYPE_02", ""),
        (typeof(mAnimScriptScrapHeavy), null, "CLIP_JUMP_START", "PARAMETER_BOOLTYPE_03", ""),
        (typeof(mAnimScriptScrapHeavy), "CLIP_JUMP_START", "CLIP_JUMP_END", "PARAMETER_BOOLTYPE_03 PARAMETER_TRIGGER", "FuncEventPlaceLandDmgBox"),
        (typeof(mAnimScriptScrapPrick), null, "CLIP_WALK", "PARAMETER_INTTYPE=1 !PARAMETER_BOOLTYPE_01 !PARAMETER_BOOLTYPE_03", ""),
        (typeof(mAnimScriptScrapTransmog), null, "Clip_Convert_Mid", "PARAMETER_BOOLTYPE_01", ""),
        (typeof(mAnimScriptScrapReckless), null, "CLIP_RUSH", "PARAMETER_INTTYPE_02=2", ""),
        (typeof(mAnimScriptStatueDevot), null, "CLIP_ATTACK_Start", "PARAMETER_BOOLTYPE_02", ""),
        (typeof(mAnimScriptStatueDevot), "CLIP_ATTACK_Start", "CLIP_ATTACK_Loop", "PARAMETER_BOOLTYPE_02", "FuncEventLoopOverAtck"),
    };

    /// <summary>
    /// A script's clip-event methods (FuncEvent..., no parameters): those whose name holds the word
    /// given, or with none given every one but its turn and death ones.
    /// </summary>
    private static string[] Events(MonoBehaviour _script, string _word)
    {
        return _script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            .Where(m => m.GetParameters().Length == 0).Select(m => m.Name)
            .Where(n => n.StartsWith("FuncEvent") && (_word != null ? n.Contains(_word) : !n.Contains("Turn") && !n.Contains("Death") && !n.Contains("Die")))
            .ToArray();
    }

    /// <summary>
    /// Whether a kind's script turns its parent at its turn clip's end (FuncEvent...Turn...): it
    /// gives SetDirView the old direction, so its art faces left unrotated and its prefab starts so.
    /// </summary>
    private static bool TurnsAtClipEnd(Type _script)
    {
        return _script.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
            .Any(m => m.Name.StartsWith("FuncEventTurn"));
    }

    /// <summary>
    /// What a prefab's inspector holds for a script, in blank: its MonsterController, and for every
    /// unset object field a placeholder of that type under the script's object (a point with a sprite and a particle
    /// system, a sound, a line, a trigger box with the named handler); a walk-speed factor left at 0 is 1.
    /// </summary>
    private static void FillInspector(MonoBehaviour _script, GameObject _mob)
    {
        Transform holder = _script.transform;
        for (Type type = _script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null || field.GetCustomAttribute<NonSerializedAttribute>() != null
                    || field.GetCustomAttribute<HideInInspector>() != null)
                    continue;
                Type t = field.FieldType;
                object value = field.GetValue(_script);
                if (t == typeof(float) && (float)value == 0f && field.Name.ToLower().Contains("speed"))
                    field.SetValue(_script, 1f);
                if (value != null && !(value is UnityEngine.Object o && o == null) || t.IsValueType)
                    continue;
                object made = Placeholder(t, field.Name, holder, _mob);
                if (made != null)
                    field.SetValue(_script, made);
            }
        }
    }

    private static object Placeholder(Type _type, string _name, Transform _holder, GameObject _mob)
    {
        if (_type == typeof(MonsterController))
            return _mob?.GetComponent<MonsterController>();
        if (_type == typeof(Rigidbody2D))
            return _holder.GetComponent<Rigidbody2D>() ?? _mob?.GetComponent<Rigidbody2D>();
        if (typeof(Collider2D).IsAssignableFrom(_type))
        {
            Collider2D own = _holder.GetComponent<Collider2D>();
            if (own != null && _type.IsInstanceOfType(own))
                return own;
            var added = (Collider2D)_holder.gameObject.AddComponent(_type == typeof(Collider2D) ? typeof(BoxCollider2D) : _type);
            added.isTrigger = true;
            return added;
        }
        if (_type == typeof(Animator))
            return _holder.GetComponent<Animator>();
        if (_type == typeof(SpriteRenderer))
            return _holder.GetComponent<SpriteRenderer>();
        if (_type == typeof(AudioSourceController))
            return PunchSound(_holder);
        if (_type == typeof(GameObject) || _type == typeof(Transform) || _type == typeof(ParticleSystem))
        {
            GameObject point = Object(_name, _holder);
            point.AddComponent<SpriteRenderer>();
            ParticleSystem.MainModule main = point.AddComponent<ParticleSystem>().main;
            main.loop = false;
            main.playOnAwake = false;
            point.SetActive(true);
            return _type == typeof(GameObject) ? point : _type == typeof(Transform) ? point.transform : (object)point.GetComponent<ParticleSystem>();
        }
        if (_type == typeof(Vector2[]))
            return new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        if (_type == typeof(GameObject[]))
            return new[] { (GameObject)Placeholder(typeof(GameObject), _name + "0", _holder, _mob), (GameObject)Placeholder(typeof(GameObject), _name + "1", _holder, _mob) };
        if (_type == typeof(LineRenderer))
        {
            GameObject line = Object(_name, _holder);
            line.AddComponent<LineRenderer>();
            line.SetActive(true);
            return line.GetComponent<LineRenderer>();
        }
        if (typeof(MonoBehaviour).IsAssignableFrom(_type) && !_type.IsAbstract)
        {
            GameObject box = Object(_name, _holder);
            BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;
            Component handler = box.AddComponent(_type);
            FillInspector((MonoBehaviour)handler, _mob);
            box.SetActive(true);
            return handler;
        }
        return null;
    }
}
