/*
 * Contract for hittable objects: damage intake returning a float, plus knockback by transform or
 * direction.
 */
using UnityEngine;

public interface IHitSensor
{
    public float HitDetection(float _damage, float _penetrate = 0f, bool _isSound = true);
    public void KnockBack(Transform _target, float _power);
    public void KnockBack(Vector3 _direct, float _power);
}
