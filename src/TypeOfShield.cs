/*
 * Drives the player's shield device. On Start it reads the Shield from EquipmentManager, sets up
 * the cooldown UI, and starts one input loop chosen by shieldType plus a CoolTime loop that
 * refills charges. Each input loop waits for the shield action while a charge is available, fires
 * the startShield callbacks, and spawns a pooled shield. It then gives that shield health and
 * scale, aims or pushes it according to shieldDirect, spends one charge and sets IsShield.
 * GetPosition computes spawn points, and LimitDirection locks movement input opposite to the
 * facing while a shield is up.
 */
using System.Collections;
using UnityEngine;

public class TypeOfShield : MonoBehaviour
{
    private Shield shield;
    private Player player;

    /// <summary>
    /// True from startShield until endShield while an input direction is locked; OnDestroy uses it
    /// to release the lock.
    /// </summary>
    private bool isLimit;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }
    private void OnDestroy()
    {
        if(isLimit)
        {
            // Releases both locks if this component is destroyed while a shield is still up.
            SingletonBehaviour<InputManager>.Instance.IsLimitLeftAction = false;
            SingletonBehaviour<InputManager>.Instance.IsLimitRightAction = false;
        }
    }
    private void Start()
    {
        shield = SingletonBehaviour<EquipmentManager>.Instance.ShieldDevice;
        
        shield.cooldownUI.Available();

        // Fraction of charges left, e.g. 2 of 4 gives 0.5. When MaxShieldCount is 0, 1 is used so
        // there is no division by zero.
        shield.cooldownUI.Deactivate(shield.MaxShieldCount > 0 ? (float)shield.shieldCount / (float)shield.MaxShieldCount : 1);
        
        // For a shieldType other than these three, no input loop runs and only CoolTime starts.
        if (shield.shieldType == ShieldType.Fixation)
        {
            StartCoroutine(ShieldFixation());

            // The input lock applies only to forward fixed shields with limitOppositeDirection
            // set.
            if(shield.shieldDirect == ShieldDirect.Forward && shield.limitOppositeDirection)
                LimitDirection();
        }
        else if (shield.shieldType == ShieldType.Mount)
        {
            StartCoroutine(ShieldMount());
        }
        else if(shield.shieldType == ShieldType.MountAddForce)
        {
            StartCoroutine(ShieldMountAddForce());
        }
            

        StartCoroutine(CoolTime());
    }

    IEnumerator ShieldFixation()
    {
        while (true)
        {
            // Unlike the mount loops, this one also requires !IsShield, so only one fixed shield
            // exists at a time.
            yield return new WaitUntil(() => SingletonBehaviour<InputManager>.Instance.ShieldAction.triggered && shield.shieldCount > 0 && !shield.IsShield && shield.ShieldActivation);
                       
            if (shield.startShield != null)
                shield.startShield();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.startShield?.Invoke();

            // Parented to this transform so the shield moves with the player, and placed without
            // the ground clamp.
            GameObject shieldObject = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("Shield", 0, GetPosition(shield.shieldDirect, false), transform);
            // The pooled prefab may carry ShieldBody on its root or on its first child.
            if (!shieldObject.TryGetComponent<ShieldBody>(out ShieldBody shieldProjectile))
                shieldProjectile = shieldObject.transform.GetChild(0).GetComponent<ShieldBody>();

            // Shield health is (MaxHealth + limitLeastBarrier) × healthRatio, e.g. (100 + 20) ×
            // 0.5 = 60.
            shieldProjectile.SetHealth((player.MaxHealth + SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.limitLeastBarrier) * shield.healthRatio, shield.ShieldRatio);
            shieldProjectile.SetScale(shield.ShieldScale);

            // These are local z rotations relative to the player: 90 for forward and -90 for back.
            if (shield.shieldDirect == ShieldDirect.Forward)
                shieldProjectile.transform.localEulerAngles = new Vector3(0, 0, 90);
            else if (shield.shieldDirect == ShieldDirect.Back)
                shieldProjectile.transform.localEulerAngles = new Vector3(0, 0, -90);
            else if(shield.shieldDirect == ShieldDirect.Mouse)
            {
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(SingletonBehaviour<InputManager>.Instance.MousePosition + new Vector3(0, 0, 17));
                Vector3 playerPosition = transform.position;
                // Atan2 gives the angle from the player to the cursor in degrees. Subtracting 90
                // points the shield's up axis at the cursor; a cursor straight to the right gives
                // 0, so the rotation is -90.
                float _rotateZ = Mathf.Atan2(mousePosition.y - playerPosition.y, mousePosition.x - playerPosition.x) * Mathf.Rad2Deg;
                shieldProjectile.transform.rotation = Quaternion.AngleAxis(_rotateZ - 90, Vector3.forward);
            }

            shield.shieldCount--;
            shield.IsShield = true;

            // Yielding once keeps the same frame's trigger from being handled twice.
            yield return null;
        }
    }
    IEnumerator ShieldMount()
    {
        while(true)
        {
            yield return new WaitUntil(() => SingletonBehaviour<InputManager>.Instance.ShieldAction.triggered && shield.shieldCount > 0 && shield.ShieldActivation);

            if (shield.startShield != null)
                shield.startShield();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.startShield?.Invoke();

            // Mounted shields are not parented, and their spawn point is clamped to the ground by
            // GetPosition.
            GameObject shieldObject = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("Shield", GetPosition(shield.shieldDirect, true));
            if (!shieldObject.TryGetComponent<ShieldBody>(out ShieldBody shieldProjectile))
                shieldProjectile = shieldObject.transform.GetChild(0).GetComponent<ShieldBody>();

            shieldProjectile.SetHealth((player.MaxHealth + SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.limitLeastBarrier) * shield.healthRatio, shield.ShieldRatio);
            shieldProjectile.SetScale(shield.ShieldScale);

            // Facing is handled by a y rotation: a direction of 1 gives 0° forward and 180° back,
            // and any other direction gives the reverse.
            if (shield.shieldDirect == ShieldDirect.Forward)
                shieldProjectile.transform.localEulerAngles = new Vector3(0, player.GetDirection() == 1 ? 0 : 180, 0);
            else if (shield.shieldDirect == ShieldDirect.Back)
                shieldProjectile.transform.localEulerAngles = new Vector3(0, player.GetDirection() == 1 ? 180 : 0, 0);
            else if (shield.shieldDirect == ShieldDirect.Mouse)
            {
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(SingletonBehaviour<InputManager>.Instance.MousePosition + new Vector3(0, 0, 17));
                Vector3 playerPosition = transform.position;
                float _rotateZ = Mathf.Atan2(mousePosition.y - playerPosition.y, mousePosition.x - playerPosition.x) * Mathf.Rad2Deg;
                shieldProjectile.transform.rotation = Quaternion.AngleAxis(_rotateZ - 90, Vector3.forward);
            }

            shield.shieldCount--;
            shield.IsShield = true;

            yield return null;
        }
    }
    IEnumerator ShieldMountAddForce()
    {
        while(true)
        {
            yield return new WaitUntil(() => SingletonBehaviour<InputManager>.Instance.ShieldAction.triggered && shield.shieldCount > 0 && shield.ShieldActivation);

            if (shield.startShield != null)
                shield.startShield();
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Shield.startShield?.Invoke();

            // Spawns at the player and is pushed by an impulse of ShieldDistance. The mouse
            // direction is normalized, so the impulse magnitude is always ShieldDistance.
            ShieldProjectile shieldProjectile = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("ShieldProjectile", transform.position).GetComponent<ShieldProjectile>();

            shieldProjectile.SetHealth((player.MaxHealth + SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.limitLeastBarrier) * shield.healthRatio, shield.ShieldRatio);
            shieldProjectile.SetScale(shield.ShieldScale);

            if (shield.shieldDirect == ShieldDirect.Forward)
                shieldProjectile.AddForce(transform.right * player.GetDirection() * shield.ShieldDistance, ForceMode2D.Impulse);
            else if (shield.shieldDirect == ShieldDirect.Back)
                shieldProjectile.AddForce(transform.right * player.GetDirection() * -1 * shield.ShieldDistance, ForceMode2D.Impulse);
            else if (shield.shieldDirect == ShieldDirect.Mouse)
            {
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(SingletonBehaviour<InputManager>.Instance.MousePosition + new Vector3(0, 0, 17));
                Vector3 playerPosition = transform.position;
                Vector3 direction = new Vector3(mousePosition.x - playerPosition.x, mousePosition.y - playerPosition.y, 0).normalized;
                shieldProjectile.AddForce(direction * shield.ShieldDistance, ForceMode2D.Impulse);
            }

            shield.shieldCount--;
            shield.IsShield = true;

            yield return null;
        }
    }

    /// <summary>
    /// Refills one charge each time cooldownTimer reaches CooldownTime, provided a charge is
    /// missing and charging is allowed. Charging is allowed when shieldEnabledCoolTime is set or no
    /// shield is up. If a shield goes up without shieldEnabledCoolTime, the inner loop stops and
    /// cooldownTimer keeps its partial progress. Example: with CooldownTime 5 and 3 of 4 charges,
    /// after 5 s the count becomes 4 and the timer returns to 0.
    /// </summary>
    IEnumerator CoolTime()
    {
        while (true)
        {
            yield return new WaitUntil(() => shield.shieldCount < shield.MaxShieldCount && (shield.shieldEnabledCoolTime || !shield.IsShield));

            int value = shield.shieldCount;
            shield.cooldownUI.Activate((float)shield.shieldCount / (float)shield.MaxShieldCount);

            while (shield.cooldownTimer < shield.CooldownTime && (shield.shieldEnabledCoolTime || !shield.IsShield))
            {
                shield.cooldownTimer += Time.deltaTime;
                shield.cooldownUI.CooldownImageSetting(shield.CooldownTime - shield.cooldownTimer, shield.CooldownTime);

                // Updates the charge display if charges were spent while counting.
                if (value != shield.shieldCount)
                {
                    value = shield.shieldCount;
                    shield.cooldownUI.Activate((float)shield.shieldCount / (float)shield.MaxShieldCount);
                }

                yield return null;
            }

            // Runs only when the timer finished, not when the inner loop stopped because a shield
            // went up.
            if(shield.cooldownTimer >= shield.CooldownTime)
            {
                shield.shieldCount++;
                shield.cooldownTimer = 0;

                shield.cooldownUI.Deactivate((float)shield.shieldCount / (float)shield.MaxShieldCount);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Offsets the player position by ShieldDistance along the facing, against it, or toward the
    /// cursor. Example: facing -1 with distance 2 moves x by -2. With _isGround, a linecast against
    /// the Ground layer moves the point to the first hit, so the shield does not spawn inside the
    /// ground.
    /// </summary>
    private Vector2 GetPosition(ShieldDirect _shieldDirect, bool _isGround = false)
    {
        Vector3 position = transform.position;
        if (_shieldDirect == ShieldDirect.Forward)
            position = transform.position + new Vector3(player.GetDirection() * shield.ShieldDistance, 0, 0);
        else if (_shieldDirect == ShieldDirect.Back)
            position = transform.position + new Vector3(player.GetDirection() * -1 * shield.ShieldDistance, 0, 0);
        else if (_shieldDirect == ShieldDirect.Mouse)
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(SingletonBehaviour<InputManager>.Instance.MousePosition + new Vector3(0, 0, 17));
            Vector3 playerPosition = transform.position;
            Vector3 direction = new Vector3(mousePosition.x - playerPosition.x, mousePosition.y - playerPosition.y, 0).normalized;
            position = transform.position + direction * shield.ShieldDistance;
        }

        if(_isGround)
        {
            // Shifting 1 by the layer index builds the layer mask for Ground.
            RaycastHit2D hit = Physics2D.Linecast(transform.position, position, 1 << LayerMask.NameToLayer("Ground"));
            if (hit.collider != null)
                position = hit.point;
        }

        return position;
    }

    /// <summary>
    /// While a forward shield is up, facing right (direction &gt; 0) locks left input and any other
    /// facing locks right input; endShield clears both.
    /// </summary>
    private void LimitDirection()
    {
        shield.startShield += () =>
        {
            isLimit = true;

            if (player.GetDirection() > 0)
                SingletonBehaviour<InputManager>.Instance.IsLimitLeftAction = true;
            else
                SingletonBehaviour<InputManager>.Instance.IsLimitRightAction = true;
        };

        shield.endShield += () =>
        {
            isLimit = false;

            SingletonBehaviour<InputManager>.Instance.IsLimitLeftAction = false;
            SingletonBehaviour<InputManager>.Instance.IsLimitRightAction = false;
        };
    }
}
