/*
 * Each frame moves every configured target Transform either onto the player, which is found once
 * by the Player tag in Start, or onto the mouse cursor in world space.
 */
using System.Collections;
using UnityEngine;

// 마우스 위치 혹은 플레이어의 위치를 추적함.
public class FollowTarget : MonoBehaviour
{

    [SerializeField]
    FollowTargetGroup[] followTargetGroup;

    Transform playerTransform;

    private void Start()
    {
        playerTransform = GameObject.FindWithTag("Player").transform;
        
		StartCoroutine(Target());
    }

    IEnumerator Target()
    {
        while (true)
        {
            for (int i = 0; i < followTargetGroup.Length; i++)
            {
                // A group with both flags set follows the player.
                if (followTargetGroup[i].isFollowPlayer)
                    followTargetGroup[i].target.position = playerTransform.position;
                else if (followTargetGroup[i].isFollowMouse && Camera.main != null)
                {
                    Vector3 mousePosition = SingletonBehaviour<InputManager>.Instance.MousePosition;
                    // ScreenToWorldPoint takes z as the distance from the camera, so negating the
                    // camera's z puts the cursor on the z = 0 plane when the camera sits at
                    // negative z.
                    mousePosition = new Vector3(mousePosition.x, mousePosition.y, Camera.main.transform.position.z * -1f);
                    followTargetGroup[i].target.position = Camera.main.ScreenToWorldPoint(mousePosition);
                }
            }

            yield return null;
        }
    }
}

[System.Serializable]
public class FollowTargetGroup
{
    public bool isFollowPlayer;
    public bool isFollowMouse;
    public Transform target;
}
