/*
 * Turns the shield each frame in the mode set in the inspector. Start launches one endless
 * coroutine: SwitchSides flips the shield to follow the player's facing, and MouseAngle aims it at
 * the cursor. None starts no coroutine, so the rotation is left alone.
 */
using System.Collections;
using UnityEngine;

public class ShieldControl : MonoBehaviour
{
    [SerializeField] private ControlType controlType;

    private Player player;

    private Transform playerImg;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        playerImg = GameObject.FindWithTag("Player").transform.GetChild(0);
    }

    private void Start()
    {
        if(controlType == ControlType.SwitchSides)
        {
            StartCoroutine(SwitchSides());
        }
        
        else if(controlType == ControlType.MouseAngle)
        {
            StartCoroutine(MouseAngle());
        }
    }

    private IEnumerator SwitchSides()
    {
        while (true)
        {
            // Facing -1 gives 0°; any other facing turns the shield 180° about z.
            if (player.GetDirection() == -1)
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            else
            {
                transform.localEulerAngles = new Vector3(0, 0, -180);
            }

            yield return null;
        }
    }

    private IEnumerator MouseAngle()
    {
        while (true)
        {
            if (Camera.main != null)
            {
                float angle;

                Vector2 playerPos = transform.position;
                // The added z of 17 is the depth passed to ScreenToWorldPoint. Atan2 then gives
                // the angle from the shield to the cursor, so a cursor straight above yields 90°.
                Vector2 mouseInput = Camera.main.ScreenToWorldPoint(InputManager.Instance.MousePosition + new Vector3(0, 0, 17));
                angle = ((Mathf.Atan2(mouseInput.y - playerPos.y, mouseInput.x - playerPos.x)) * Mathf.Rad2Deg);

                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }

            yield return null;
        }
    }

    private enum ControlType
    {
        None,
        SwitchSides,
        MouseAngle
    }
}
