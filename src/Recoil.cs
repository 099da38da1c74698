/*
 * Animates weapon kickback and accuracy spread for the Weapon on the parent object, using two
 * endless coroutines started in Start. The recoil coroutine wakes when weapon.isRecoil becomes
 * true and clears it. It then advances the barrel index, slides a nested child transform back
 * along local x by recoilPower and eases it home. The accuracy coroutine raises weapon.accuracy on
 * each startWeapon event and lowers it to MinAccuracy after a hold period. Both coroutines watch
 * isRecoil, and a new recoil interrupts either motion.
 */
using System.Collections;
using UnityEngine;

public class Recoil : MonoBehaviour
{
    private Weapon weapon;
    private Transform weaponAngle;

    private Vector3 initPosition;

    private void Awake()
    {
        weapon = transform.parent.GetComponent<Weapon>();
        // The moving transform is the first child three levels down. Its starting localPosition is
        // the rest point that both strokes measure from.
        weaponAngle = transform.GetChild(0).GetChild(0).GetChild(0);

        initPosition = weaponAngle.localPosition;
    }

    private void Start()
    {
        StartCoroutine(RecoilCoroutine());
        StartCoroutine(AccuracyCoroutine());
    }

    /// <summary>
    /// 무기 반동 조정 코루틴
    /// </summary>
    private IEnumerator RecoilCoroutine()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () =>
        {
            return weapon.isRecoil;
        });

        float distance = 0;

        while (true)
        {
            yield return waitUntil;

            // The flag is cleared at once, so a shot arriving mid-motion sets it again. That ends
            // the current stroke loops and starts a fresh kick from wherever the transform is.
            weapon.isRecoil = false;

            if(weapon.barrelList.Count > 0)
            {
                weapon.barrelList[weapon.barrelCount].IsFired = true;
                // Round-robin barrel index: with three barrels, count 2 becomes 3, fails < 3 and
                // wraps to 0.
                weapon.barrelCount = ++weapon.barrelCount < weapon.barrelList.Count ? weapon.barrelCount : 0;
            }

            // The kick covers recoilPower in 10% of attackDelay + recoilDelay, and the return
            // speed below uses the other 90%. For example, recoilPower 0.2 and a 0.5 s total give
            // 4 units/s out (0.05 s) and about 0.44 units/s back (0.45 s).
            distance = weapon.recoilPower / ((weapon.attackDelay + weapon.recoilDelay) * 0.1f);

            while (weaponAngle.localPosition.x > (-1 * weapon.recoilPower) + initPosition.x && !weapon.isRecoil)
            {
                weaponAngle.localPosition -= 
                    new Vector3(distance * Time.deltaTime, 0);

                if(weaponAngle.localPosition.x < (-1 * weapon.recoilPower) + initPosition.x)
                {
                    // An overshoot is clamped exactly to the rear limit; z is also forced to 0.
                    weaponAngle.localPosition = new Vector3((-1 * weapon.recoilPower) + initPosition.x, weaponAngle.localPosition.y, 0);
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            distance = weapon.recoilPower / ((weapon.attackDelay + weapon.recoilDelay) * 0.9f);

            while (weaponAngle.localPosition.x < initPosition.x && !weapon.isRecoil)
            {
                weaponAngle.localPosition +=
                    new Vector3(distance * Time.deltaTime, 0);

                if(weaponAngle.localPosition.x > initPosition.x)
                {
                    // An overshoot snaps back to the full initial position, not only x.
                    weaponAngle.localPosition = initPosition;
                    break;
                }

                yield return new WaitForFixedUpdate();
            }

            yield return null;
        }
    }

    /// <summary>
    /// 정밀도 조정 코루틴
    /// </summary>
    private IEnumerator AccuracyCoroutine()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () =>
        {
            return weapon.accuracy > weapon.MinAccuracy || weapon.isRecoil;
        });

        //무기 발사시 정밀도가 늘어나며, 반동이 발생하면 정밀도가 내려가지 않는다.
        weapon.startWeapon += () =>
        {
            // Capped at MaxAccuracy, so repeated shots cannot raise the spread past it.
            weapon.accuracy += weapon.AccuracyIncrease;
            if (weapon.accuracy >= weapon.MaxAccuracy)
            {
                weapon.accuracy = weapon.MaxAccuracy;
            }
        };

        while (true)
        {
            yield return waitUntil;


            float timer = 0;

            // Accuracy holds for AccuracyHoldTime seconds. A recoil during the hold skips the
            // decay, and the outer loop waits again.
            while (timer < weapon.AccuracyHoldTime && !weapon.isRecoil)
            {
                timer += Time.deltaTime;

                yield return null;
            }

            if(timer >= weapon.AccuracyHoldTime && !weapon.isRecoil)
            {
                // The rate is fixed from the value when decay starts, so it would reach zero in
                // AccuracyTime seconds. Accuracy 10 and AccuracyTime 2 give 5 per second, which
                // reaches MinAccuracy 2 after 1.6 s.
                float decrease = weapon.accuracy / weapon.AccuracyTime;

                while (weapon.accuracy > weapon.MinAccuracy && !weapon.isRecoil)
                {
                    weapon.accuracy -= decrease * Time.deltaTime;

                    yield return null;
                }

                // The last frame's step can drop below MinAccuracy, so the value is clamped back
                // up.
                if (weapon.accuracy < weapon.MinAccuracy && !weapon.isRecoil)
                {
                    weapon.accuracy = weapon.MinAccuracy;
                }
            }

            yield return null;
        }
    }
}
