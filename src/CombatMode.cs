/*
 * Runs the parent Weapon's combat-mode flags from one endless coroutine started in Start. Once a
 * combat update is requested while attacking is active, it ramps combatTimer up to combatTime,
 * sets isCombatMode, and holds it while requests keep coming. It then counts a non-combat
 * cooldown: a new request during the cooldown goes back to the ramp with credit for the cooldown
 * already spent, otherwise the loop returns to waiting.
 */
using System.Collections;
using UnityEngine;

public class CombatMode : MonoBehaviour
{
    Weapon weapon;

    private void Awake()
    {
        weapon = transform.parent.GetComponent<Weapon>();
    }

    private void Start()
    {
        StartCoroutine(CombatModeCoroutine());
    }

    IEnumerator CombatModeCoroutine()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();

        CustomWaitUntil.AssighCondition(waitUntil, () =>
        {
            return weapon.updateCombatMode && weapon.AttackActivation;
        });

        while (true)
        {
            yield return waitUntil;

            weapon.updateCombatMode = false;
            weapon.combatTimer = 0f;

            while (true)
            {
                weapon.combatWaitTimer = 0f;
                weapon.nonCombatTimer = 0f;

                // The ramp is skipped while isCombatMode is already set.
                while (weapon.combatTimer <= weapon.combatTime && !weapon.isCombatMode)
                {
                    weapon.combatTimer += Time.deltaTime;

                    yield return null;
                }

                weapon.isCombatMode = true;

                // Each new request during the hold restarts the combatWaitTime countdown, so
                // combat mode lasts until requests stop for that long.
                while (weapon.combatWaitTimer <= weapon.combatWaitTime)
                {
                    if (weapon.updateCombatMode)
                    {
                        weapon.combatWaitTimer = 0f;
                        weapon.updateCombatMode = false;
                    }

                    weapon.combatWaitTimer += Time.deltaTime;
                    yield return null;
                }

                weapon.isCombatMode = false;
                weapon.isCombatWaitTime = true;

                while (weapon.nonCombatTimer <= weapon.nonCombatTime && !weapon.updateCombatMode)
                {
                    weapon.nonCombatTimer += Time.deltaTime;
                    yield return null;
                }

                // A cooldown that runs out with no new request leaves the inner loop, and the next
                // entry needs AttackActivation again.
                if (!weapon.updateCombatMode)
                    break;

                // Example: combatTime 2, nonCombatTime 4 and a request after 1 s of cooldown give
                // 25 percent and combatTimer 1.5, so the ramp needs only 0.5 s more.
                float percent = weapon.nonCombatTimer / weapon.nonCombatTime * 100f;
                weapon.combatTimer = weapon.combatTime * (1f - (percent * 0.01f));
                weapon.isCombatWaitTime = false;
                weapon.updateCombatMode = false;

                yield return null;
            }

            weapon.isCombatWaitTime = false;

            yield return null;
            yield return null;
        }
    }
}
