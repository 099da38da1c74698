/*
 * Runs the healing behavior that matches the parent Gear's gearType. Start either starts one
 * coroutine or, for AttackFromEnemy, adds a listener to the gear's damagedEvents. The coroutines
 * heal through the EquipmentManager's ArmorDevice.ChangeHP, which caps health at max, and call
 * gear.recovery after each heal. The delayed types read gear.isDamaged, set by Gear.Damaged, to
 * restart their wait.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 톱니기어의 장착된 종류에 따라서 코루틴 실행
/// </summary>
public class TypeOfGear : MonoBehaviour {
    private Gear gear;

    private void Awake() {
        gear = transform.parent.GetComponent<Gear>();
    }

    private void Start() {
        switch (gear.gearType) {
            case GearType.Always:
                StartCoroutine(Always());
                break;
            case GearType.UnDamaged:
                StartCoroutine(UnDamaged());
                break;
            case GearType.NotMovement:
                StartCoroutine(NotMovement());
                break;
            case GearType.AttackFromEnemy:
                gear.damagedEvents.AddListener(AttackFromEnemy);
                break;
            case GearType.AttackToEnemy:
                StartCoroutine(AttackToEnemy());
                break;
            default:
                break;
        }
    }

    IEnumerator Always() {
        while (true) {
            // Heals recoveryAmount every recoveryTime seconds while recoveryActivation stays true.
            // The flag is checked again on every cycle.
            yield return new WaitUntil(() => { return gear.recoveryActivation; });

            SingletonBehaviour<EquipmentManager>.Instance.ArmorDevice.ChangeHP(gear.recoveryAmount);
            
            if(gear.recovery != null) {
                gear.recovery();
            }
            yield return new WaitForSeconds(gear.recoveryTime);

            yield return null;
        }
    }

    //that Damage 5 m second...    
    IEnumerator UnDamaged() {
        float timer = 0;

        while (true) {
            yield return new WaitUntil(() => { return gear.recoveryActivation; });

            timer = 0;

            // Needs five seconds without damage. Any damage seen here clears the flag and restarts
            // the count from zero.
            while (timer < 5f) {
                if (gear.isDamaged) {
                    timer = 0;
                    gear.isDamaged = false;
                }

                timer += Time.deltaTime;
                yield return null;
            }

            // Heals every recoveryTime until damage arrives or recovery is turned off. A flag left
            // true here is cleared on the first frame of the next wait.
            while (gear.recoveryActivation && !gear.isDamaged) {
                SingletonBehaviour<EquipmentManager>.Instance.ArmorDevice.ChangeHP(gear.recoveryAmount);

                if (gear.recovery != null) {
                    gear.recovery();
                }

                yield return new WaitForSeconds(gear.recoveryTime);
            }

            yield return null;
        }
    }

    //that isMove... 5 Second, u stop...
    IEnumerator NotMovement() {
        float timer = 0;

        while (true) {
            yield return new WaitUntil(() => { return !SingletonBehaviour<EquipmentManager>.Instance.MoveDevice.isMove && gear.recoveryActivation; });

            timer = 0;

            // Moving ends the wait with the timer below 5, so the healing loop below is skipped
            // and the coroutine waits again for standing still.
            while (timer < 5f && !SingletonBehaviour<EquipmentManager>.Instance.MoveDevice.isMove) {
                if (gear.isDamaged) {
                    timer = 0;
                    gear.isDamaged = false;
                }

                timer += Time.deltaTime;
                yield return null;
            }

            while (timer >= 5f && gear.recoveryActivation && !gear.isDamaged && !SingletonBehaviour<EquipmentManager>.Instance.MoveDevice.isMove) {
                SingletonBehaviour<EquipmentManager>.Instance.ArmorDevice.ChangeHP(gear.recoveryAmount);

                if (gear.recovery != null) {
                    gear.recovery();
                }

                yield return new WaitForSeconds(gear.recoveryTime);
            }

            yield return null;
        }
    }

    //gear AttackFromEnemy
    //that 공격받으면, 50퍼센트를 쉴드로 전환
    public void AttackFromEnemy(float _damage) {
        // Half the hit becomes barrier, which ChangeBarrier scales again by RatioOfBarrier. A 20
        // damage hit gives 10, or 12 with a ratio of 0.2. Clearing isDamaged undoes the flag that
        // Gear.Damaged set.
        SingletonBehaviour<EquipmentManager>.Instance.ArmorDevice.ChangeBarrier(_damage * 0.5f);
        gear.isDamaged = false;
    }

    //gear AttackToEnemy
    IEnumerator AttackToEnemy() {
        yield return null;
    }
}
