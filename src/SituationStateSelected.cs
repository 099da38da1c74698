/// <summary>
/// NullState is 0, the default. Serialized by index, so append new states only.
/// </summary>
public enum SituationStateSelected { NullState, CheckMobDead, CheckInAir, CheckAheadSameMob, CheckAHeadWall, CheckReturn, BePutCountDown, AlwaysSightInPlayer, OFFFirstCyecle, ReactionPlayerInArea, CheckCustomState, CheckDetectionForDis}
