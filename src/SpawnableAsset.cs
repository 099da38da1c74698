/*
 * Three enums: spawn asset conditions, with None as the default 0, plus status and equipment
 * kinds.
 */
using UnityEngine;

public enum SpawnAssetCondition { None, UniqueItem, UnlockFrame, UnlockSkill, UnlockEquipment, UnlockStatus }
public enum UnlockStatus { Damage, Movement, Resistance}
public enum UnlockEquipment { Rifle, Shutgun, Sniper, Dash, Shield}
