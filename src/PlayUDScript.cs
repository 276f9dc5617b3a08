/*
 * Sets an animator's playback speed from the player's movement: 0.4 when idle, walkSpeed while
 * moving and runSpeed while Run is held.
 */
using UnityEngine;

public class PlayUDScript : MonoBehaviour
{
    public Animator animator;
    private PlayerScript playerScript;

    void Start()
    {
        playerScript = FindObjectOfType<PlayerScript>();
        animator.speed = 0.4f;
    }

    void Update()
    {
        float speed = 0.4f;

        if (Input.GetAxis("Forward") != 0 || Input.GetAxis("Strafe") != 0)
        {
            speed = playerScript.walkSpeed;

            // Run counts only when runSpeed is greater than walkSpeed. The result is clamped to 0
            // through 30.2, so a walkSpeed of 40 plays at 30.2.
            if (Input.GetAxisRaw("Run") > 0f && playerScript.runSpeed > playerScript.walkSpeed)
            {
                speed = playerScript.runSpeed;
            }
        }

        animator.speed = Mathf.Clamp(speed, 0, 30.2f);
    }
}
