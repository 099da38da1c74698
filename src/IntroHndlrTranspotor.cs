using UnityEngine;

/// <summary>
/// Starts the intro once the player drops below this object and provides a grab call for the
/// animation.
/// </summary>
public class IntroHndlrTranspotor : MonoBehaviour
{
    [SerializeField]
    private Animator controller;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (UnionFactorRead.getPlayerPosition.y < transform.position.y)
        {
            controller.SetBool("isInArea", true);
            // Sets a low gravity every frame while the player stays below this object.
            UnionFactorRead.player.GetComponent<Rigidbody2D>().gravityScale = 0.05f;
        }
    }

    /// <summary>
    /// Grabs the player for 10 toward this transform; likely called from an animation event.
    /// </summary>
    public void CatchForIntro()
    {
        UnionFactorRead.player.transform.GetComponent<DebuffController>()
            .StartStrongCatch(10, transform);
    }
}
