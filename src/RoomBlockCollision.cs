/*
 * The first time the player enters this trigger, it tells the room to close its blocked doors;
 * later entries are ignored.
 */
using UnityEngine;

public class RoomBlockCollision : MonoBehaviour
{
    [SerializeField] private RoomController roomController;
    private bool isActivate;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && !isActivate)
        {
            isActivate = true;
            roomController.EnableBlockedDoor(false);
        }
    }
}
