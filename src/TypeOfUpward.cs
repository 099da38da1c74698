/*
 * Drives the player's upward movement for the parent Upward device. Start picks coroutines by
 * upwardType: Physics, Position plus Jump, Fly, or Warp plus the CooldownTime charge refill. Each
 * movement coroutine waits on InputUpward and sets upward.isTryUpward. It shows child effects,
 * calls the device and ability startUpward callbacks and moves the player's Rigidbody2D. Then it
 * calls the end callbacks and clears isTryUpward. Charges live in upward.upwardCount and Fly's
 * budget in upward.flyTime, and only the Warp path refills charges in this class.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 어떤 상승 기기를 장착했는지에 따라 클래스 상속을 통해서 확장
/// </summary>
public class TypeOfUpward : MonoBehaviour {
    /// <summary>
    /// Index 0 plays for the Position jump and for Warp, and index 1 only for Warp. Warp stops both
    /// after its half-second delay.
    /// </summary>
    [SerializeField] private ParticleSystem[] delayEffects;

    //0초 : Point Upward Effect
    //1초 : Warp Upward Effect

    [Header("Device")]
    //상승 장치
    private Upward upward;

    //플레이어의 KnockBack 함수를 사용하기 위한 것
    private Player player;
    //플레이어의 Rigidbody2D를 사용하기 위한 것
    private Rigidbody2D rig;
    //플레이어의 CheckLayer 함수를 사용하기 위한 것
    private CheckLayer checkLayer;
    //플레이어의 WallSlide 함수를 사용하기 위한 것
    private WallSlide wallSlide;

    //도트 이펙트 작동을 위한 배열
    private GameObject[] upwardEffects;

    private void Awake() {
        //상승 장치의 부모 오브젝트 Player에서 필요한 컴포넌트를 가져와 참조
        GameObject gameObject = GameObject.FindWithTag("Player");
        player = gameObject.GetComponent<Player>();
        rig = gameObject.GetComponent<Rigidbody2D>();
        checkLayer = gameObject.GetComponent<CheckLayer>();
        wallSlide = gameObject.GetComponent<WallSlide>();
        upward = transform.parent.GetComponent<Upward>();

        //upwardEffects => 하위오브젝트 Points or Warp
        upwardEffects = new GameObject[transform.childCount];
        // Child order sets the roles. Child 0 is the main effect for every type, and Warp also
        // needs child 1 as its endpoint marker.
        for (int i = 0; i < upwardEffects.Length; i++) {
            upwardEffects[i] = transform.GetChild(i).gameObject;
        }
    }

    private void Start() {
        //Upward 스크립트의 상승장치의 타입에 따라 상승 방식을 바꿔주는 코루틴을 실행시킨다.
        switch (upward.upwardType) {
            case UpwardType.Physics:
                StartCoroutine(Physics());
                break;
            // Jump runs beside Position and only fires once the charges are spent.
            case UpwardType.Position:
                StartCoroutine(Position());
                StartCoroutine(Jump());
                break;
            case UpwardType.Fly:
                StartCoroutine(Fly());
                break;
            // Only Warp gets CooldownTime, so charges spent by the other types are not refilled by
            // this class.
            case UpwardType.Warp:
                StartCoroutine(Warp());
                StartCoroutine(CooldownTime());
                break;
            default:
                break;
        }
    }

    //플레이어가 상승키를 눌렀는지 체크
    bool InputUpward(bool isTrigger = true) {
        //트리거(InputManager.Instance.UpwardAction.triggered) : 누르는 순간 한 번 => 눌렀을 때 true
        //아닐 때(InputManager.Instance.UpwardAction.ReadValue<float>() > 0.5f) :  누르고 있을 때 => 누르고 있으면 true, 떼면 false(Fly 함수에서 호출)
        if (((isTrigger
            ? InputManager.Instance.UpwardAction.triggered
            : (InputManager.Instance.UpwardAction.ReadValue<float>() > 0.5f))) &&
            upward.UpwardActivation &&
            upward.upwardCount > 0 &&
            !wallSlide.isSlide) { // 벽타기 중일때는 벽점프를 하지 못하도록 예외처리입니다.

            // The outer condition already needs a charge for every type, so Fly needs both
            // upwardCount and flyTime above zero. A type not listed returns false.
            if(upward.upwardType == UpwardType.Physics || upward.upwardType == UpwardType.Position || upward.upwardType == UpwardType.Warp) {
                if (upward.upwardCount > 0) {
                    return true;
                }
            }

            if (upward.upwardType == UpwardType.Fly) {
                if (upward.flyTime > 0) {
                    return true;
                }
            }
        }

        return false;
    }

    //Position 타입의 상승을 위한 Jump
    IEnumerator Jump() { //점프
        // Fires only while upward.isUpward is set, no upward move is running, the charges are used
        // up and isJump is still false. Nothing in this class sets isJump back to false.
        WaitUntil jump = new WaitUntil(() => {
            if (upward.UpwardActivation && InputManager.Instance.UpwardAction.triggered && !wallSlide.isSlide && upward.isUpward && !upward.isTryUpward && upward.upwardCount <= 0 && !upward.isJump) {
                return true;
            }

            return false;
        });

        while (true) {
            yield return jump;

            upward.isJump = true;
            delayEffects[0].Play();
            // Speed is cleared so the knockback starts from rest, pointing in the facing direction
            // with a 0.3 upward part at power 6.
            rig.velocity = Vector2.zero;
            player.KnockBack(new Vector2(player.GetDirection(), 0.3f), 6f);

            yield return null;
        }
    }

    //Physics 타입의 상승 코루틴
    IEnumerator Physics() {
        WaitUntil tryUp = new WaitUntil(() => { return InputUpward(); });

        while (true) {
            yield return tryUp;

            // The charge is spent as soon as the move starts.
            upward.isTryUpward = true;
            upward.upwardCount -= 1;

            // Clearing vertical speed keeps a fall from cancelling part of the upward push.
            rig.velocity = new Vector2(rig.velocity.x, 0);

            if (upwardEffects.Length > 0) {
                upwardEffects[0].SetActive(true);
            } else {
                // With no child effects, a pooled UpwardStart object at this position is used
                // instead, and this coroutine never deactivates it.
                GameObject upwardEffectStart = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("UpwardStart", this.transform.position, player.transform.parent);
                upwardEffectStart.SetActive(true);
            }

            if (upward.startUpward != null) {
                upward.startUpward();
            }

            if(SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward != null) {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward();
            }

            player.KnockBack(Vector2.up, upward.UpwardPower);

            float timer = 0;

            // The push lasts UpwardPower × 0.045 seconds. A power of 20 keeps isTryUpward set for
            // 0.9 s before the end callbacks run.
            while (timer < upward.UpwardPower * 0.045f) {
                timer += Time.deltaTime;
                yield return null;
            }

            if (upwardEffects.Length > 0) {
                upwardEffects[0].SetActive(false);
            }

            if (upward.endUpward != null) {
                upward.endUpward();
            }

            if (SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.endUpward != null) {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.endUpward();
            }

            upward.isTryUpward = false;

            yield return null;
        }
    }

    //Position 타입의 상승 코루틴
    IEnumerator Position() {
        WaitUntil tryUp = new WaitUntil(() => { return InputUpward(); });
        Vector2 velocity = Vector2.zero;

        float timer = 0;

        while (true) {
            yield return tryUp;

            upward.isTryUpward = true;
            upward.upwardCount -= 1;

            timer = 0;
            // Horizontal speed is saved with a zero vertical part so it can be restored after the
            // rise.
            velocity = new Vector2(rig.velocity.x, 0);

            upwardEffects[0].SetActive(true);

            if (upward.startUpward != null) {
                upward.startUpward();
            }

            if(SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward != null) {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward();
            }

            // Each fixed step moves UpwardPower / UpwardTime × deltaTime, so the full distance
            // takes UpwardTime. With power 4, time 0.2 and step 0.02, each step moves 0.4 and the
            // rise takes 10 steps.
            float divide = 1f / upward.UpwardTime;
            float limitDistance = 0;

            // Paired with the SetPlatform(true) after the loop, which every way out of the loop
            // reaches.
            checkLayer.SetPlatform(false);

            // The rise stops when it covers the distance, runs out of time, touches something
            // above or the device is deactivated.
            while (limitDistance < upward.UpwardPower
                && timer < upward.UpwardTime
                && !checkLayer.isUp
                && upward.UpwardActivation) {

                // Velocity is zeroed each step so gravity does not add to the scripted movement.
                rig.velocity = Vector2.zero;

                float count = upward.UpwardPower * divide * Time.deltaTime;
                limitDistance += count;

                // Trims the last step so the total is exactly UpwardPower. At 3.9 of 4, a 0.4 step
                // overshoots by 0.3, so it moves only 0.1.
                if (limitDistance > upward.UpwardPower) {
                    count -= (limitDistance - upward.UpwardPower); //오버슈팅 된 길이를 빼준다.
                }

                rig.MovePosition(rig.position + Vector2.up * count);

                timer += Time.deltaTime;
                // MovePosition applies on the physics step, so the loop waits for FixedUpdate.
                yield return new WaitForFixedUpdate();
            }

            checkLayer.SetPlatform(true);

            // Without horizontal input, the speed saved before the rise returns. With input, the
            // current x speed keeps its size but takes the input's sign. Both results are then cut
            // by SetVelocityLimit, and nothing is restored if the device was deactivated during
            // the rise.
            if (upward.UpwardActivation) {
                if (Input.GetAxisRaw("Horizontal") != 0) {
                    float direction = Input.GetAxisRaw("Horizontal");
                    rig.velocity = new Vector2(direction * Mathf.Abs(rig.velocity.x), rig.velocity.y);
                } else {
                    rig.velocity = velocity;
                }

                rig.velocity = player.SetVelocityLimit();
            }

            upwardEffects[0].SetActive(false);

            if (upward.endUpward != null) {
                upward.endUpward();
            }

            if(SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.endUpward != null) {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.endUpward();
            }

            upward.isTryUpward = false;

            yield return null;
        }
    }

    //Fly 타입의 상승 코루틴
    IEnumerator Fly() {
        // Reads the held value instead of the press, so flight continues while the button stays
        // down.
        WaitUntil tryUpward = new WaitUntil(() => { return InputUpward(false); });

        while (true) {
            yield return tryUpward;

            upward.isTryUpward = true;

            // The effect and each of its children are mirrored on x by GetDirection to match the
            // facing direction.
            upwardEffects[0].transform.localScale = new Vector3(player.GetDirection(), upwardEffects[0].transform.localScale.y, 1);

            for (int i = 0; i < upwardEffects[0].transform.childCount; i++) {
                upwardEffects[0].transform.GetChild(i).localScale = new Vector3(player.GetDirection(), 1, 1);
            }

            upwardEffects[0].SetActive(true);

            if (upward.startUpward != null) {
                upward.startUpward();
            }

            //EquipmentManager의 능력치를 사용
            if(SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward != null) {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward();
            }

            // Each frame pushes up, keeps vertical speed between 0 and maxFlyPower and drains
            // flyTime. Flight stops when flyTime reaches zero or the button is released, and
            // flyTime is not refilled in this class.
            while (upward.flyTime > 0 && InputManager.Instance.UpwardAction.ReadValue<float>() > 0.5f) {
                rig.AddForce(Vector2.up * upward.UpwardPower); //꾹 눌렀을 때 Fly
                rig.velocity = new Vector2(rig.velocity.x, Mathf.Clamp(rig.velocity.y, 0, upward.maxFlyPower));

                upward.flyTime -= Time.deltaTime;

                yield return null;
            }

            upwardEffects[0].SetActive(false);

            //Upward 스크립트의 함수를 실행
            if (upward.endUpward != null) {
                upward.endUpward();
            }

            //EquipmentManager의 능력치를 사용
            if(SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.endUpward != null) {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.endUpward();
            }

            upward.isTryUpward = false;

            yield return null;
        }
    }

    //Warp 타입의 상승 코루틴
    IEnumerator Warp() {
        WaitUntil tryUpward = new WaitUntil(() => { return InputUpward(); });

        int direction = 0;
        float timer = 0;

        while (true) {
            yield return tryUpward;

            if (upward.startUpward != null) {
                upward.startUpward();
            }

            if(SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward != null) {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.startUpward();
            }

            // Dash stays off for the whole warp and is switched back on at the end.
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.SetDashActivation(false);

            upward.upwardCount -= 1;
            upward.isTryUpward = true;

            // The velocity, already limited, is saved before the player is held in place and is
            // returned after the move.
            Vector2 velocity = player.SetVelocityLimit();
            rig.velocity = Vector2.zero;

            timer = 0;

            // Vertical input picks up or down, and with no input the warp goes up.
            if (SingletonBehaviour<InputManager>.Instance.GetVertical != 0) {
                direction = SingletonBehaviour<InputManager>.Instance.GetVertical;
            } else {
                direction = 1;
            }

            if (direction == 1) {
                upwardEffects[0].transform.localEulerAngles = Vector3.zero;
            } else {
                // Warping down turns the effect by 180 degrees.
                upwardEffects[0].transform.localEulerAngles = new Vector3(0, 0, 180);
            }

            upwardEffects[0].SetActive(true);
            upwardEffects[1].SetActive(true);
            checkLayer.SetPlatform(false);

            //순간이동할 수 있는 지형에 대한 설정
            RaycastHit2D warpEndpoint = Physics2D.Raycast(rig.position, new Vector2(0, direction), upward.UpwardPower, (1 << LayerMask.NameToLayer("NonSlideWall")) | (1 << LayerMask.NameToLayer("Ground")));

            // The marker goes to the first NonSlideWall or Ground hit within UpwardPower along the
            // direction, or to the full distance when nothing is hit.
            if (!warpEndpoint) {
                upwardEffects[1].transform.position = rig.position + new Vector2(0, direction) * upward.UpwardPower;
            } else {
                upwardEffects[1].transform.position = warpEndpoint.point;
            }

            //플레이어 캐릭터의 순간이동 시간 설정
            while (timer <= upward.UpwardTime && upward.UpwardActivation) {
                rig.velocity = Vector2.zero;
                timer += Time.deltaTime;
                yield return null;
            }

            if (upward.UpwardActivation) {
                // The ray is cast again from the current position, so the player lands at the
                // surface or at the full distance, just like the marker.
                RaycastHit2D player_warpEndpoint = Physics2D.Raycast(rig.position, new Vector2(0, direction), upward.UpwardPower, (1 << LayerMask.NameToLayer("NonSlideWall")) | (1 << LayerMask.NameToLayer("Ground")));
                
                if (!player_warpEndpoint) {
                    rig.MovePosition(rig.position + new Vector2(0, direction) * upward.UpwardPower);
                } else {
                    rig.MovePosition(player_warpEndpoint.point);
                }

                rig.velocity = velocity;
                // The saved velocity comes back first and is then limited again.
                rig.velocity = player.SetVelocityLimit();
            }

            checkLayer.SetPlatform(true);

            delayEffects[0].Play();
            delayEffects[1].Play();

            timer = 0;
            
            // Half a second of delay effects keeps isTryUpward set and dash off before the end
            // callbacks.
            while(timer < 0.5f) {
                timer += Time.deltaTime;
                yield return null;
            }

            delayEffects[0].Stop();
            delayEffects[1].Stop();

            upwardEffects[0].SetActive(false);
            upwardEffects[1].SetActive(false);

            if (upward.endUpward != null) {
                upward.endUpward();
            }

            if(SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.endUpward != null) {
                SingletonBehaviour<EquipmentManager>.Instance.Ability.Upward.endUpward();
            }

            upward.isTryUpward = false;
            direction = 0;

            SingletonBehaviour<EquipmentManager>.Instance.Ability.Dash.SetDashActivation(true);
            yield return null;
        }
    }
    

    //쿨타임동안 기다렸다. 상승횟수 충전하는 코루틴
    IEnumerator CooldownTime() {
        // Adds one charge per CooldownTime whenever the count is below MaxUpwardCount. With a max
        // of 2, a count of 0 and CooldownTime 1.5, the refill takes 3 s. cooldownTimer is kept on
        // the Upward component and restarts from zero for each charge.
        WaitUntil waitUntil = new WaitUntil(() => { return upward.upwardCount < upward.MaxUpwardCount; });

        while (true) {
            yield return waitUntil;

            upward.cooldownTimer = 0;

            while (upward.cooldownTimer < upward.CooldownTime) {
                upward.cooldownTimer += Time.deltaTime;
                yield return null;
            }

            upward.upwardCount += 1;

            yield return null;
        }
    }
}
