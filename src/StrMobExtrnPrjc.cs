/*
 * Value struct of projectile parameters; it is not marked Serializable, so Unity does not save it
 * in the inspector.
 */
using UnityEngine;

public struct StrMobExtrnPrjc
{
    public int code;
    public float duration;
    public float damage;
    public float punchPower;
    public float Speed;
    public Vector3 scale;
    public Vector3 rotation;
    public Vector2 startPoint;
    public Vector2 targetPoint;
    public Vector2 dirForPunch;
}
