/*
 * Controls one room: its blocked doors, second-floor moving platforms, up to two linked next
 * rooms, and closing the room for combat and reopening it. Reading a floor property also activates
 * that side's blocked door, and on second floors its moving platform. EnableBlockedDoor(false)
 * closes the active doors, starts spawners in the next rooms and deploys this room's mobs.
 * CheckMobManagerEnabled then waits for the mob manager to deactivate before reopening.
 */
using System.Collections;
using UnityEngine;

public class RoomController : MonoBehaviour
{
    /// <summary>
    /// Slot 0 takes the first room given to SetNextRoomController; every later call overwrites slot
    /// 1.
    /// </summary>
    [SerializeField] private RoomController[] nextRoomArray = new RoomController[2];

    // index
    private int m_LineLevel;
    private int m_hallLevel;
    private bool m_EndOfLine;
    private int m_FieldLevel;

    private bool isAddFirstNextRoom;

    [Header("Index")]
    [SerializeField] private int m_DecorationIndex;

    [Header("Floor Transform")]
    [SerializeField] private Transform left_Floor_One;
    [SerializeField] private Transform left_Floor_Two;
    [SerializeField] private Transform right_Floor_One;
    [SerializeField] private Transform right_Floor_Two;

    [Header("BlockedDoor Animator")]
    [SerializeField] private Animator blockedDoorLeftOne;
    [SerializeField] private Animator blockedDoorLeftTwo;
    [SerializeField] private Animator blockedDoorRightOne;
    [SerializeField] private Animator blockedDoorRightTwo;

    [Header("Floor Two MovingPlatform")]
    [SerializeField] private GameObject movingPlatformLeft;
    [SerializeField] private GameObject movingPlatformRight;

    [Header("Record")]
    [SerializeField] private GameObject recordObject;

    [Header("Door Transform")]
    public Transform doorTransform;
    private bool m_IsDoorActivated;

    [Header("Enemy")]
    public GameObject enemyObj;
    public MobLocalSpawnManager mobLocalSpawnManager;

    private AudioController doorOpenAudio;
    private AudioController doorCloseAudio;
    private AudioController roomAppearAudio;

    public int LineLevel { get => m_LineLevel; set => m_LineLevel = value; }
    public int HallLevel { get => m_hallLevel; set => m_hallLevel = value; }
    public bool EndOfLine { get => m_EndOfLine; set => m_EndOfLine = value; }
    public int FieldLevel { get => m_FieldLevel; set => m_FieldLevel = value; }
    public int DecorationIndex { get => m_DecorationIndex; set => m_DecorationIndex = value; }

    public Transform LeftFloor_One
    {
        get
        {
            // Callers that fetch a floor transform switch on that side's blocked door as a side
            // effect.
            ActivateBlockedDoor(0, true);
            return left_Floor_One;
        }
    }
    public Transform LeftFloor_Two
    {
        get
        {
            ActivateBlockedDoor(1, true);
            ActivateMovingPlatformLeft(true);
            return left_Floor_Two;
        }
    }
    public Transform RightFloor_One
    {
        get
        {
            ActivateBlockedDoor(2, true);
            return right_Floor_One;
        }
    }
    public Transform RightFloor_Two
    {
        get
        {
            ActivateBlockedDoor(3, true);
            ActivateMovingPlatformRight(true);
            return right_Floor_Two;
        }
    }
    public GameObject Record { get => recordObject; set => recordObject = value; }
    public bool IsDoorActivated { get => m_IsDoorActivated; set => m_IsDoorActivated = value; }
    public AudioController DoorOpenAudio { get => doorOpenAudio; set => doorOpenAudio = value; }
    public AudioController DoorCloseAudio { get => doorCloseAudio; set => doorCloseAudio = value; }
    public AudioController RoomAppearAudio { get => roomAppearAudio; set => roomAppearAudio = value; }

    public void SetNextRoomController(RoomController _room)
    {
        if (!isAddFirstNextRoom)
        {
            nextRoomArray[0] = _room;
            isAddFirstNextRoom = true;
        }

        else
            nextRoomArray[1] = _room;
    }

    /// <summary>
    /// Maps 0 to 3 onto left-one, left-two, right-one and right-two; other numbers do nothing, and
    /// unassigned animators are skipped.
    /// </summary>
    private void ActivateBlockedDoor(int _num, bool isActivate)
    {
        switch (_num)
        {
            case 0:
                if (blockedDoorLeftOne != null)
                    blockedDoorLeftOne.gameObject.SetActive(true);
                break;
            case 1:
                if (blockedDoorLeftTwo != null)
                    blockedDoorLeftTwo.gameObject.SetActive(true);
                break;
            case 2:
                if (blockedDoorRightOne != null)
                    blockedDoorRightOne.gameObject.SetActive(true);
                break;
            case 3:
                if (blockedDoorRightTwo != null)
                    blockedDoorRightTwo.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only doors whose objects are active get the IsOpen flag, so doors never handed out through a
    /// floor property stay untouched. Unlike ActivateBlockedDoor there are no null checks, so all
    /// four animators must be assigned.
    /// </summary>
    public void EnableBlockedDoor(bool isEnabled)
    {
        if (blockedDoorLeftOne.gameObject.activeSelf)
            blockedDoorLeftOne.SetBool("IsOpen", isEnabled);
        if (blockedDoorLeftTwo.gameObject.activeSelf)
            blockedDoorLeftTwo.SetBool("IsOpen", isEnabled);
        if (blockedDoorRightOne.gameObject.activeSelf)
            blockedDoorRightOne.SetBool("IsOpen", isEnabled);
        if (blockedDoorRightTwo.gameObject.activeSelf)
            blockedDoorRightTwo.SetBool("IsOpen", isEnabled);

        if (!isEnabled)
        {
            DoorCloseAudio.PlayAudio(true);
            // Next rooms start spawning the moment this room closes; empty slots are skipped.
            for (int i = 0; i < nextRoomArray.Length; i++)
            {
                if (nextRoomArray[i] != null)
                    nextRoomArray[i].mobLocalSpawnManager.RunAllSpawner();
            }
            mobLocalSpawnManager.DeployAllMobsOutside();
            // The coroutine later calls EnableBlockedDoor(true), which skips this branch, so the
            // close and reopen cycle does not repeat.
            StartCoroutine(CheckMobManagerEnabled());
        }
    }

    private void ActivateMovingPlatformRight(bool isActivate)
    {
        if (movingPlatformRight == null)
            return;

        movingPlatformRight.SetActive(isActivate);
    }

    private void ActivateMovingPlatformLeft(bool isActivate)
    {
        if (movingPlatformLeft == null)
            return;

        movingPlatformLeft.SetActive(isActivate);
    }

    private IEnumerator CheckMobManagerEnabled()
    {
        CustomWaitUntil waitUnyil = new CustomWaitUntil();
        // Resumes once the mob spawn manager's GameObject is inactive.
        CustomWaitUntil.AssighCondition(waitUnyil, () => !mobLocalSpawnManager.gameObject.activeSelf);

        yield return waitUnyil;

        // If the door has a child, that child is revealed with room text and the appear sound;
        // otherwise only the door-open sound plays. Both paths show the shutter text.
        if (doorTransform.childCount > 0)
        {
            SingletonBehaviour<UIManager>.Instance.notificationUI.RoomText();
            RoomAppearAudio.PlayAudio(true);
            doorTransform.GetChild(0).gameObject.SetActive(true);
        }

        else
            DoorOpenAudio.PlayAudio(true);

        SingletonBehaviour<UIManager>.Instance.notificationUI.ShutterText();

        // The record object is shown after reopening only if one is assigned.
        if (recordObject != null)
            recordObject.SetActive(true);
        EnableBlockedDoor(true);
    }
}
