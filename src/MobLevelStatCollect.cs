/*
 * Declares the stat fields shared by every MobLevelStatCollect and the static growth table that
 * MobLevelStatInitialzation reads by mob code. MobGrowStatCollect keeps one DataStatForGrowth per
 * mob type, each holding per-stage bonuses for HP, armor, damage and resistance and the scene
 * level where growth starts. GetGrowStats picks the record for a code and falls back to an
 * all-zero record for unknown codes. It then scales the bonuses by the distance between
 * GameManager.Instance.SceneLevel and that start level.
 */
using UnityEngine;
using DG.Tweening;
public partial class MobLevelStatCollect
{
    /// <summary>
    /// Set from a subclass's natureMobCode. GetGrowStats switches on it, so it must equal one of
    /// its cases for the mob to grow.
    /// </summary>
    public int mobStatCode;
    /// <summary>
    /// The protected setter limits writes to this class and its subclasses. The constructors set it
    /// to the base HP, and neither growth nor MobHurtFunc changes it.
    /// </summary>
    public float getNatureHP {get;protected set;}
    /// <summary>
    /// MobHurtFunc lowers it but never below minHpPermitted. RemoveMob writes -1 directly.
    /// </summary>
    public float curHp;
    public float curArmor;
    /// <summary>
    /// Treated as a fraction. MobHurtFunc multiplies damage by 1 minus resistance times (1 -
    /// penetration), so 0.2 removes a fifth of an unpenetrated hit.
    /// </summary>
    public float curResistance;
    /// <summary>
    /// MobLevelStatInitialzation resets this to 0, and curCurseCount and curNoticeCount with it.
    /// </summary>
    public float curKnockBackBonus;
    public float curKnockBackResistance;
    public float curKnockBackCount;
    public float curMultiPiecingSize;
    public float curCurseCount;
    /// <summary>
    /// Each count adds 1% to the post-armor damage in MobHurtFunc, which reads it through
    /// refCollector.getMobStat.
    /// </summary>
    public float curNoticeCount;
    public int countTp1;
    /// <summary>
    /// Reset to 1 on initialisation and raised there by the damage growth bonus.
    /// </summary>
    public float basicPower = 1f;
    /// <summary>
    /// HP floor used by MobHurtFunc. At the default of -1, a mob pinned to the floor holds the same
    /// curHp that RemoveMob writes.
    /// </summary>
    public float minHpPermitted = -1f;
    /// <summary>
    /// Defaults to false. Every Stat* subclass in MobLevelStat.cs sets it to true in both its
    /// constructor and its reset method.
    /// </summary>
    public bool isInfluencedByKnockBack = false;

    public MobFootGroup footType;

    public MobSpecies species;
}

/// <summary>
/// Static table of growth records keyed by mob code. It holds no per-instance state.
/// </summary>
public class MobGrowStatCollect
{
    /// <summary>
    /// Fallback for codes with no case. Every bonus is 0, so growth adds nothing.
    /// </summary>
    static DataStatForGrowth nullGrowStat = new DataStatForGrowth {bonusHpPerStage=0f, bonusArmorPerStage=0f, bonusDmgPerStage=0f, bonusRstPerStage=0f, minLevelForStartingGrow=0f};
    
    /// <summary>
    /// This record and the following ones through turretSticky start growing after scene level 1.
    /// </summary>
    static DataStatForGrowth scrapLight = new DataStatForGrowth {bonusHpPerStage=14f, bonusArmorPerStage=0f, bonusDmgPerStage=0.2f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};
    static DataStatForGrowth scrapPlain = new DataStatForGrowth {bonusHpPerStage=20f, bonusArmorPerStage=0f, bonusDmgPerStage=0.5f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};
    static DataStatForGrowth scrapHeavy = new DataStatForGrowth {bonusHpPerStage=40f, bonusArmorPerStage=0f, bonusDmgPerStage=0.5f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};

    static DataStatForGrowth dustCell = new DataStatForGrowth {bonusHpPerStage=7f, bonusArmorPerStage=0f, bonusDmgPerStage=0.2f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};
    static DataStatForGrowth dustNormal = new DataStatForGrowth {bonusHpPerStage=25f, bonusArmorPerStage=0f, bonusDmgPerStage=0.2f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};
    static DataStatForGrowth dustGreat = new DataStatForGrowth {bonusHpPerStage=50f, bonusArmorPerStage=0f, bonusDmgPerStage=0.1f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};

    static DataStatForGrowth robotGeneral = new DataStatForGrowth {bonusHpPerStage=25f, bonusArmorPerStage=0f, bonusDmgPerStage=0.2f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};
    static DataStatForGrowth robotGiant = new DataStatForGrowth {bonusHpPerStage=60f, bonusArmorPerStage=0f, bonusDmgPerStage=0.2f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};
    static DataStatForGrowth robotSuicide = new DataStatForGrowth {bonusHpPerStage=15f, bonusArmorPerStage=0f, bonusDmgPerStage=0.4f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};
    static DataStatForGrowth robotAssault = new DataStatForGrowth {bonusHpPerStage=23f, bonusArmorPerStage=0f, bonusDmgPerStage=0.15f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};
    static DataStatForGrowth robotGuard = new DataStatForGrowth {bonusHpPerStage=28f, bonusArmorPerStage=0f, bonusDmgPerStage=0.1f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};

    static DataStatForGrowth droneGeneral = new DataStatForGrowth {bonusHpPerStage=30f, bonusArmorPerStage=0f, bonusDmgPerStage=0.1f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};

    static DataStatForGrowth turretGeneral = new DataStatForGrowth {bonusHpPerStage=30f, bonusArmorPerStage=0f, bonusDmgPerStage=0.08f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};
    static DataStatForGrowth turretEncroach = new DataStatForGrowth {bonusHpPerStage=30f, bonusArmorPerStage=0f, bonusDmgPerStage=0.3f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};
    static DataStatForGrowth turretSticky = new DataStatForGrowth {bonusHpPerStage=30f, bonusArmorPerStage=0f, bonusDmgPerStage=0.1f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};


    /// <summary>
    /// This group, through dronepunch, starts growth at scene level 3.
    /// </summary>
    static DataStatForGrowth scrapPrick = new DataStatForGrowth {bonusHpPerStage=45f, bonusArmorPerStage=0f, bonusDmgPerStage=0.25f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};
    static DataStatForGrowth scrapTransmog = new DataStatForGrowth {bonusHpPerStage=10f, bonusArmorPerStage=0f, bonusDmgPerStage=1f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};
    static DataStatForGrowth scrapReckless = new DataStatForGrowth {bonusHpPerStage=80f, bonusArmorPerStage=0f, bonusDmgPerStage=0.5f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};

    static DataStatForGrowth robotArson = new DataStatForGrowth {bonusHpPerStage=30f, bonusArmorPerStage=0f, bonusDmgPerStage=0.5f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};
    static DataStatForGrowth robotWasteCleaner = new DataStatForGrowth {bonusHpPerStage=50f, bonusArmorPerStage=0f, bonusDmgPerStage=0.25f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};

    static DataStatForGrowth burnRobotGeneral = new DataStatForGrowth {bonusHpPerStage=40f, bonusArmorPerStage=0f, bonusDmgPerStage=0.8f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};
    static DataStatForGrowth burnRobotGiant = new DataStatForGrowth {bonusHpPerStage=80f, bonusArmorPerStage=0f, bonusDmgPerStage=0.6f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};

    static DataStatForGrowth potOverHeat = new DataStatForGrowth {bonusHpPerStage=20f, bonusArmorPerStage=0f, bonusDmgPerStage=0.5f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};
    static DataStatForGrowth potOverCooked = new DataStatForGrowth {bonusHpPerStage=20f, bonusArmorPerStage=0f, bonusDmgPerStage=0.5f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};
    static DataStatForGrowth potOverBoil = new DataStatForGrowth {bonusHpPerStage=20f, bonusArmorPerStage=0f, bonusDmgPerStage=0.5f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};

    static DataStatForGrowth cinderLight = new DataStatForGrowth {bonusHpPerStage=10f, bonusArmorPerStage=0f, bonusDmgPerStage=0.8f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};
    static DataStatForGrowth cinderMagma = new DataStatForGrowth {bonusHpPerStage=60f, bonusArmorPerStage=0f, bonusDmgPerStage=0.6f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};

    static DataStatForGrowth droneFireFight = new DataStatForGrowth {bonusHpPerStage=30f, bonusArmorPerStage=0f, bonusDmgPerStage=0.8f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};
    static DataStatForGrowth droneRustCleaner = new DataStatForGrowth {bonusHpPerStage=80f, bonusArmorPerStage=0f, bonusDmgPerStage=0.6f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};
    static DataStatForGrowth dronepunch = new DataStatForGrowth {bonusHpPerStage=65f, bonusArmorPerStage=0f, bonusDmgPerStage=0.3f, bonusRstPerStage=0f, minLevelForStartingGrow=3f};


    /// <summary>
    /// The statue and ghost records start growth at scene level 5.
    /// </summary>
    static DataStatForGrowth StatueFrivo = new DataStatForGrowth {bonusHpPerStage=45f, bonusArmorPerStage=0f, bonusDmgPerStage=0.2f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueRollor = new DataStatForGrowth {bonusHpPerStage=65f, bonusArmorPerStage=0f, bonusDmgPerStage=0.5f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueStrgor = new DataStatForGrowth {bonusHpPerStage=80f, bonusArmorPerStage=0f, bonusDmgPerStage=0.7f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueFace = new DataStatForGrowth {bonusHpPerStage=50f, bonusArmorPerStage=0f, bonusDmgPerStage=0.7f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueShelf = new DataStatForGrowth {bonusHpPerStage=100f, bonusArmorPerStage=0f, bonusDmgPerStage=0.5f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueCrack = new DataStatForGrowth {bonusHpPerStage=80f, bonusArmorPerStage=0f, bonusDmgPerStage=0.6f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueDevot = new DataStatForGrowth {bonusHpPerStage=45f, bonusArmorPerStage=0f, bonusDmgPerStage=0.8f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueSpace = new DataStatForGrowth {bonusHpPerStage=40f, bonusArmorPerStage=0f, bonusDmgPerStage=0.3f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueTime = new DataStatForGrowth {bonusHpPerStage=50f, bonusArmorPerStage=0f, bonusDmgPerStage=0f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueWing = new DataStatForGrowth {bonusHpPerStage=78f, bonusArmorPerStage=0f, bonusDmgPerStage=0.2f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueArm = new DataStatForGrowth {bonusHpPerStage=60f, bonusArmorPerStage=0f, bonusDmgPerStage=0.6f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth StatueGazer = new DataStatForGrowth {bonusHpPerStage=58f, bonusArmorPerStage=0f, bonusDmgPerStage=0.5f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    /// <summary>
    /// The only record with a negative HP bonus, and the only one with a nonzero resistance bonus.
    /// </summary>
    static DataStatForGrowth StatueSon = new DataStatForGrowth {bonusHpPerStage=-30f, bonusArmorPerStage=0f, bonusDmgPerStage=0f, bonusRstPerStage=0.01f, minLevelForStartingGrow=5f};

    static DataStatForGrowth GhostPhantom = new DataStatForGrowth {bonusHpPerStage=47f, bonusArmorPerStage=0f, bonusDmgPerStage=0.85f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    static DataStatForGrowth GhostReaper = new DataStatForGrowth {bonusHpPerStage=100f, bonusArmorPerStage=0f, bonusDmgPerStage=0.1f, bonusRstPerStage=0f, minLevelForStartingGrow=5f};
    
    
    /// <summary>
    /// Boss record, reached by code 1011. It grows damage only, starting at level 1.
    /// </summary>
    static DataStatForGrowth BossSmallTrafficWarder = new DataStatForGrowth {bonusHpPerStage=0f, bonusArmorPerStage=0f, bonusDmgPerStage=0.35f, bonusRstPerStage=0f, minLevelForStartingGrow=1f};

    /// <summary>
    /// Builds a record with every bonus and the start level at 0, the same values as nullGrowStat,
    /// created anew on each call.
    /// </summary>
    public static DataStatForGrowth TT()
    {
        DataStatForGrowth nth = new DataStatForGrowth
        {
            bonusHpPerStage=0,
            bonusArmorPerStage=0,
            bonusDmgPerStage=0,
            bonusRstPerStage=0,
            minLevelForStartingGrow=0
        };
        return nth;
    }
    
    /// <summary>
    /// Maps a mob code to its growth record and multiplies each bonus by the absolute distance
    /// between the scene level and the record's start level. Example: code 1 at SceneLevel 4
    /// selects scrapLight with distance |4 - 1| = 3, giving 42 HP and a 0.6 damage bonus.
    /// </summary>
    public static DataStatForGrowth GetGrowStats(int _mobCode)
    {
        // Read once, so all four bonuses are scaled by the same level.
        int bo = GameManager.Instance.SceneLevel;
        DataStatForGrowth growStat;
        // Codes come in blocks per family (1-6, 11-13, 21-27, 31-34, 41-43, 51-52, 61-63, 71-72,
        // 81-95) plus 1011. Inside 81-95 statues and ghosts are mixed, for example 91 is
        // GhostPhantom and 92 StatueArm, so check the case rather than the order.
        switch(_mobCode)
        {
            case 1:
                growStat=scrapLight;
                break;
            case 2:
                growStat=scrapPlain;
                break;
            case 3:
                growStat=scrapHeavy;
                break;
            case 4:
                growStat=scrapPrick;
                break;
            case 5:
                growStat=scrapTransmog;
                break;
            case 6:
                growStat=scrapReckless;
                break;
            case 11:
                growStat=dustCell;
                break;
            case 12:
                growStat=dustNormal;
                break;
            case 13:
                growStat=dustGreat;
                break;
            case 21:
                growStat=robotGeneral;
                break;
            case 22:
                growStat=robotGiant;
                break;
            case 23:
                growStat=robotSuicide;
                break;
            case 24:
                growStat=robotAssault;
                break;
            case 25:
                growStat=robotGuard;
                break;
            case 26:
                growStat=robotArson;
                break;
            case 27:
                growStat=robotWasteCleaner;
                break;
            case 31:
                growStat=droneGeneral;
                break;
            case 32:
                growStat=droneFireFight;
                break;
            case 33:
                growStat=droneRustCleaner;
                break;
            case 34:
                growStat=dronepunch;
                break;
            case 41:
                growStat=turretGeneral;
                break;
            case 42:
                growStat=turretEncroach;
                break;
            case 43:
                growStat=turretSticky;
                break;
            case 51:
                growStat=burnRobotGeneral;
                break;
            case 52:
                growStat=burnRobotGiant;
                break;
            case 61:
                growStat=potOverHeat;
                break;
            case 62:
                growStat=potOverCooked;
                break;
            case 63:
                growStat=potOverBoil;
                break;
            case 71:
                growStat=cinderLight;
                break;
            case 72:
                growStat=cinderMagma;
                break;
            case 81:
                growStat=StatueFrivo;
                break;
            case 82:
                growStat=StatueRollor;
                break;
            case 83:
                growStat=StatueStrgor;
                break;
            case 84:
                growStat=StatueFace;
                break;
            case 85:
                growStat=StatueShelf;
                break;
            case 86:
                growStat=StatueCrack;
                break;
            case 87:
                growStat=StatueDevot;
                break;
            case 88:
                growStat=StatueSpace;
                break;
            case 89:
                growStat=StatueTime;
                break;
            case 90:
                growStat=StatueWing;
                break;
            case 91:
                growStat=GhostPhantom;
                break;
            case 92:
                growStat=StatueArm;
                break;
            case 93:
                growStat=StatueGazer;
                break;
            case 94:
                growStat=GhostReaper;
                break;
            case 95:
                growStat=StatueSon;
                break;
            // The only code above 95, mapped to the boss record.
            case 1011:
                growStat=BossSmallTrafficWarder;
                break;
            // Unlisted codes fall back to the all-zero record. This also keeps growStat definitely
            // assigned before the scaling below.
            default:
                growStat=nullGrowStat;
                break;
        }
        // Abs makes levels below the start count as well. scrapPrick (start 3) at SceneLevel 1
        // still gets 45 * 2 = 90 HP here, though MobLevelStatInitialzation adds growth only when
        // the level is above the start.
        growStat.bonusHpPerStage*=Mathf.Abs(bo-growStat.minLevelForStartingGrow);
        growStat.bonusArmorPerStage*=Mathf.Abs(bo-growStat.minLevelForStartingGrow);
        growStat.bonusDmgPerStage*=Mathf.Abs(bo-growStat.minLevelForStartingGrow);
        growStat.bonusRstPerStage*=Mathf.Abs(bo-growStat.minLevelForStartingGrow);
        // All four bonuses are now multiplied by the distance, while minLevelForStartingGrow keeps
        // its original value.
        return growStat;
    }


}
