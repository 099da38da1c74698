/*
 * Refills the Weapon on the parent object according to its reload type and keeps the shared ammo
 * and reload UI in step. Start takes ReloadUIAnim and AmmoUI from the UIManager's HP and ammo
 * panel and sets up the ammo display. It then starts at most one reload coroutine, or closes the
 * reload UI for Infinity. Each coroutine waits on its own condition, then adds rounds through
 * ReloadBullet, which plays the reload sound and refreshes the display. Manual and automatic
 * reloads also set weapon.isReload, cancel attacks, drive the animator and fire the ability's
 * reloadEnd event when done.
 */
using System.Collections;
using UnityEngine;

public class Reload : MonoBehaviour
{
    [SerializeField]
    private AudioController reloadAudioController;

    private Weapon weapon;
    private ReloadUIAnim reloadUIAnim;
    private AmmoUI ammoUI;

    private Animator animator;

    /// <summary>
    /// Pause in seconds after a manual or automatic reload finishes, before isReload is cleared.
    /// </summary>
    private float delay = 0.2f;

    private void Awake()
    {
        weapon = transform.parent.GetComponent<Weapon>();

        // The animator is optional. If the nested child has none, animator stays null and every
        // animator call below is skipped.
        transform.GetChild(0).GetChild(0).GetChild(0).TryGetComponent(out animator);
    }

    private void Start()
    {
        reloadUIAnim = SingletonBehaviour<UIManager>.Instance.hpAndAmmo.GetChild(0).GetComponent<ReloadUIAnim>();
        reloadUIAnim.CloseReloadUI(false, true);

        ammoUI = SingletonBehaviour<UIManager>.Instance.hpAndAmmo.GetChild(0).GetComponent<AmmoUI>();

        //AmountBullet
        if (transform.TryGetComponent(out TypeOfWeapon _type))
        {
            // ReloadCharging weapons skip this initial max and full-magazine display.
            if (_type.GetFiringMode != FiringMode.ReloadCharging)
            {
                ammoUI.MaxAmmoSetting(weapon.MaxBulletCount);
                ammoUI.AmmoRefresh(weapon.MaxBulletCount);
            }
        }

        if (weapon.reloadType == ReloadType.Manual)
        {
            StartCoroutine(ReloadManual());
            return;
        }

        if (weapon.reloadType == ReloadType.Automatic)
        {
            StartCoroutine(ReloadAutomatic());
            return;
        }

        if (weapon.reloadType == ReloadType.EverySecond)
        {
            StartCoroutine(ReloadEverySecond());
            return;
        }

        if (weapon.reloadType == ReloadType.Infinity)
        {
            reloadUIAnim.CloseReloadUI(true, true);
            return;
        }
    }

    /// <summary>
    /// 수동 재장전 코루틴
    /// </summary>
    public IEnumerator ReloadManual()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () =>
        {
            // Fires only on the reload input, while reloading is enabled and the magazine is not
            // full.
            return weapon.reloadActivation &&
            SingletonBehaviour<InputManager>.Instance.ReloadAction.triggered &&
            weapon.bulletCount < weapon.MaxBulletCount;
        });
        ;

        while (true)
        {
            yield return waitUntil;

            // A manual reload always throws away the remaining rounds and starts from zero,
            // cancelling any attack and resetting Gauge.
            weapon.isReload = true;
            weapon.isTryAttack = false;
            weapon.IsAttack = false;

            weapon.Gauge = 0;

            weapon.bulletCount = 0;

            reloadUIAnim.TurnUI(true);
            ammoUI.AmmoRefresh(weapon.bulletCount);

            if (animator != null)
            {
                animator.SetFloat("reloadSpeed", weapon.reloadTimeInAnimation);
                animator.SetBool("reloadOn", true);
            }

            // Adds reloadBulletCount rounds per reloadTimeInFrame seconds; the final assignment caps
            // any overshoot.
            while (weapon.bulletCount < weapon.MaxBulletCount)
            {
                yield return new WaitForSeconds(weapon.reloadTimeInFrame);

                ReloadBullet(weapon.reloadBulletCount, weapon.reloadTimeInFrame);
            }

            weapon.bulletCount = weapon.MaxBulletCount;
            ammoUI.AmmoRefresh(weapon.bulletCount);
            // Resetting barrelCount makes the next shot use the first barrel again.
            weapon.barrelCount = 0;

            reloadUIAnim.TurnUI(false);

            if (animator != null)
            {
                animator.SetBool("reloadOn", false);
            }

            // reloadEnd is invoked on EquipmentManager's Ability.Weapon, not on the weapon field;
            // the null-conditional call handles a delegate with no subscribers.
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.reloadEnd?.Invoke();

            // isReload stays true for delay seconds after the UI closes.
            yield return new WaitForSeconds(delay);
            weapon.isReload = false;
            yield return null;
        }
    }

    /// <summary>
    /// 자동 재장전 코루틴
    /// </summary>
    public IEnumerator ReloadAutomatic()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () =>
        {
            // Triggered either by an empty magazine (unless limitAutoReload is set) or by the
            // reload input. In both cases it needs reloading enabled and a magazine that is not
            // full.
            if (weapon.reloadActivation &&
                ((weapon.reloadType.Equals(ReloadType.Automatic) &&
                weapon.bulletCount <= 0 && !weapon.limitAutoReload) ||
                SingletonBehaviour<InputManager>.Instance.ReloadAction.triggered))
            {
                return weapon.bulletCount < weapon.MaxBulletCount;
            }

            return false;
        });
        ;

        while (true)
        {
            yield return waitUntil;

            weapon.isReload = true;
            weapon.isTryAttack = false;
            weapon.IsAttack = false;

            weapon.Gauge = 0;

            // With effectiveReload, the remaining rounds are kept and refilling continues from
            // them; without it the magazine is emptied first.
            weapon.bulletCount = !weapon.effectiveReload ? 0 : weapon.bulletCount;//bullet counting

            reloadUIAnim.TurnUI(true);
            ammoUI.AmmoRefresh(weapon.bulletCount);

            if (animator != null)
            {
                // Animation speed scales with the missing fraction, so a partial reload plays
                // faster. Max 10 with 6 left gives 0.4, and reloadTimeInAnimation 1 becomes speed
                // 2.5. Without effectiveReload the fraction is 1.
                float tempAmount = weapon.effectiveReload ? 1 - ((float)weapon.bulletCount / weapon.MaxBulletCount) : 1;

                tempAmount = weapon.reloadTimeInAnimation / tempAmount;

                animator.SetFloat("reloadSpeed", tempAmount);
                animator.SetBool("reloadOn", true);
            }

            while (weapon.bulletCount < weapon.MaxBulletCount)
            {
                // Max 7, reloadBulletCount 3 and reloadTimeInFrame 0.5 reach 9 after 1.5 s, then
                // the count is set to 7.
                yield return new WaitForSeconds(weapon.reloadTimeInFrame);

                ReloadBullet(weapon.reloadBulletCount, weapon.reloadTimeInFrame);
            }

            weapon.bulletCount = weapon.MaxBulletCount;
            ammoUI.AmmoRefresh(weapon.bulletCount);
            weapon.barrelCount = 0;

            reloadUIAnim.TurnUI(false);

            if (animator != null)
            {
                animator.SetBool("reloadOn", false);
            }

            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.reloadEnd?.Invoke();

            yield return new WaitForSeconds(delay);
            weapon.isReload = false;
            yield return null;
        }
    }

    /// <summary>
    /// 매초 재장전 코루틴
    /// </summary>
    public IEnumerator ReloadEverySecond()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () =>
        {
            return weapon.reloadActivation &&
            weapon.reloadType.Equals(ReloadType.EverySecond) &&
            weapon.bulletCount < weapon.MaxBulletCount;
        });

        while (true)
        {
            yield return waitUntil;

            float timer = 0;

            // One round per ReloadTime seconds. If reloadActivation turns false mid-wait, the
            // partial timer is thrown away and the next wake starts from zero.
            while (timer < weapon.ReloadTime && weapon.reloadActivation)
            {
                timer += Time.deltaTime;

                yield return null;
            }

            // Unlike the other modes, this path sets no isReload flag and shows no UI or
            // animation. The wait condition stops it at MaxBulletCount, so adding one round never
            // overshoots.
            if (timer >= weapon.ReloadTime)
            {
                if (weapon.reloadActivation)
                {
                    ReloadBullet(1, weapon.ReloadTime);
                }
            }
        }
    }

    public void ReloadBullet(int _count, float _time)
    {
        // The reload sound is optional; _time goes to SetTimeByPitch before playing, once per
        // batch of rounds.
        if (reloadAudioController != null)
        {
            reloadAudioController.SetTimeByPitch(_time, true);
            reloadAudioController.PlayAudio(true);
        }

        // No cap here; callers whose batches can overshoot clamp to MaxBulletCount themselves.
        weapon.bulletCount += _count;
        ammoUI.AmmoRefresh(weapon.bulletCount);
    }
}
