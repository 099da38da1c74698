/// <summary>
/// NULL is 0, the default. Serialized by index, so append new states only.
/// </summary>
public enum SituationStateSelected { NULL, General, AirBorne, ObsticleAhead, BuildElmt, LazerFloorBlock, DustBox, HiddenAtCollecter, FirstCycleSleep, LimitedArea, CustomState, DistanceDetect}
