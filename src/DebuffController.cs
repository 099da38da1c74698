/*
 * Applies timed debuffs to the player, each run by its own endless coroutine started in Awake that
 * sleeps until a matching activate flag is raised. Public Start methods set a timer or add an
 * entry and raise the flag. The coroutine then switches off abilities through EquipmentManager,
 * shows an effect object, counts down by Time.deltaTime each frame, and restores everything when
 * time runs out. Slow down, weakening and corrosion keep a list of entries instead, apply only the
 * head entry's value, and drop entries as they expire. The Change methods, or ChangeDebuffTimer
 * for all of them at once, subtract from the remaining times.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebuffController : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] private Transform PlayerTransform;
    [SerializeField] private Rigidbody2D playerRig2D;
    [SerializeField] private Animator playerAnimator;
    /// <summary>
    /// Read only for IsInvincibility, which the Start methods for fainting, the three lights and
    /// the three stacked debuffs check; time stop and both catches do not.
    /// </summary>
    private Player player;
    [Header("Time Stop")]
    [SerializeField] private GameObject timeStopEffect;
    private bool activateTimeStop;
    private float timeStopTimer;
    [Header("Strong Catch")]
    [SerializeField] private GameObject strongCatchEffect;
    private bool activateStrongCatch;
    private float strongCatchTimer;
    private Transform strongCatchTransform;
    [Header("Weak Catch")]
    [SerializeField] private GameObject weakCatchEffect;
    private bool activateWeakCatch;
    private float weakCatchTimer;
    private Transform weakCatchTransform;
    [Header("Slow Down")]
    [SerializeField] private GameObject slowDownEffect;
    private bool activateSlowDown;
    /// <summary>
    /// Each list is kept sorted so that index 0 holds the entry whose value the coroutine applies;
    /// the other entries only wait their turn.
    /// </summary>
    private List<DuplicateDebuff> slowDownList = new(4);
    [Header("Weakening")]
    [SerializeField] private GameObject weakeningEffect;
    private bool activateWeakening;
    private List<DuplicateDebuff> weakeningList = new(4);
    [Header("Corrosion")]
    [SerializeField] private GameObject corrosionEffect;
    private bool activateCorrosion;
    private List<DuplicateDebuff> corrosionList = new(4);
    [Header("Fainting")]
    [SerializeField] private GameObject faintingEffect;
    private bool activateFainting;
    private float faintingTimer;
    [Header("Traffic Light")]
    [SerializeField] private GameObject redLightEffect;
    [SerializeField] private GameObject yellowLightEffect;
    [SerializeField] private GameObject blueLightEffect;
    private bool activateRedLight;
    private bool activateYellowLight;
    private bool activateBlueLight;
    private float redLightTimer;
    private float yellowLightTimer;
    private float blueLightTimer;

    /// <summary>
    /// Being a struct, entries are copied out of the lists, so changing a timer means reading the
    /// entry, editing the copy and writing it back to the same index.
    /// </summary>
    private struct DuplicateDebuff
    {
        public float value;
        public float timer;
    }

    private void Awake()
    {
        player = GetComponent<Player>();
        // Nothing here stops these coroutines, so each one loops back to waiting after its debuff
        // ends and can be triggered again.
        StartCoroutine(TimeStopCoroutine());
        StartCoroutine(StrongCatchCoroutine());
        StartCoroutine(WeakCatchCoroutine());
        StartCoroutine(SlowDownCoroutine());
        StartCoroutine(WeakeningCoroutine());
        StartCoroutine(CorrosionCoroutine());
        StartCoroutine(FaintingCoroutine());
        StartCoroutine(RedLightCoroutine());
        StartCoroutine(YellowLightCoroutine());
        StartCoroutine(BlueLightCoroutine());
    }

    private void Update()
    {

    }

    /// <summary>
    /// A positive amount shortens every running debuff and a negative one lengthens it; with
    /// timeStopTimer at 3 and _value 1, 2 seconds remain.
    /// </summary>
    public void ChangeDebuffTimer(float _value)
    {
        ChangeTimeStopTimer(_value);
        ChangeStrongCatchTimer(_value);
        ChangeWeakCatchTimer(_value);
        ChangeSlowDownTimer(_value);
        ChangeWeakeningTimer(_value);
        ChangeCorrosionTimer(_value);
        ChangeFaintingTimer(_value);
        ChangeRedLightTimer(_value);
        ChangeYellowLightTimer(_value);
        ChangeBlueLightTimer(_value);
    }

    private IEnumerator TimeStopCoroutine()
    {
        CustomWaitUntil waitUntilActivate = new();
        // The lambda reads the field on each check, so it is StartTimeStop raising
        // activateTimeStop that lets the loop past its next wait.
        CustomWaitUntil.AssighCondition(waitUntilActivate, () => { return activateTimeStop; });
        Vector3 playerPos = Vector3.zero;
        while (true)
        {
            yield return waitUntilActivate;
            EquipmentManager.Instance.Ability.AllEquipmentEnabled(false);
            playerAnimator.enabled = false;
            timeStopEffect?.SetActive(true);
            // The position is captured once per activation, so restarting the timer while frozen
            // keeps the original spot.
            playerPos = PlayerTransform.position;
            while (timeStopTimer > 0f)
            {
                // Moving the body back to the captured point every frame pins it there for the
                // whole duration.
                playerRig2D.MovePosition(playerPos);
                timeStopTimer -= Time.deltaTime;
                yield return null;
            }
            EquipmentManager.Instance.Ability.AllEquipmentEnabled(true);
            playerAnimator.enabled = true;
            timeStopEffect?.SetActive(false);
            if (timeStopTimer <= 0f)
            {
                activateTimeStop = false;
            }
            yield return null;
        }
    }

    public void StartTimeStop(float _timer)
    {
        // Calling again while active just replaces the remaining time; the running loop reads the
        // new value on its next pass.
        timeStopTimer = _timer;
        activateTimeStop = true;
    }

    public void ChangeTimeStopTimer(float _value)
    {
        timeStopTimer -= _value;
    }

    private IEnumerator StrongCatchCoroutine()
    {
        CustomWaitUntil waitUntilActivate = new();
        CustomWaitUntil.AssighCondition(waitUntilActivate, () => { return activateStrongCatch; });
        while (true)
        {
            yield return waitUntilActivate;
            EquipmentManager.Instance.Ability.AllEquipmentEnabled(false);
            while (strongCatchTimer > 0f)
            {
                // The target is re-read every frame, so a moving transform drags the player along
                // and ChangeStrongCatchTransform takes effect on the next frame.
                playerRig2D.MovePosition(strongCatchTransform.position);
                strongCatchTimer -= Time.deltaTime;
                yield return null;
            }
            EquipmentManager.Instance.Ability.AllEquipmentEnabled(true);
            if (strongCatchTimer <= 0f)
            {
                activateStrongCatch = false;
            }
            yield return null;
        }
    }

    public void StartStrongCatch(float _timer, Transform _transform)
    {
        strongCatchTimer = _timer;
        strongCatchTransform = _transform;
        activateStrongCatch = true;
    }

    public void ChangeStrongCatchTransform(Transform _transform)
    {
        // A new target is ignored unless a catch is running; StartStrongCatch supplies its own
        // transform for the next one.
        if (!activateStrongCatch)
        {
            return;
        }
        this.strongCatchTransform = _transform;
    }

    public void ChangeStrongCatchTimer(float _value)
    {
        strongCatchTimer -= _value;
    }

    private IEnumerator WeakCatchCoroutine()
    {
        CustomWaitUntil waitUntilActivate = new();
        CustomWaitUntil.AssighCondition(waitUntilActivate, () => { return activateWeakCatch; });
        while (true)
        {

            yield return waitUntilActivate;
            // Unlike the strong catch, only movement, upward and dash are switched off, so other
            // equipment stays usable while held.
            EquipmentManager.Instance.Ability.Move.SetMoveActivation(false);
            EquipmentManager.Instance.Ability.Upward.SetUpwardActivation(false);
            EquipmentManager.Instance.Ability.Dash.SetDashActivation(false);
            weakCatchEffect.SetActive(true);
            while (weakCatchTimer > 0f)
            {
                playerRig2D.MovePosition(weakCatchTransform.position);
                weakCatchTimer -= Time.deltaTime;
                yield return null;
            }
            EquipmentManager.Instance.Ability.Move.SetMoveActivation(true);
            EquipmentManager.Instance.Ability.Upward.SetUpwardActivation(true);
            EquipmentManager.Instance.Ability.Dash.SetDashActivation(true);
            weakCatchEffect.SetActive(false);
            if (weakCatchTimer <= 0f)
            {
                activateWeakCatch = false;
            }
            yield return null;
        }
    }

    public void StartWeakCatch(float _timer, Transform _transform)
    {
        weakCatchTimer = _timer;
        weakCatchTransform = _transform;
        activateWeakCatch = true;
    }

    public void ChangeWeakCatchTransform(Transform _transform)
    {
        if (!activateWeakCatch)
        {
            return;
        }
        this.weakCatchTransform = _transform;
    }

    public void ChangeWeakCatchTimer(float _value)
    {
        weakCatchTimer -= _value;
    }

    private IEnumerator SlowDownCoroutine()
    {
        CustomWaitUntil waitUntilActivate = new();
        CustomWaitUntil.AssighCondition(waitUntilActivate, () => { return activateSlowDown; });
        while (true)
        {
            yield return waitUntilActivate;
            slowDownEffect?.SetActive(true);
            // currentValue records what SetSlowDown last applied, so it can be cancelled by
            // applying its negative before the next head value goes in.
            float currentValue = 0f;
            bool isSort = false;
            while (slowDownList.Count > 0)
            {
                // Stacks do not add up; only the head applies. With slows of -0.5 and -0.3, the
                // first frame applies 0 then -0.5, and once -0.5 expires the next frame applies
                // 0.5 then -0.3. A head within 0.01 of currentValue is left alone.
                if (Mathf.Abs(currentValue - slowDownList[0].value) > 0.01f)
                {
                    SetSlowDown(currentValue * -1f);
                    currentValue = slowDownList[0].value;
                    SetSlowDown(currentValue);
                }
                for (int i = 0; i < slowDownList.Count; i++)
                {
                    // An entry goes as soon as its remaining time is below this frame's delta, so
                    // it never counts down to zero; i-- revisits the index the next entry shifted
                    // into.
                    if (slowDownList[i].timer - Time.deltaTime < 0f)
                    {
                        slowDownList.RemoveAt(i);
                        i--;
                        isSort = true;
                    }
                    else
                    {
                        DuplicateDebuff temp = slowDownList[i];
                        temp.timer -= Time.deltaTime;
                        slowDownList[i] = temp;
                    }
                }
                if (isSort)
                {
                    if (slowDownList.Count > 0)
                    {
                        // Removal keeps order already, but resorting after any expiry ensures
                        // index 0 stays the strongest.
                        slowDownList.Sort((DuplicateDebuff n1, DuplicateDebuff n2) => { return n1.value.CompareTo(n2.value); });
                        isSort = false;
                    }
                    else
                    {
                        // The last entry just expired, so the applied slow is undone here, and the
                        // while condition then ends the loop.
                        SetSlowDown(currentValue * -1f);
                    }
                }
                yield return null;
            }
            slowDownEffect?.SetActive(false);
            if (slowDownList.Count == 0)
            {
                activateSlowDown = false;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Move speed and max speed both take the same amount, so undoing a slow means calling this
    /// with the negated value.
    /// </summary>
    private void SetSlowDown(float _value)
    {
        EquipmentManager.Instance.Ability.Move.SetMoveSpeed(_value, false);
        EquipmentManager.Instance.Ability.Move.SetMaxSpeed(_value, false);
    }

    public void StartSlowDown(float _value, float _timer)
    {
        if (player.IsInvincibility)
        {
            return;
        }
        DuplicateDebuff temp = new()
        {
            value = _value,
            timer = _timer
        };
        // Equal values stay as separate entries, each expiring on its own timer, and a new entry
        // that becomes the head is swapped in by the coroutine on its next frame.
        slowDownList.Add(temp);
        // Slows are negative, so sorted ascending the coroutine reads the strongest slow at index 0.
        slowDownList.Sort((DuplicateDebuff n1, DuplicateDebuff n2) => { return n1.value.CompareTo(n2.value); });
        activateSlowDown = true;
    }

    /// <summary>
    /// Entries pushed below zero here are removed by the coroutine on its next pass, not at once.
    /// </summary>
    public void ChangeSlowDownTimer(float _value)
    {
        for (int i = 0; i < slowDownList.Count; i++)
        {
            DuplicateDebuff temp = slowDownList[i];
            temp.timer -= _value;
            slowDownList[i] = temp;
        }
    }

    private IEnumerator WeakeningCoroutine()
    {
        CustomWaitUntil waitUntilActivate = new();
        CustomWaitUntil.AssighCondition(waitUntilActivate, () => { return activateWeakening; });
        while (true)
        {
            yield return waitUntilActivate;
            weakeningEffect.SetActive(true);
            float currentValue = 0f;
            bool isSort = false;
            while (weakeningList.Count > 0)
            {
                // Same head-only scheme as slow down, but this list is sorted descending, so the
                // largest value is the one passed to SetAmplifyDamage.
                if (Mathf.Abs(currentValue - weakeningList[0].value) > 0.01f)
                {
                    // The old amount is removed before the new one is added, so only one weakening
                    // value is in effect at a time.
                    EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(currentValue * -1f, false);
                    EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(weakeningList[0].value, false);
                    currentValue = weakeningList[0].value;
                }
                for (int i = 0; i < weakeningList.Count; i++)
                {
                    if (weakeningList[i].timer - Time.deltaTime < 0f)
                    {
                        weakeningList.RemoveAt(i);
                        i--;
                        isSort = true;
                    }
                    else
                    {
                        DuplicateDebuff temp = weakeningList[i];
                        temp.timer -= Time.deltaTime;
                        weakeningList[i] = temp;
                    }
                }
                if (isSort)
                {
                    if (weakeningList.Count > 0)
                    {
                        weakeningList.Sort((DuplicateDebuff n1, DuplicateDebuff n2) => { return n2.value.CompareTo(n1.value); });
                        isSort = false;
                    }
                    else
                    {
                        // No entry is left, so the last applied amount is withdrawn before the
                        // loop ends.
                        EquipmentManager.Instance.Ability.Weapon.SetAmplifyDamage(currentValue * -1f, false);
                    }
                }
                yield return null;
            }
            weakeningEffect.SetActive(false);
            if (weakeningList.Count == 0)
            {
                activateWeakening = false;
            }
            yield return null;
        }
    }

    public void StartWeakening(float _value, float _timer)
    {
        if (player.IsInvincibility)
        {
            return;
        }
        DuplicateDebuff temp = new()
        {
            value = _value,
            timer = _timer
        };
        weakeningList.Add(temp);
        weakeningList.Sort((DuplicateDebuff n1, DuplicateDebuff n2) => { return n2.value.CompareTo(n1.value); });
        activateWeakening = true;
    }

    public void ChangeWeakeningTimer(float _value)
    {
        for (int i = 0; i < weakeningList.Count; i++)
        {
            DuplicateDebuff temp = weakeningList[i];
            temp.timer -= _value;
            weakeningList[i] = temp;
        }
    }

    private IEnumerator CorrosionCoroutine()
    {
        CustomWaitUntil waitUntilActivate = new();
        CustomWaitUntil.AssighCondition(waitUntilActivate, () => { return activateCorrosion; });
        while (true)
        {
            yield return waitUntilActivate;
            corrosionEffect.SetActive(true);
            float currentValue = 0f;
            bool isSort = false;
            while (corrosionList.Count > 0)
            {
                // Corrosion likewise keeps only the largest value in effect, swapped through
                // SetDamagedDebuff by removing the old value first.
                if (Mathf.Abs(currentValue - corrosionList[0].value) > 0.01f)
                {
                    EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(currentValue * -1f);
                    EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(corrosionList[0].value);
                    currentValue = corrosionList[0].value;
                }
                for (int i = 0; i < corrosionList.Count; i++)
                {
                    if (corrosionList[i].timer - Time.deltaTime < 0f)
                    {
                        corrosionList.RemoveAt(i);
                        i--;
                        isSort = true;
                    }
                    else
                    {
                        DuplicateDebuff temp = corrosionList[i];
                        temp.timer -= Time.deltaTime;
                        corrosionList[i] = temp;
                    }
                }
                if (isSort)
                {
                    if (corrosionList.Count > 0)
                    {
                        corrosionList.Sort((DuplicateDebuff n1, DuplicateDebuff n2) => { return n2.value.CompareTo(n1.value); });
                        isSort = false;
                    }
                    else
                    {
                        // The list has emptied, so the last applied value is removed.
                        EquipmentManager.Instance.Ability.Armor.SetDamagedDebuff(currentValue * -1f);
                    }
                }
                yield return null;
            }
            corrosionEffect.SetActive(false);
            if (corrosionList.Count == 0)
            {
                activateCorrosion = false;
            }
            yield return null;
        }
    }

    public void StartCorrosion(float _value, float _timer)
    {
        if (player.IsInvincibility)
        {
            return;
        }
        DuplicateDebuff temp = new()
        {
            value = _value,
            timer = _timer
        };
        corrosionList.Add(temp);
        corrosionList.Sort((DuplicateDebuff n1, DuplicateDebuff n2) => { return n2.value.CompareTo(n1.value); });
        activateCorrosion = true;
    }

    public void ChangeCorrosionTimer(float _value)
    {
        for (int i = 0; i < corrosionList.Count; i++)
        {
            DuplicateDebuff temp = corrosionList[i];
            temp.timer -= _value;
            corrosionList[i] = temp;
        }
    }

    private IEnumerator FaintingCoroutine()
    {
        CustomWaitUntil waitUntilActivate = new();
        CustomWaitUntil.AssighCondition(waitUntilActivate, () => { return activateFainting; });
        while (true)
        {
            yield return waitUntilActivate;
            EquipmentManager.Instance.Ability.AllEquipmentEnabled(false);
            faintingEffect.SetActive(true);
            // Fainting holds no position; it only disables all equipment until the timer runs out.
            while (faintingTimer > 0f)
            {
                faintingTimer -= Time.deltaTime;
                yield return null;
            }
            EquipmentManager.Instance.Ability.AllEquipmentEnabled(true);
            faintingEffect.SetActive(false);
            if (faintingTimer <= 0f)
            {
                activateFainting = false;
            }
            yield return null;
        }
    }

    public void StartFainting(float _timer)
    {
        if (player.IsInvincibility)
        {
            return;
        }
        faintingTimer = _timer;
        activateFainting = true;
    }

    public void ChangeFaintingTimer(float _value)
    {
        faintingTimer -= _value;
    }

    private IEnumerator RedLightCoroutine()
    {
        CustomWaitUntil waitUntilActivate = new();
        CustomWaitUntil.AssighCondition(waitUntilActivate, () => { return activateRedLight; });
        while (true)
        {
            yield return waitUntilActivate;
            // Each light blocks a single ability: red blocks dash, yellow blocks upward and blue
            // blocks the shield, each with its own timer and flag.
            EquipmentManager.Instance.Ability.Dash.SetDashActivation(false);
            redLightEffect.SetActive(true);
            while (redLightTimer > 0f)
            {
                redLightTimer -= Time.deltaTime;
                yield return null;
            }
            EquipmentManager.Instance.Ability.Dash.SetDashActivation(true);
            redLightEffect.SetActive(false);
            if (redLightTimer <= 0f)
            {
                activateRedLight = false;
            }
            yield return null;
        }
    }

    private IEnumerator YellowLightCoroutine()
    {
        CustomWaitUntil waitUntilActivate = new();
        CustomWaitUntil.AssighCondition(waitUntilActivate, () => { return activateYellowLight; });
        while (true)
        {
            yield return waitUntilActivate;
            EquipmentManager.Instance.Ability.Upward.SetUpwardActivation(false);
            yellowLightEffect.SetActive(true);
            while (yellowLightTimer > 0f)
            {
                yellowLightTimer -= Time.deltaTime;
                yield return null;
            }
            EquipmentManager.Instance.Ability.Upward.SetUpwardActivation(true);
            yellowLightEffect.SetActive(false);
            if (yellowLightTimer <= 0f)
            {
                activateYellowLight = false;
            }
            yield return null;
        }
    }

    private IEnumerator BlueLightCoroutine()
    {
        CustomWaitUntil waitUntilActivate = new();
        CustomWaitUntil.AssighCondition(waitUntilActivate, () => { return activateBlueLight; });
        while (true)
        {
            yield return waitUntilActivate;
            EquipmentManager.Instance.Ability.Shield.SetShieldActivation(false);
            blueLightEffect.SetActive(true);
            while (blueLightTimer > 0f)
            {
                blueLightTimer -= Time.deltaTime;
                yield return null;
            }
            EquipmentManager.Instance.Ability.Shield.SetShieldActivation(true);
            blueLightEffect.SetActive(false);
            if (blueLightTimer <= 0f)
            {
                activateBlueLight = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Invincibility only blocks new debuffs; those already running continue until their timers
    /// end.
    /// </summary>
    public void StartRedLight(float _timer)
    {
        if (player.IsInvincibility)
        {
            return;
        }
        redLightTimer = _timer;
        activateRedLight = true;
    }

    public void ChangeRedLightTimer(float _value)
    {
        redLightTimer -= _value;
    }

    public void StartYellowLight(float _timer)
    {
        if (player.IsInvincibility)
        {
            return;
        }
        yellowLightTimer = _timer;
        activateYellowLight = true;
    }

    public void ChangeYellowLightTimer(float _value)
    {
        yellowLightTimer -= _value;
    }

    public void StartBlueLight(float _timer)
    {
        if (player.IsInvincibility)
        {
            return;
        }
        blueLightTimer = _timer;
        activateBlueLight = true;
    }

    public void ChangeBlueLightTimer(float _value)
    {
        blueLightTimer -= _value;
    }
}
