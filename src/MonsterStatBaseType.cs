/// <summary>
/// Stat code of a monster (MonsterIdentity.monsterStatNumberCode), matched by
/// EnumToDictionary.SelectedMonsterStatInitialzation. Each value is the natureMobCode of its Stat
/// class, which MobGrowStatCollect.GetGrowStats reads too. Bosses carry 1000 plus the number in
/// their attack codes (161001xx is 1001); shields that stand as mobs of their own are negative.
/// </summary>
public enum MonsterStatBaseType
{
    SHIELD_FOR_STATUE_STRGOR = -3,
    SHIELD_FOR_GUARD_ROBOT = -2,
    SHIELD_FOR_GIANT_ROBOT = -1,

    SCRAP_LIGHT = 1,
    SCRAP_PLAIN = 2,
    SCRAP_HEAVY = 3,
    SCRAP_PRICK = 4,
    SCRAP_TRANSMOG = 5,
    SCRAP_RECKLESS = 6,

    DUST_CELL = 11,
    DUST_NORMAL = 12,
    DUST_GREAT = 13,

    ROBOT_GENERAL = 21,
    ROBOT_GIANT = 22,
    ROBOT_SUICIDE = 23,
    ROBOT_ASSAULT = 24,
    ROBOT_GUARD = 25,
    ROBOT_ARSON = 26,
    ROBOT_WASTE_CLEANER = 27,

    DRONE_GENERAL = 31,
    DRONE_FIRE_FIGHT = 32,
    DRONE_RUST_CLEANER = 33,
    DRONE_PUNCH = 34,

    TURRET_GENERAL = 41,
    TURRET_ENCROACHED = 42,
    TURRET_STICKY = 43,

    BURNT_ROBOT_GENERAL = 51,
    BURNT_ROBOT_GIANT = 52,

    OVERHEAT_POT = 61,
    OVERCOOKED_POT = 62,
    OVERBOIL_POT = 63,

    CINDER_LIGHT = 71,
    CINDER_MAGMA = 72,

    STATUE_FRIVO = 81,
    STATUE_ROLLOR = 82,
    STATUE_STRGOR = 83,
    STATUE_FACE = 84,
    STATUE_SHELF = 85,
    STATUE_CRACK = 86,
    STATUE_DEVOT = 87,
    STATUE_SPACE = 88,
    STATUE_TIME = 89,
    STATUE_WING = 90,
    GHOST_PHANTOM = 91,
    STATUE_ARM = 92,
    STATUE_GAZER = 93,
    STATUE_REAPER = 94,
    STATUE_SON = 95,

    BOSS_FP_RESEARCHER = 1001,
    BOSS_SP_RESEARCHER = 1002,
    BOSS_BLASP_1ST = 1003,
    BOSS_BLASP_2ST = 1004,
    BOSS_TRANSPRT = 1005,
    BOSS_SCRAP_TUMOR = 1006,
    BOSS_SCRAP_PARTIAL = 1007,
    BOSS_SCRAP_WALLS = 1008,
    BOSS_ANEMONE = 1009,
    SMALL_TUMOR = 1010,
    SMALL_TRAFFIC_WARDER = 1011,
    SMALL_BLASPHEMER = 1012,

    ELITE_GUARDIAN = 1101,
    ELITE_TRFC_WRDR = 1102
}
