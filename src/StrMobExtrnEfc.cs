/*
 * Value struct of effect parameters; it lacks Serializable, so Unity neither shows nor saves it.
 */
using UnityEngine;

public struct StrMobExtrnEfc
{
    public int code;
    public float duration;
    public float delay;
    public Vector3 scale;
    public Vector3 rotation;
    public Vector2 point;
}
