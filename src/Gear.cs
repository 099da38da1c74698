/*
 * Holds one gear's recovery settings, which TypeOfGear reads. DeepCopy copies the settings from
 * another Gear, clears the recovery callback and destroys that source component. Damaged sets
 * isDamaged before raising damagedEvents, so listeners already see the flag set.
 */
using UnityEngine;
using UnityEngine.Events;

public class Gear : MonoBehaviour {
    public GearType gearType;

    public delegate void Recovery();

    private Player player;

    public bool recoveryActivation;
    public float recoveryTime;
    public float recoveryAmount;

    public float recoveryDelayTime;
    [HideInInspector] public UnityEvent<float> damagedEvents;

    [HideInInspector] public bool isDamaged;

    public Recovery recovery;

    private void Awake() {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    public void DeepCopy(Gear _gear) {
        gearType = _gear.gearType;
        recoveryActivation = _gear.recoveryActivation;
        recoveryTime = _gear.recoveryTime;
        recoveryAmount = _gear.recoveryAmount;
        recoveryDelayTime = _gear.recoveryDelayTime;
        recovery = null;

        Destroy(_gear);
    }

    public void Damaged(float _dmg) {
        isDamaged = true;
        damagedEvents.Invoke(_dmg);
    }
}
