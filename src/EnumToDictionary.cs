/*
 * Builds the behaviour parts of a mob from integer or enum codes: attack patterns, movement, path
 * tracking, stats, state-condition chains and the enumerator for a semi-movement kind. Attack and
 * movement codes go through two static lookup tables that the static constructor fills once. Each
 * table maps a code to a small factory that constructs a new object around the
 * MobAllRefObjectsCollect bundle it is given. Tracking and stats use switch statements instead,
 * and results mostly come back through ref parameters that replace the caller's variable in place.
 * A code missing from a table throws KeyNotFoundException, while a code with no case in the track
 * or stat switch leaves the caller's variable as it was.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Velsanix.Yellow.Others;


#nullable enable
/// <summary>
/// Every member is static, so the two tables are shared by all mobs. Callers use the class by name
/// and never need an instance.
/// </summary>
public class EnumToDictionary
{
    /// <summary>
    /// Factory signature for attack parts: it takes the mob's reference bundle and returns a
    /// MobAttackCollect. Each FuncHit method declares a concrete return type such as
    /// HitPatternScrapLight. C# accepts such a method group for this delegate only when that type
    /// is a reference type derived from MobAttackCollect, so every registered class must be one. T
    /// is only ever MobAllRefObjectsCollect here.
    /// </summary>
    private delegate MobAttackCollect DeleTypeAttack<T>(T type);
    /// <summary>
    /// Maps an attack code to its factory. The keys mix the int values of
    /// MobHitRelatedPatternType.HitClose and HitOpen with raw integer literals, and they must equal
    /// the numbers callers put in the _enums array of SelectedMobAttackInitialzation. Within this
    /// class the field is assigned only in the static constructor and is read only by the attack
    /// selector.
    /// </summary>
    private static Dictionary<int, DeleTypeAttack<MobAllRefObjectsCollect>> dictnForAttack;

    /// <summary>
    /// Factory signature for movement parts, parallel to DeleTypeAttack. Each InitzMotion method
    /// returns its own class, which must therefore be a reference type derived from MobMoveCollect.
    /// </summary>
    private delegate MobMoveCollect DeleTypeMove<T>(T type);
    /// <summary>
    /// Maps a movement code to its factory. The keys are MonsterMovementType values cast to int,
    /// plus the literal -1. Within this class the field is assigned only in the static constructor
    /// and is read only by SelectedMotionInitialzation.
    /// </summary>
    private static Dictionary<int, DeleTypeMove<MobAllRefObjectsCollect>> dictnForMove;

    /// <summary>
    /// Runs once, before the first use of any static member, and fills both tables. A collection
    /// initializer calls Add for every entry, so two entries with the same key throw
    /// ArgumentException, whether the key is a literal or cast from an enum. That failure surfaces
    /// as TypeInitializationException, and every later call into this class fails as well.
    /// </summary>
    static EnumToDictionary()
    {
        // The attack table has one key space shared by cast enum values and literals. A new
        // literal must therefore differ from (int)HitClose, from (int)HitOpen and from every
        // literal already listed. The order of the listing has no effect on lookup; only the key
        // matters.
        Dictionary<int, DeleTypeAttack<MobAllRefObjectsCollect>> pairsOfAttack = new Dictionary<int, DeleTypeAttack<MobAllRefObjectsCollect>>() 
        {
            {(int)MobHitRelatedPatternType.HitClose, FuncHitClose},
            {(int)MobHitRelatedPatternType.HitOpen, FuncHitOpen},

            {1100101, FuncHitScrapLight},

            {1100201, FuncHitScrapPlain},

            {1100301, FuncHitScrapHeavyTp1},
            {1100302, FuncHitScrapHeavyTp2},
            {1100303, FuncHitScrapHeavyTp3},

            {1100401, FuncHitPrick},

            {1100501, FuncHitTransmog},

            {1100601, FuncHitRecklessTp1},
            {1100602, FuncHitRecklessTp2},

            {1101101, FuncHitDustCell},

            {1101201, FuncHitDustNormal},

            {1101301, FuncHitDustGreatTp1},
            {1101302, FuncHitDustGreatTp2},

            {1102101, FuncHitRobotGeneral},
            {1102201, FuncHitRobotGiantTp2},
            {1102202, FuncHitRobotGiantTp1},
            {1102203, FuncHitRobotGiantTp3},
            {1102301, FuncHitRobotSuicid},
            {1102401, FuncHitRobotAssault},
            {1102501, FuncHitRobotGuardTp1},
            {1102502, FuncHitRobotGuardTp2},
            {1102601, FuncHitArson},
            {1102701, FuncHitWasteCleaner},

            {1103101, FuncHitDroneGeneral},
            {1103201, FuncHitDroneFirefight},
            {1103301, FuncHitRustCleaner},
            {1103401, FuncHitDronePunchTp1},
            {1103402, FuncHitDronePunchTp2},

            {1104101, FuncHitTurretGeneral},
            {1104102, FuncHitTurretTest},
            {1104201, FuncHitTurretEncroach},

            {1150001, FuncHitColonyForDust},

            {1105101, FuncHitRobotBGeneral},
            {1105201, FuncHitRobotBGiantTp1},
            {1105202, FuncHitRobotBGiantTp2},

            {1106101, FuncHitPotOverHeat},
            {1106201, FuncHitPotOverCooked},
            {1106301, FuncHitPotOverBoil},

            {1107101, FuncHitCinderLight},
            {1107201, FuncHitCinderMagma},

            {1108101, FuncHitStatueFrive},
            {1108301, FuncHitStatueStrgorTp1},
            {1108302, FuncHitStatueStrgorTp2},
            {1108401, FuncHitStatueFaceTp1},
            {1108402, FuncHitStatueFaceTp2},
            {1108601, FuncHitStatueCrackTp1},
            {1108602, FuncHitStatueCrackTp2},
            {1108603, FuncHitStatueCrackTp3},

            {1108701, FuncHitStatueDevot},

            {1108801, FuncHitStatueSpaceTp1},
            {1108802, FuncHitStatueSpaceTp2},         

            {1108901, FuncHitStatueTimeTp1},
            {1108902, FuncHitStatueTimeTp2},           
            {1108903, FuncHitStatueTimeTp3},

            {1109001, FuncHitStatueWing},
            {1109101, FuncHitGhostPhantom},
            {1109201, FuncHitStatueArm},
            {1109301, FuncHitStatueGazer},
            {1109401, FuncHitGhostReaper},
            
            {16100101, FuncHitFPResearcherDrop},
            {16100102, FuncHitResearcherBurst},
            {16100103, FuncHitResearcherLazer},
            {16100104, FuncHitResearcherShot},
            {16100106, FuncHitResearcherRest},
            {16100201, FuncHitSPResearcherDrop},
            {16100202, FuncHitSPResearcherLazer},
            {16100203, FuncHitSPResearcherBurst},
            {16100301, FuncHitBlaspTimeThunder},
            {16100302, FuncHitBlaspThunder},
            {16100303, FuncHitBlaspDropTp1},
            {16100304, FuncHitBlaspDropTp2},
            {16100305, FuncHitBlaspHrzLaser},
            {16100306, FuncHitBlaspHoleShot},
            {16100307, FuncHitBlaspCamSteal},
            {16100308, FuncHitBlaspVtcLase},
            {16100401, FuncHitBlaspShock},
            {16100402, FuncHitBlaspBurst},
            {16100403, FuncHitBlaspShake},
            {16100404, FuncHitBlaspGather},
            {16100405, FuncHitBlaspChop},
            {16100501, FuncHitTransprtNonStop},
            {16100502, FuncHitTransprtArrival},
            {16100503, FuncHitTransprtJam},
            {16100504, FuncHitTransprtDetrailment},
            {16100505, FuncHitTransprtRage},
            {16100601, FuncHitScrapTumorScreamTp1},
            {16100602, FuncHitScrapTumorScreamTp2},
            {16100603, FuncHitScrapTumorScreamTp3},
            {16100604, FuncHitTumorShotTp1},
            {16100605, FuncHitTumorShotTp2},
            {16100901, FuncHitAnemoneChop},
            {16100902, FuncHitAnemoneSpray},
            {16100903, FuncHitAnemoneLaser},
            {16101201, FuncHitBlasphemerShotTp1},
            {16101202, FuncHitBlasphemerShotTp2},
            {16110101, FuncHitGuardianDrill},
            {16110102, FuncHitGuardianWalk},
            {16110103, FuncHitGuardianSpread},
            {16110104, FuncHitGuardianCatch},
            {16110105, FuncHitGuardianShock},
            {16110201, FuncHitTrfcWrdrLeap},
            {16110202, FuncHitTrfcWrdrSwing},
            {16110203, FuncHitTrfcWrdrRoar},
            {16110204, FuncHitTrfcWrdrDebuff},
            {16110205, FuncHitTrfcWrdrFall},
        };
        // The field is assigned only after the whole initializer has succeeded. If an Add throws,
        // dictnForAttack is never set and the constructor stops before the movement table is
        // built.
        dictnForAttack = pairsOfAttack;

        // Movement table. The literal -1 reaches the test motion, so no MonsterMovementType member
        // listed here may also equal -1, or Add throws. statuePhantomMove and statueReaperMove are
        // served by the GhostPhantom and GhostReaper factories. A movement value with no entry has
        // no factory, and passing it to SelectedMotionInitialzation throws KeyNotFoundException.
        Dictionary<int, DeleTypeMove<MobAllRefObjectsCollect>> pairsOfMove = new Dictionary<int, DeleTypeMove<MobAllRefObjectsCollect>>()
        {
            {-1, InitzMotionTest},

            {(int)MonsterMovementType.noneMove, InitzMotionNull},

            {(int)MonsterMovementType.scrapLightMove, InitzMotionScrapLight},
            {(int)MonsterMovementType.scrapPlainMove, InitzMotionScrapPlain},
            {(int)MonsterMovementType.scrapHeavyMove, InitzMotionScrapHeavy},
            {(int)MonsterMovementType.scrapPrickMove, InitzMotionScrapPrick},
            {(int)MonsterMovementType.scrapTransmogMove, InitzMotionScrapTransmog},
            {(int)MonsterMovementType.scrapRecklessMove, InitzMotionScrapReckless},

            {(int)MonsterMovementType.dustCellMove, InitzMotionDustCell},
            {(int)MonsterMovementType.dustNormalMove, InitzMotionDustNormal},
            {(int)MonsterMovementType.dustGreatMove, InitzMotionDustGreat},

            {(int)MonsterMovementType.robotGeneralMove, InitzMotionRobotGeneral},
            {(int)MonsterMovementType.robotGiantMove, InitzMotionRobotGiant},
            {(int)MonsterMovementType.robotSuicideMove, InitzMotionRobotSuicide},
            {(int)MonsterMovementType.robotAssaultMove, InitzMotionRobotAssault},
            {(int)MonsterMovementType.robotGuardMove, InitzMotionRobotGuard},
            {(int)MonsterMovementType.robotArsonMove, InitzMotionRobotArson},
            {(int)MonsterMovementType.robotWasteCleanerMove, InitzMotionRobotWasteClnr},

            {(int)MonsterMovementType.droneGeneralMove, InitzMotionDroneGeneral},
            {(int)MonsterMovementType.droneFireFightMove, InitzMotionDroneFireFight},
            {(int)MonsterMovementType.droneRustCleanerMove, InitzMotionDroneRustClnr},
            {(int)MonsterMovementType.dronePunchMove, InitzMotionDronePunch},

            {(int)MonsterMovementType.burntRobotGiantMove, InitzMotionBurntRobotGiant},

            {(int)MonsterMovementType.cinderLightMove, InitzMotionCinderLight},
            {(int)MonsterMovementType.cinderMagmaMove, InitzMotionCinderMagma},

            {(int)MonsterMovementType.statueFriveMove, InitzMotionStatueFrivo},
            {(int)MonsterMovementType.statueRollorMove, InitzMotionStatueRollor},
            {(int)MonsterMovementType.statueStrgorMove, InitzMotionStatueStrgor},
            {(int)MonsterMovementType.statueFaceMove, InitzMotionStatueFace},
            {(int)MonsterMovementType.statueShelfMove, InitzMotionStatueShelf},
            {(int)MonsterMovementType.statueCrackMove, InitzMotionStatueCrack},
            {(int)MonsterMovementType.statuePhantomMove, InitzMotionGhostPhantom},
            {(int)MonsterMovementType.statueArmMove, InitzMotionStatueArm},
            {(int)MonsterMovementType.statueGazerMove, InitzMotionStatueGazer},
            {(int)MonsterMovementType.statueReaperMove, InitzMotionGhostReaper},

            {(int)MonsterMovementType.eliteGuardianMove, InitzMotionEliteGuardian},
            {(int)MonsterMovementType.eliteTrfcWrdrMove, InitzMotionEliteTrfcWrdr},
        };
        // This is the last step of type initialization; both tables are complete once it finishes.
        dictnForMove = pairsOfMove;
    }

    /// <summary>
    /// Builds one attack object per code in _enums, in the same order, and replaces the caller's
    /// array with them. The ref on _enums has no effect on the result because the array is only
    /// read. An empty _enums gives an empty, non-null _mobAttacks.
    /// </summary>
    public static void SelectedMobAttackInitialzation(ref int[] _enums, ref MobAttackCollect[] _mobAttacks, MobAllRefObjectsCollect _ref)
    {
        // Because _mobAttacks is a ref parameter, the caller's variable points at this new array
        // at once. If a later lookup throws, the caller is left holding this array with the
        // earlier slots filled and the rest null. Any array the caller held before is dropped.
        _mobAttacks = new MobAttackCollect[_enums.Length];
        // The loop runs over _enums, not over any existing _mobAttacks, so the result length
        // always equals the number of codes.
        for (int i = 0; i < _enums.Length; i++)
        {
            // The indexer throws KeyNotFoundException for a code with no entry; no code is
            // skipped. Each slot gets a new instance, even when codes repeat. For example,
            // {1100101, 1100101} yields two separate HitPatternScrapLight objects with arrayIndex
            // 0 and 1.
            _mobAttacks[i] = dictnForAttack[_enums[i]](_ref);
            // Records on each pattern the slot it occupies. For example, {1100201, 1100101} gives
            // HitPatternScrapPlain arrayIndex 0 and HitPatternScrapLight arrayIndex 1, so
            // reordering the codes changes these indices.
            _mobAttacks[i].arrayIndex = i;
        }
    }
    /// <summary>
    /// Chooses a path-tracking strategy by MonsterTrackGroup and writes it into _TrackType. The
    /// enum is passed by ref but only read. A value that matches none of the five cases leaves
    /// _TrackType holding whatever the caller had before.
    /// </summary>
    public static void SelectedTrackTypeInitialzation(ref MonsterTrackGroup _enum, ref TrackTypeCollect _TrackType, MobAllRefObjectsCollect _ref)
    {
        // There is no default branch, so an unlisted or out-of-range MonsterTrackGroup value
        // assigns nothing.
        switch (_enum)
        {
            // nullAdd still constructs an object, a NullTrack, rather than assigning null.
            // _TrackType is therefore non-null after this case.
            case MonsterTrackGroup.nullAdd:
                _TrackType = new NullTrack(_ref);
                break;
            // Each case below constructs a new strategy bound to the same _ref bundle, so mobs
            // never share a tracking object through this method.
            case MonsterTrackGroup.autoJump:
                _TrackType = new AutoJump(_ref);
                break;
            case MonsterTrackGroup.aStar:
                _TrackType = new AStar(_ref);
                break;
            case MonsterTrackGroup.pathSearchOnFoot:
                _TrackType = new PathSearchOnFoot(_ref);
                break;
            case MonsterTrackGroup.pathSearchOnAir:
                _TrackType = new PathSearchOnAir(_ref);
                break;
        }
    }
    /// <summary>
    /// Single-code counterpart of the attack selector. It takes a plain int, so the -1 test key can
    /// be passed directly.
    /// </summary>
    public static void SelectedMotionInitialzation(int _enum, ref MobMoveCollect _mobMove, MobAllRefObjectsCollect _ref)
    {
        // Indexer lookup: a code missing from dictnForMove throws KeyNotFoundException before
        // _mobMove is touched. On success the caller's variable is replaced with a new instance.
        _mobMove = dictnForMove[_enum](_ref);
    }
    /// <summary>
    /// Picks the stat object for a mob by comparing _enum with MonsterStatBaseType values cast to
    /// int. Unlike the other selectors, the code comes last in the parameter list, after the ref
    /// target and the bundle.
    /// </summary>
    public static void SelectedMonsterStatInitialzation(ref MobLevelStatCollect _mobStat, MobAllRefObjectsCollect _ref, int _enum)
    {
        // Case labels must be distinct constants, so two MonsterStatBaseType members with the same
        // value would make this switch fail to compile. An int that matches no case, including one
        // outside the enum, assigns nothing and leaves _mobStat unchanged.
        switch (_enum)
        {
            // The three shield stat types share this switch with the creature stats; each case
            // constructs a new object bound to _ref.
            case (int)MonsterStatBaseType.SHIELD_FOR_STATUE_STRGOR: _mobStat = new StatShieldForStatueStrgor(_ref); break;
            case (int)MonsterStatBaseType.SHIELD_FOR_GUARD_ROBOT: _mobStat = new StatShieldForGuardRobot(_ref); break;
            case (int)MonsterStatBaseType.SHIELD_FOR_GIANT_ROBOT: _mobStat = new StatShieldForGiantRobot(_ref); break;

            // One stat class per creature type from here on. Adding a MonsterStatBaseType member
            // has no effect until a case for it is written here.
            case (int)MonsterStatBaseType.SCRAP_LIGHT: _mobStat = new StatScrapLight(_ref); break;
            case (int)MonsterStatBaseType.SCRAP_PLAIN: _mobStat = new StatScrapPlain(_ref); break;
            case (int)MonsterStatBaseType.SCRAP_HEAVY: _mobStat = new StatScrapHeavy(_ref); break;
            case (int)MonsterStatBaseType.SCRAP_PRICK: _mobStat = new StatScrapPrick(_ref); break;
            case (int)MonsterStatBaseType.SCRAP_TRANSMOG: _mobStat = new StatScrapTransmog(_ref); break;
            case (int)MonsterStatBaseType.SCRAP_RECKLESS: _mobStat = new StatScrapReckless(_ref); break;

            case (int)MonsterStatBaseType.DUST_CELL: _mobStat = new StatDustCell(_ref); break;
            case (int)MonsterStatBaseType.DUST_NORMAL: _mobStat = new StatDustNormal(_ref); break;
            case (int)MonsterStatBaseType.DUST_GREAT: _mobStat = new StatDustGreat(_ref); break;

            case (int)MonsterStatBaseType.ROBOT_GENERAL: _mobStat = new StatRobotGeneral(_ref); break;
            case (int)MonsterStatBaseType.ROBOT_GIANT: _mobStat = new StatRobotGiant(_ref); break;
            case (int)MonsterStatBaseType.ROBOT_SUICIDE: _mobStat = new StatRobotSuicide(_ref); break;
            case (int)MonsterStatBaseType.ROBOT_ASSAULT: _mobStat = new StatRobotAssault(_ref); break;
            case (int)MonsterStatBaseType.ROBOT_GUARD: _mobStat = new StatRobotGuard(_ref); break;
            case (int)MonsterStatBaseType.ROBOT_ARSON: _mobStat = new StatRobotArson(_ref); break;
            case (int)MonsterStatBaseType.ROBOT_WASTE_CLEANER: _mobStat = new StatRobotWasteCleaner(_ref); break;

            case (int)MonsterStatBaseType.DRONE_GENERAL: _mobStat = new StatDroneGeneral(_ref); break;
            case (int)MonsterStatBaseType.DRONE_FIRE_FIGHT: _mobStat = new StatDroneFirefight(_ref); break;
            case (int)MonsterStatBaseType.DRONE_RUST_CLEANER: _mobStat = new StatDroneRustCleaner(_ref); break;
            case (int)MonsterStatBaseType.DRONE_PUNCH : _mobStat = new StatDronePunch(_ref); break;

            case (int)MonsterStatBaseType.BURNT_ROBOT_GENERAL: _mobStat = new StatBurntRobotGeneral(_ref); break;
            case (int)MonsterStatBaseType.BURNT_ROBOT_GIANT: _mobStat = new StatBurntRobotGiant(_ref); break;

            // The three turret stat types are chosen here, while the movement table shown above
            // has no turret key.
            case (int)MonsterStatBaseType.TURRET_GENERAL: _mobStat = new StatTurretGeneral(_ref); break;
            case (int)MonsterStatBaseType.TURRET_ENCROACHED: _mobStat = new StatTurretEncroached(_ref); break;
            case (int)MonsterStatBaseType.TURRET_STICKY: _mobStat = new StatTurretSticky(_ref); break;

            case (int)MonsterStatBaseType.OVERHEAT_POT: _mobStat = new StatPotOverHeat(_ref); break;
            case (int)MonsterStatBaseType.OVERCOOKED_POT: _mobStat = new StatPotOverCooked(_ref); break;
            case (int)MonsterStatBaseType.OVERBOIL_POT: _mobStat = new StatPotOverBoil(_ref); break;

            case (int)MonsterStatBaseType.CINDER_LIGHT: _mobStat = new StatCinderLight(_ref); break;
            case (int)MonsterStatBaseType.CINDER_MAGMA: _mobStat = new StatCinderMagma(_ref); break;

            // The statue group also includes GHOST_PHANTOM. Each case constructs the class written
            // on that line; for STATUE_GAZER that class is StatStatueGrazer.
            case (int)MonsterStatBaseType.STATUE_FRIVO: _mobStat = new StatStatueFrivo(_ref); break;
            case (int)MonsterStatBaseType.STATUE_ROLLOR: _mobStat = new StatStatueRollor(_ref); break;
            case (int)MonsterStatBaseType.STATUE_STRGOR: _mobStat = new StatStatueStrgor(_ref); break;
            case (int)MonsterStatBaseType.STATUE_FACE: _mobStat = new StatStatueFace(_ref); break;
            case (int)MonsterStatBaseType.STATUE_SHELF: _mobStat = new StatStatueShelf(_ref); break;
            case (int)MonsterStatBaseType.STATUE_CRACK: _mobStat = new StatStatueCrack(_ref); break;
            case (int)MonsterStatBaseType.STATUE_DEVOT: _mobStat = new StatStatueDevot(_ref); break;
            case (int)MonsterStatBaseType.STATUE_SPACE: _mobStat = new StatStatueSpace(_ref); break;
            case (int)MonsterStatBaseType.STATUE_TIME: _mobStat = new StatStatueTime(_ref); break;
            case (int)MonsterStatBaseType.STATUE_WING: _mobStat = new StatStatueWing(_ref); break;
            case (int)MonsterStatBaseType.GHOST_PHANTOM: _mobStat = new StatGhostPhantom(_ref); break;
            case (int)MonsterStatBaseType.STATUE_ARM: _mobStat = new StatStatueArm(_ref); break;
            case (int)MonsterStatBaseType.STATUE_GAZER: _mobStat = new StatStatueGrazer(_ref); break;
            case (int)MonsterStatBaseType.STATUE_REAPER: _mobStat = new StatStatueReaper(_ref); break;
            case (int)MonsterStatBaseType.STATUE_SON: _mobStat = new StatStatueSon(_ref); break;

            // Boss stats and their small companions (SMALL_TUMOR, SMALL_TRAFFIC_WARDER,
            // SMALL_BLASPHEMER) are selected in the same switch as ordinary mobs.
            case (int)MonsterStatBaseType.BOSS_FP_RESEARCHER: _mobStat = new StatBossFPResearcher(_ref); break;
            case (int)MonsterStatBaseType.BOSS_SP_RESEARCHER: _mobStat = new StatBossSPResearcher(_ref); break;
            case (int)MonsterStatBaseType.BOSS_BLASP_1ST: _mobStat = new StatBossBlasp1st(_ref); break;
            case (int)MonsterStatBaseType.BOSS_BLASP_2ST: _mobStat = new StatBossBlasp2st(_ref); break;
            case (int)MonsterStatBaseType.BOSS_TRANSPRT : _mobStat = new StatBossTransprt(_ref); break;
            case (int)MonsterStatBaseType.BOSS_SCRAP_TUMOR: _mobStat = new StatBossScrapTumor(_ref); break;
            case (int)MonsterStatBaseType.BOSS_SCRAP_PARTIAL: _mobStat = new StatBossScrapPartial(_ref); break;
            case (int)MonsterStatBaseType.BOSS_SCRAP_WALLS: _mobStat = new StatBossScrapWalls(_ref); break;
            case (int)MonsterStatBaseType.BOSS_ANEMONE: _mobStat = new StatBossAnemone(_ref); break;
            case (int)MonsterStatBaseType.SMALL_TUMOR: _mobStat = new StatSmallTumor(_ref); break;
            case (int)MonsterStatBaseType.SMALL_TRAFFIC_WARDER: _mobStat = new StatSmallTrafficWarder(_ref); break;
            case (int)MonsterStatBaseType.SMALL_BLASPHEMER: _mobStat = new StatSmallBlasphemer(_ref); break;

            // The last cases cover the elite types; any code after these still falls out without
            // assignment.
            case (int)MonsterStatBaseType.ELITE_GUARDIAN: _mobStat = new StatEliteGuardian(_ref); break;
            case (int)MonsterStatBaseType.ELITE_TRFC_WRDR: _mobStat = new StatEliteTrafficWarder(_ref); break;
        }
    }

    /// <summary>
    /// Attaches one condition to each state block, pairing _enums[i] with _state.mobStateBlock[i],
    /// and then chains every block to the next. mobStateBlock must have at least _enums.Length
    /// entries, or indexing throws IndexOutOfRangeException. Blocks past _enums.Length get no
    /// condition from here but are still chained.
    /// </summary>
    public static void SelectedStatesInitialzation(MobStateConditonCollect _state, SituationStateSelected[] _enums)
    {
        // A braceless for that wraps the whole switch. Each iteration links at most one condition
        // into block i.
        for (int i = 0; i < _enums.Length; i++)
            switch (_enums[i])
            {
                // NULL, General, BuildElmt, LazerFloorBlock, DustBox and HiddenAtCollecter all
                // link NullState. AirBorne, ObsticleAhead, FirstCycleSleep, LimitedArea,
                // CustomState and DistanceDetect each link their own condition. A
                // SituationStateSelected value with none of these cases links nothing for that
                // block.
                case SituationStateSelected.NULL: 
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.NullState);
                    break;
                case SituationStateSelected.General :
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.NullState);
                    break;
                case SituationStateSelected.AirBorne :
                    // AirBorne links the IsInAir condition into this block.
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.IsInAir);
                    break;
                case SituationStateSelected.ObsticleAhead :
                    // ObsticleAhead links IsAheadSameMob, not a generic obstacle check.
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.IsAheadSameMob);
                    break;
                case SituationStateSelected.BuildElmt :
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.NullState);
                    break;
                case SituationStateSelected.LazerFloorBlock :
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.NullState);
                    break;
                case SituationStateSelected.DustBox :
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.NullState);
                    break;
                case SituationStateSelected.HiddenAtCollecter :
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.NullState);
                    break;
                case SituationStateSelected.FirstCycleSleep :
                    // FirstCycleSleep links MobOFFWhenFirstCycleFrame.
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.MobOFFWhenFirstCycleFrame);
                    break;
                case SituationStateSelected.LimitedArea :
                    // LimitedArea links IsReactToPlayerInArea.
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.IsReactToPlayerInArea);
                    break;
                case SituationStateSelected.CustomState :
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.IsCustomState);
                    break;
                case SituationStateSelected.DistanceDetect :
                    MobStateLinkedlist.LinkConditionInBlock(_state.mobStateBlock[i], _state.IsDetectOnDistance);
                    break;
            }

        // Chaining starts only after all conditions are attached. It walks mobStateBlock, not
        // _enums, so it covers every block the state holds.
        for (int i = 0; i < _state.mobStateBlock.Length; i++)
        {
            // The test 0 < Length - (i + 1) is the same as i < Length - 1, so the last block gets
            // no successor. With 3 blocks, i=0 links 0→1, i=1 links 1→2 and i=2 is skipped. With 0
            // or 1 block nothing is linked.
            if (0 < _state.mobStateBlock.Length - (i + 1)) //조건마다 넥스트 스테이트가 null에 도달할때까지 순회해야하므로 체크
            {
                // Links each block to the one that follows it in array order, so the array order
                // becomes the chain order.
                MobStateLinkedlist.LinkStateBlockToStateBlock(_state.mobStateBlock[i], _state.mobStateBlock[i + 1]);
            }

        }

    }

    /// <summary>
    /// Returns the enumerator for a semi-movement kind by calling the matching IMobMoveCollect
    /// method. NULL and every value without a case return null, so the caller has to check before
    /// using the result. The ref enum is only read. _imobMovement is used only for UniformVelocity
    /// and AccelerationMovement, so a null interface does no harm with NULL.
    /// </summary>
    public static IEnumerator SelectedMobMovementType(ref MonsterSemiMovementEnum _enum, IMobMoveCollect _imobMovement)
    {
        switch (_enum)
        {
            case MonsterSemiMovementEnum.NULL: return null;
            // The interface method is called here, and its result is passed back without being
            // advanced.
            case MonsterSemiMovementEnum.UniformVelocity: return _imobMovement.UniformVelocityMovement();
            case MonsterSemiMovementEnum.AccelerationMovement: return _imobMovement.AccelerationMovement();
            // The default branch makes any other enum value, including one outside the declared
            // members, behave like NULL.
            default: return null;
        }
    }
    /// <summary>
    /// Attack factories: each wraps one constructor so that it fits DeleTypeAttack and can be
    /// stored in dictnForAttack. They are private and reached only through the table, and every
    /// call builds a new object bound to the given bundle. FuncHitOpen is registered under
    /// (int)HitOpen.
    /// </summary>
    private static OpenLoopBlock FuncHitOpen(MobAllRefObjectsCollect _ref)
    {
        return new OpenLoopBlock(_ref);
    }
    /// <summary>
    /// Registered under (int)HitClose, the other enum-derived key in the attack table.
    /// </summary>
    private static CloseLoopBlock FuncHitClose(MobAllRefObjectsCollect _ref)
    {
        return new CloseLoopBlock(_ref);
    }
    /// <summary>
    /// Registered under 1100101; FuncHitScrapPlain below is under 1100201.
    /// </summary>
    private static HitPatternScrapLight FuncHitScrapLight(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternScrapLight(_ref);
    }
    private static HitPatternScrapPlain FuncHitScrapPlain(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternScrapPlain(_ref);
    }

    /// <summary>
    /// The three ScrapHeavy variants are registered under 1100301, 1100302 and 1100303
    /// respectively.
    /// </summary>
    private static HitPatternScrapHeavyTp1 FuncHitScrapHeavyTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternScrapHeavyTp1(_ref);
    }

    private static HitPatternScrapHeavyTp2 FuncHitScrapHeavyTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternScrapHeavyTp2(_ref);
    }
    private static HitPatternScrapHeavyTp3 FuncHitScrapHeavyTp3(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternScrapHeavyTp3(_ref);
    }
    
    /// <summary>
    /// Dust factories: DustCell is under 1101101, DustNormal under 1101201, and the DustGreat
    /// variants under 1101301 and 1101302.
    /// </summary>
    private static HitPatternDustCell FuncHitDustCell(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternDustCell(_ref);
    }
    private static HitPatternDustNormal FuncHitDustNormal(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternDustNormal(_ref);
    }
    private static HitPatternDustGreatTp1 FuncHitDustGreatTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternDustGreatTp1(_ref);
    }
    private static HitPatternDustGreatTp2 FuncHitDustGreatTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternDustGreatTp2(_ref);
    }
    /// <summary>
    /// Reached through key 1102301. The order of factories in this class has no effect on which
    /// code reaches them.
    /// </summary>
    private static HitPatternRobotSuicid FuncHitRobotSuicid(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotSuicid(_ref);
    }
    private static HitPatternRobotGeneral FuncHitRobotGeneral(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotGeneral(_ref);
    }
    /// <summary>
    /// Registered under 1102202, while Tp2 is under 1102201 and Tp3 under 1102203, so the numeric
    /// order of the codes differs from the variant numbers.
    /// </summary>
    private static HitPatternRobotGiantTp1 FuncHitRobotGiantTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotGiantTp1(_ref);
    }
    private static HitPatternRobotGiantTp2 FuncHitRobotGiantTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotGiantTp2(_ref);
    }
    private static HitPatternRobotGiantTp3 FuncHitRobotGiantTp3(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotGiantTp3(_ref);
    }
    /// <summary>
    /// RobotGuard variants are under 1102501 and 1102502; RobotAssault below is under 1102401.
    /// </summary>
    private static HitPatternRobotGuardTp1 FuncHitRobotGuardTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotGuardTp1(_ref);
    }
    private static HitPatternRobotGuardTp2 FuncHitRobotGuardTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotGuardTp2(_ref);
    }
    private static HitPatternRobotAssault FuncHitRobotAssault(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotAssault(_ref);
    }

    /// <summary>
    /// Turret factories: TurretGeneral under 1104101, TurretTest under 1104102 and TurretEncroach
    /// under 1104201.
    /// </summary>
    private static HitPatternTurretGeneral FuncHitTurretGeneral(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternTurretGeneral(_ref);
    }
    private static HitPatternTurretTest FuncHitTurretTest(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternTurretTest(_ref);
    }
    private static HitPatternTurretEncroach FuncHitTurretEncroach(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternTurretEncroach(_ref);
    }
    private static HitPatternDroneGeneral FuncHitDroneGeneral(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternDroneGeneral(_ref);
    }
    /// <summary>
    /// Registered under 1150001, listed among the other codes in the table.
    /// </summary>
    private static HitPatternColonyForDust FuncHitColonyForDust(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternColonyForDust(_ref);
    }
    /// <summary>
    /// FuncHitPrick builds HitPatternScrapPrick and is reached through 1100401. FuncHitTransmog
    /// below is under 1100501.
    /// </summary>
    private static HitPatternScrapPrick FuncHitPrick(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternScrapPrick(_ref);
    }
    private static HitPatternScrapTransmog FuncHitTransmog(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternScrapTransmog(_ref);
    }
    /// <summary>
    /// Reckless variants are under 1100601 and 1100602.
    /// </summary>
    private static HitPatternScrapRecklessTp1 FuncHitRecklessTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternScrapRecklessTp1(_ref);
    }
    private static HitPatternScrapRecklessTp2 FuncHitRecklessTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternScrapRecklessTp2(_ref);
    }
    /// <summary>
    /// FuncHitArson is under 1102601 and FuncHitWasteCleaner under 1102701.
    /// </summary>
    private static HitPatternRobotArson FuncHitArson(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotArson(_ref);
    }
    private static HitPatternRobotWasteCleaner FuncHitWasteCleaner(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotWasteCleaner(_ref);
    }
    /// <summary>
    /// DronePunch variants are under 1103401 and 1103402, RustCleaner under 1103301 and
    /// DroneFirefight under 1103201.
    /// </summary>
    private static HitPatternDronePunchTp1 FuncHitDronePunchTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternDronePunchTp1(_ref);
    }
    private static HitPatternDronePunchTp2 FuncHitDronePunchTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternDronePunchTp2(_ref);
    }
    private static HitPatternDroneRustCleaner FuncHitRustCleaner(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternDroneRustCleaner(_ref);
    }
    private static HitPatternDroneFirefight FuncHitDroneFirefight(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternDroneFirefight(_ref);
    }
    /// <summary>
    /// RobotB factories: General under 1105101, and the two Giant variants under 1105201 and
    /// 1105202.
    /// </summary>
    private static HitPatternRobotBGeneral FuncHitRobotBGeneral(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotBGeneral(_ref);
    }
    private static HitPatternRobotBGiantTp1 FuncHitRobotBGiantTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotBGiantTp1(_ref);
    }
    private static HitPatternRobotBGiantTp2 FuncHitRobotBGiantTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternRobotBGiantTp2(_ref);
    }
    /// <summary>
    /// Pot factories are under 1106101, 1106201 and 1106301 in the order written.
    /// </summary>
    private static HitPatternPotOverHeat FuncHitPotOverHeat(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternPotOverHeat(_ref);
    }
    private static HitPatternPotOverCooked FuncHitPotOverCooked(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternPotOverCooked(_ref);
    }
    private static HitPatternPotOverBoil FuncHitPotOverBoil(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternPotOverBoil(_ref);
    }
    /// <summary>
    /// CinderLight is under 1107101 and CinderMagma under 1107201.
    /// </summary>
    private static HitPatternCinderLight FuncHitCinderLight(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternCinderLight(_ref);
    }
    private static HitPatternCinderMagma FuncHitCinderMagma(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternCinderMagma(_ref);
    }
    /// <summary>
    /// Statue factories start here; StatueFrive is reached through 1108101.
    /// </summary>
    private static HitPatternStatueFrive FuncHitStatueFrive(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueFrive(_ref);
    }
    private static HitPatternStatueStrgorTp1 FuncHitStatueStrgorTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueStrgorTp1(_ref);
    }
    private static HitPatternStatueStrgorTp2 FuncHitStatueStrgorTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueStrgorTp2(_ref);
    }
    private static HitPatternStatueFaceTp1 FuncHitStatueFaceTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueFaceTp1(_ref);
    }
    private static HitPatternStatueFaceTp2 FuncHitStatueFaceTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueFaceTp2(_ref);
    }
    /// <summary>
    /// The three StatueCrack variants are under 1108601 to 1108603.
    /// </summary>
    private static HitPatternStatueCrackTp1 FuncHitStatueCrackTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueCrackTp1(_ref);
    }
    private static HitPatternStatueCrackTp2 FuncHitStatueCrackTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueCrackTp2(_ref);
    }
    private static HitPatternStatueCrackTp3 FuncHitStatueCrackTp3(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueCrackTp3(_ref);
    }
    private static HitPatternStatueDevot FuncHitStatueDevot(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueDevot(_ref);
    }
    private static HitPatternStatueSpaceTp1 FuncHitStatueSpaceTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueSpaceTp1(_ref);
    }
    private static HitPatternStatueSpaceTp2 FuncHitStatueSpaceTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueSpaceTp2(_ref);
    }
    /// <summary>
    /// The StatueTime variants are under 1108901, 1108902 and 1108903.
    /// </summary>
    private static HitPatternStatueTimeTp1 FuncHitStatueTimeTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueTimeTp1(_ref);
    }
    private static HitPatternStatueTimeTp2 FuncHitStatueTimeTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueTimeTp2(_ref);
    }
    private static HitPatternStatueTimeTp3 FuncHitStatueTimeTp3(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueTimeTp3(_ref);
    }
    private static HitPatternStatueWing FuncHitStatueWing(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueWing(_ref);
    }
    /// <summary>
    /// GhostPhantom is under 1109101 and GhostReaper, further down, under 1109401; both sit among
    /// the statue codes.
    /// </summary>
    private static HitPatternGhostPhantom FuncHitGhostPhantom(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternGhostPhantom(_ref);
    }
    private static HitPatternStatueArm FuncHitStatueArm(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueArm(_ref);
    }
    private static HitPatternStatueGazer FuncHitStatueGazer(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternStatueGazer(_ref);
    }
    private static HitPatternGhostReaper FuncHitGhostReaper(MobAllRefObjectsCollect _ref)
    {
        return new HitPatternGhostReaper(_ref);
    }


    /// <summary>
    /// Boss attack factories start here. FP researcher Drop is under 16100101.
    /// FuncHitResearcherBurst, Lazer, Shot and Rest, despite lacking FP in their names, build the
    /// HitBossFPResearcher classes, under 16100102, 16100103, 16100104 and 16100106.
    /// </summary>
    private static HitBossFPResearcherDrop FuncHitFPResearcherDrop(MobAllRefObjectsCollect _ref)
    {
        return new HitBossFPResearcherDrop(_ref);
    }
    private static HitBossFPResearcherLazer FuncHitResearcherLazer(MobAllRefObjectsCollect _ref)
    {
        return new HitBossFPResearcherLazer(_ref);
    }
    private static HitBossFPResearcherShot FuncHitResearcherShot(MobAllRefObjectsCollect _ref)
    {
        return new HitBossFPResearcherShot(_ref);
    }
    private static HitBossFPResearcherBurst FuncHitResearcherBurst(MobAllRefObjectsCollect _ref)
    {
        return new HitBossFPResearcherBurst(_ref);
    }
    private static HitBossFPResearcherRest FuncHitResearcherRest(MobAllRefObjectsCollect _ref)
    {
        return new HitBossFPResearcherRest(_ref);
    }
    /// <summary>
    /// SP researcher factories: Drop under 16100201, Lazer under 16100202 and Burst under 16100203.
    /// </summary>
    private static HitBossSPResearcherDrop FuncHitSPResearcherDrop(MobAllRefObjectsCollect _ref)
    {
        return new HitBossSPResearcherDrop(_ref);
    }
    private static HitBossSPResearcherLazer FuncHitSPResearcherLazer(MobAllRefObjectsCollect _ref)
    {
        return new HitBossSPResearcherLazer(_ref);
    }
    private static HitBossSPResearcherBurst FuncHitSPResearcherBurst(MobAllRefObjectsCollect _ref)
    {
        return new HitBossSPResearcherBurst(_ref);
    }
    /// <summary>
    /// First-phase Blasp factories cover keys 16100301 to 16100308.
    /// </summary>
    private static HitBoss1stBlaspTimeThunder FuncHitBlaspTimeThunder(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss1stBlaspTimeThunder(_ref);
    }
    private static HitBoss1stBlaspThunder FuncHitBlaspThunder(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss1stBlaspThunder(_ref);
    }
    private static HitBoss1stBlaspDropTp1 FuncHitBlaspDropTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss1stBlaspDropTp1(_ref);
    }
    private static HitBoss1stBlaspDropTp2 FuncHitBlaspDropTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss1stBlaspDropTp2(_ref);
    }
    private static HitBoss1stBlaspHoleShot FuncHitBlaspHoleShot(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss1stBlaspHoleShot(_ref);
    }
    private static HitBoss1stBlaspHrzLaser FuncHitBlaspHrzLaser(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss1stBlaspHrzLaser(_ref);
    }
    /// <summary>
    /// FuncHitBlaspVtcLase builds HitBoss1stBlaspVtcLaser and is reached through 16100308.
    /// </summary>
    private static HitBoss1stBlaspVtcLaser FuncHitBlaspVtcLase(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss1stBlaspVtcLaser(_ref);
    }
    private static HitBoss1stBlaspCamSteal FuncHitBlaspCamSteal(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss1stBlaspCamSteal(_ref);
    }
    /// <summary>
    /// The 2st Blasp factories cover 16100401 to 16100405: Shock, Burst, Shake, Gather and Chop.
    /// </summary>
    private static HitBoss2stBlaspShock FuncHitBlaspShock(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss2stBlaspShock(_ref);
    }
    private static HitBoss2stBlaspBurst FuncHitBlaspBurst(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss2stBlaspBurst(_ref);
    }
    private static HitBoss2stBlaspShake FuncHitBlaspShake(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss2stBlaspShake(_ref);
    }
    private static HitBoss2stBlaspGather FuncHitBlaspGather(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss2stBlaspGather(_ref);
    }
    private static HitBoss2stBlaspChop FuncHitBlaspChop(MobAllRefObjectsCollect _ref)
    {
        return new HitBoss2stBlaspChop(_ref);
    }
    /// <summary>
    /// Transprt factories are under 16100501 to 16100505 in the order written.
    /// </summary>
    private static HitBossTransprtNonStop FuncHitTransprtNonStop(MobAllRefObjectsCollect _ref)
    {
        return new HitBossTransprtNonStop(_ref);
    }
    private static HitBossTransprtArrival FuncHitTransprtArrival(MobAllRefObjectsCollect _ref)
    {
        return new HitBossTransprtArrival(_ref);
    }
    private static HitBossTransprtJam FuncHitTransprtJam(MobAllRefObjectsCollect _ref)
    {
        return new HitBossTransprtJam(_ref);
    }
    private static HitBossTransprtDetrailment FuncHitTransprtDetrailment(MobAllRefObjectsCollect _ref)
    {
        return new HitBossTransprtDetrailment(_ref);
    }
    private static HitBossTransprtRage FuncHitTransprtRage(MobAllRefObjectsCollect _ref)
    {
        return new HitBossTransprtRage(_ref);
    }
    /// <summary>
    /// ScrapTumor Scream variants are under 16100601 to 16100603; the two Shot variants are under
    /// 16100604 and 16100605.
    /// </summary>
    private static HitBossScrapTumorScreamTp1 FuncHitScrapTumorScreamTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitBossScrapTumorScreamTp1(_ref);
    }
    private static HitBossScrapTumorScreamTp2 FuncHitScrapTumorScreamTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitBossScrapTumorScreamTp2(_ref);
    }
    private static HitBossScrapTumorScreamTp3 FuncHitScrapTumorScreamTp3(MobAllRefObjectsCollect _ref)
    {
        return new HitBossScrapTumorScreamTp3(_ref);
    }
    private static HitBossScrapTumorShotTp1 FuncHitTumorShotTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitBossScrapTumorShotTp1(_ref);
    }
    private static HitBossScrapTumorShotTp2 FuncHitTumorShotTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitBossScrapTumorShotTp2(_ref);
    }
    /// <summary>
    /// Anemone factories are under 16100901, 16100902 and 16100903.
    /// </summary>
    private static HitBossAnemoneChop FuncHitAnemoneChop(MobAllRefObjectsCollect _ref)
    {
        return new HitBossAnemoneChop(_ref);
    }
    private static HitBossAnemoneSpray FuncHitAnemoneSpray(MobAllRefObjectsCollect _ref)
    {
        return new HitBossAnemoneSpray(_ref);
    }
    private static HitBossAnemoneLaser FuncHitAnemoneLaser(MobAllRefObjectsCollect _ref)
    {
        return new HitBossAnemoneLaser(_ref);
    }


    /// <summary>
    /// Elite guardian factories cover 16110101 to 16110105 in the order written.
    /// </summary>
    private static HitEliteGuardianDrill FuncHitGuardianDrill(MobAllRefObjectsCollect _ref)
    {
        return new HitEliteGuardianDrill(_ref);
    }
    private static HitEliteGuardianWalk FuncHitGuardianWalk(MobAllRefObjectsCollect _ref)
    {
        return new HitEliteGuardianWalk(_ref);
    }
    private static HitEliteGuardianSpread FuncHitGuardianSpread(MobAllRefObjectsCollect _ref)
    {
        return new HitEliteGuardianSpread(_ref);
    }
    private static HitEliteGuardianCatch FuncHitGuardianCatch(MobAllRefObjectsCollect _ref)
    {
        return new HitEliteGuardianCatch(_ref);
    }
    private static HitEliteGuardianShock FuncHitGuardianShock(MobAllRefObjectsCollect _ref)
    {
        return new HitEliteGuardianShock(_ref);
    }
    /// <summary>
    /// Traffic warder factories cover 16110201 to 16110205: Leap, Swing, Roar, Debuff and Fall.
    /// </summary>
    private static HitEliteTrfcWrdrLeap FuncHitTrfcWrdrLeap(MobAllRefObjectsCollect _ref)
    {
        return new HitEliteTrfcWrdrLeap(_ref);
    }
    private static HitEliteTrfcWrdrSwing FuncHitTrfcWrdrSwing(MobAllRefObjectsCollect _ref)
    {
        return new HitEliteTrfcWrdrSwing(_ref);
    }
    private static HitEliteTrfcWrdrRoar FuncHitTrfcWrdrRoar(MobAllRefObjectsCollect _ref)
    {
        return new HitEliteTrfcWrdrRoar(_ref);
    }
    private static HitEliteTrfcWrdrDebuff FuncHitTrfcWrdrDebuff(MobAllRefObjectsCollect _ref)
    {
        return new HitEliteTrfcWrdrDebuff(_ref);
    }
    private static HitEliteTrfcWrdrFall FuncHitTrfcWrdrFall(MobAllRefObjectsCollect _ref)
    {
        return new HitEliteTrfcWrdrFall(_ref);
    }
    /// <summary>
    /// The small Blasphemer shot variants are under 16101201 and 16101202; this is the last attack
    /// factory.
    /// </summary>
    private static HitSmallBlasphemerShotTp1 FuncHitBlasphemerShotTp1(MobAllRefObjectsCollect _ref)
    {
        return new HitSmallBlasphemerShotTp1(_ref);
    }
    private static HitSmallBlasphemerShotTp2 FuncHitBlasphemerShotTp2(MobAllRefObjectsCollect _ref)
    {
        return new HitSmallBlasphemerShotTp2(_ref);
    }


    /// <summary>
    /// Movement factories fit DeleTypeMove and are reached only through dictnForMove. Every call
    /// builds a new object bound to the given bundle. MotionsNull is registered under noneMove, so
    /// a mob with no movement still receives a real object rather than null.
    /// </summary>
    private static MotionsNull InitzMotionNull(MobAllRefObjectsCollect _ref)
    {
        return new MotionsNull(_ref);
    }
    private static MotionsScrapLight InitzMotionScrapLight(MobAllRefObjectsCollect _ref)
    {
        return new MotionsScrapLight(_ref);
    }
    private static MotionsScrapPlain InitzMotionScrapPlain(MobAllRefObjectsCollect _ref)
    {
        return new MotionsScrapPlain(_ref);
    }
    private static MotionsScrapHeavy InitzMotionScrapHeavy(MobAllRefObjectsCollect _ref)
    {
        return new MotionsScrapHeavy(_ref);
    }
    private static MotionsScrapPrick InitzMotionScrapPrick(MobAllRefObjectsCollect _ref)
    {
        return new MotionsScrapPrick(_ref);
    }
    private static MotionsScrapTransmog InitzMotionScrapTransmog(MobAllRefObjectsCollect _ref)
    {
        return new MotionsScrapTransmog(_ref);
    }
    private static MotionsScrapReckless InitzMotionScrapReckless(MobAllRefObjectsCollect _ref)
    {
        return new MotionsScrapReckless(_ref);
    }
    /// <summary>
    /// The Dust motions are under dustCellMove, dustNormalMove and dustGreatMove.
    /// </summary>
    private static MotionsDustCell InitzMotionDustCell(MobAllRefObjectsCollect _ref)
    {
        return new MotionsDustCell(_ref);
    }
    private static MotionsDustNormal InitzMotionDustNormal(MobAllRefObjectsCollect _ref)
    {
        return new MotionsDustNormal(_ref);
    }
    private static MotionsDustGreat InitzMotionDustGreat(MobAllRefObjectsCollect _ref)
    {
        return new MotionsDustGreat(_ref);
    }
    private static MotionsRobotSuicide InitzMotionRobotSuicide(MobAllRefObjectsCollect _ref)
    {
        return new MotionsRobotSuicide(_ref);
    }
    private static MotionsRobotGeneral InitzMotionRobotGeneral(MobAllRefObjectsCollect _ref)
    {
        return new MotionsRobotGeneral(_ref);
    }
    private static MotionsRobotGiant InitzMotionRobotGiant(MobAllRefObjectsCollect _ref)
    {
        return new MotionsRobotGiant(_ref);
    }
    private static MotionsRobotGuard InitzMotionRobotGuard(MobAllRefObjectsCollect _ref)
    {
        return new MotionsRobotGuard(_ref);
    }
    private static MotionsRobotArson InitzMotionRobotArson(MobAllRefObjectsCollect _ref)
    {
        return new MotionsRobotArson(_ref);
    }
    /// <summary>
    /// Reached through burntRobotGiantMove, a key separate from robotGiantMove.
    /// </summary>
    private static MotionsBurntRobotGiant InitzMotionBurntRobotGiant(MobAllRefObjectsCollect _ref)
    {
        return new MotionsBurntRobotGiant(_ref);
    }
    /// <summary>
    /// InitzMotionRobotWasteClnr builds MotionsRobotWasteCleaner for robotWasteCleanerMove.
    /// </summary>
    private static MotionsRobotWasteCleaner InitzMotionRobotWasteClnr(MobAllRefObjectsCollect _ref)
    {
        return new MotionsRobotWasteCleaner(_ref);
    }
    private static MotionsRobotAssault InitzMotionRobotAssault(MobAllRefObjectsCollect _ref)
    {
        return new MotionsRobotAssault(_ref);
    }
    /// <summary>
    /// Drone motions map one-to-one onto the four drone movement keys.
    /// </summary>
    private static MotionsDroneGeneral InitzMotionDroneGeneral(MobAllRefObjectsCollect _ref)
    {
        return new MotionsDroneGeneral(_ref);
    }
    private static MotionsDroneRustCleaner InitzMotionDroneRustClnr(MobAllRefObjectsCollect _ref)
    {
        return new MotionsDroneRustCleaner(_ref);
    }
    private static MotionsDronePunch InitzMotionDronePunch(MobAllRefObjectsCollect _ref)
    {
        return new MotionsDronePunch(_ref);
    }
    private static MotionsDroneFireFight InitzMotionDroneFireFight(MobAllRefObjectsCollect _ref)
    {
        return new MotionsDroneFireFight(_ref);
    }
    private static MotionsCinderLight InitzMotionCinderLight(MobAllRefObjectsCollect _ref)
    {
        return new MotionsCinderLight(_ref);
    }
    private static MotionsCinderMagma InitzMotionCinderMagma(MobAllRefObjectsCollect _ref)
    {
        return new MotionsCinderMagma(_ref);
    }
    /// <summary>
    /// Statue motions: InitzMotionStatueFrivo is reached through statueFriveMove.
    /// </summary>
    private static MotionStatueFrivo InitzMotionStatueFrivo(MobAllRefObjectsCollect _ref)
    {
        return new MotionStatueFrivo(_ref);
    }
    private static MotionStatueRollor InitzMotionStatueRollor(MobAllRefObjectsCollect _ref)
    {
        return new MotionStatueRollor(_ref);
    }
    private static MotionStatueStrgor InitzMotionStatueStrgor(MobAllRefObjectsCollect _ref)
    {
        return new MotionStatueStrgor(_ref);
    }
    private static MotionStatueFace InitzMotionStatueFace(MobAllRefObjectsCollect _ref)
    {
        return new MotionStatueFace(_ref);
    }
    private static MotionStatueShelf InitzMotionStatueShelf(MobAllRefObjectsCollect _ref)
    {
        return new MotionStatueShelf(_ref);
    }
    private static MotionStatueCrack InitzMotionStatueCrack(MobAllRefObjectsCollect _ref)
    {
        return new MotionStatueCrack(_ref);
    }
    private static MotionStatueArm InitzMotionStatueArm(MobAllRefObjectsCollect _ref)
    {
        return new MotionStatueArm(_ref);
    }
    private static MotionStatueGazer InitzMotionStatueGazer(MobAllRefObjectsCollect _ref)
    {
        return new MotionStatueGazer(_ref);
    }
    /// <summary>
    /// Reached through statueReaperMove. InitzMotionGhostPhantom below is reached through
    /// statuePhantomMove.
    /// </summary>
    private static MotionGhostReaper InitzMotionGhostReaper(MobAllRefObjectsCollect _ref)
    {
        return new MotionGhostReaper(_ref);
    }
    private static MotionGhostPhantom InitzMotionGhostPhantom(MobAllRefObjectsCollect _ref)
    {
        return new MotionGhostPhantom(_ref);
    }
    /// <summary>
    /// The two elite motions are under eliteGuardianMove and eliteTrfcWrdrMove.
    /// </summary>
    private static MotionEliteGuardian InitzMotionEliteGuardian(MobAllRefObjectsCollect _ref)
    {
        return new MotionEliteGuardian(_ref);
    }
    private static MotionEliteTrfcWrdr InitzMotionEliteTrfcWrdr(MobAllRefObjectsCollect _ref)
    {
        return new MotionEliteTrfcWrdr(_ref);
    }
    /// <summary>
    /// Reached only through the literal key -1, which SelectedMotionInitialzation accepts because
    /// it takes a plain int.
    /// </summary>
    private static TestMove InitzMotionTest(MobAllRefObjectsCollect _ref)
    {
        return new TestMove(_ref);
    }
}
