/// <summary>
/// Movement code of a monster (MonsterIdentity.monsterMoveNumberCode), the key of
/// EnumToDictionary's motion table. A kind's movement carries the same number as its stat code
/// (MonsterStatBaseType); 0 is no movement, and -1, kept out of this enum, is the test motion.
/// </summary>
public enum MonsterMovementType
{
    noneMove = 0,

    scrapLightMove = 1,
    scrapPlainMove = 2,
    scrapHeavyMove = 3,
    scrapPrickMove = 4,
    scrapTransmogMove = 5,
    scrapRecklessMove = 6,

    dustCellMove = 11,
    dustNormalMove = 12,
    dustGreatMove = 13,

    robotGeneralMove = 21,
    robotGiantMove = 22,
    robotSuicideMove = 23,
    robotAssaultMove = 24,
    robotGuardMove = 25,
    robotArsonMove = 26,
    robotWasteCleanerMove = 27,

    droneGeneralMove = 31,
    droneFireFightMove = 32,
    droneRustCleanerMove = 33,
    dronePunchMove = 34,

    burntRobotGiantMove = 52,

    cinderLightMove = 71,
    cinderMagmaMove = 72,

    statueFriveMove = 81,
    statueRollorMove = 82,
    statueStrgorMove = 83,
    statueFaceMove = 84,
    statueShelfMove = 85,
    statueCrackMove = 86,
    statuePhantomMove = 91,
    statueArmMove = 92,
    statueGazerMove = 93,
    statueReaperMove = 94,

    eliteGuardianMove = 1101,
    eliteTrfcWrdrMove = 1102
}
