using UnityEngine;

public class Boss_Hp : MonoBehaviour, IHitSensor
{
    [SerializeField] private float resistance;
    [SerializeField] private float defense;

    [SerializeField] private float hp = 100;

    public float HitDetection(float _damage, float _penetrate = 0, bool isSound = true)
    {
        // Armour is applied in two steps: resistance scales the damage, then defense is
        // subtracted, and both shrink as _penetrate rises. Example: 100 damage, resistance 0.2,
        // defense 5, penetrate 0.5 gives 90 - 2.5 = 87.5.
        _damage = _damage * (1 - resistance * (1 - _penetrate));
        _damage = Mathf.Max(0, _damage - defense * (1 - _penetrate));

        // The result is clamped at zero, so a hit weaker than defense deals no damage.
        hp -= _damage;

        return _damage;
    }

    public void KnockBack(Transform _target, float _power)
    {
        
    }

    public void KnockBack(Vector3 _direct, float _power)
    {
        
    }
}
