/*
 * Finds the player object by name and, while LeftControl is held, eases its height scale toward
 * half and back when released. Crouching adds stamina in Update, and FixedUpdate halves walk and
 * run speeds on entering a crouch and doubles them on leaving. FixedUpdate also drains stamina
 * while the Forward or Strafe buttons are held.
 */
using UnityEngine;

public class PlayerHeightControlScript : MonoBehaviour
{
    public string playerName = "Player";
    private GameObject player;
    private Vector3 originalScale;
    private Vector3 crouchedScale;
    private float transitionSpeed = 5f;
    private PlayerScript playerScript;
    private bool isCrouching = false;
    /// <summary>
    /// Records whether the speeds are currently halved, so they are halved or doubled once per
    /// change of state and not every physics step.
    /// </summary>
    private bool speedsHalved = false;

    void Start()
    {
        player = GameObject.Find(playerName);
        if (player != null)
        {
            originalScale = player.transform.localScale;
            crouchedScale = new Vector3(originalScale.x, originalScale.y / 2, originalScale.z);
            playerScript = player.GetComponent<PlayerScript>();
            if (playerScript == null)
            {
                Debug.LogError("PlayerScript component not found on Player GameObject!");
            }
        }
        else
        {
            Debug.LogError("Player GameObject not found!");
        }
    }

    void Update()
    {
        if (player != null)
        {
            if (Input.GetKey(KeyCode.LeftControl))
            {
                isCrouching = true;
                // Adds 2 per second only while stamina is below 99, so one step can end slightly
                // above 99.
                if (playerScript.stamina < 99)
                {
                    playerScript.stamina += 2 * Time.deltaTime;
                }
            }
            else if (Input.GetKeyUp(KeyCode.LeftControl))
            {
                isCrouching = false;
            }

            if (isCrouching)
            {
                // Lerp by deltaTime × 5 covers a share of the remaining gap each frame, about 8%
                // at 60 fps, so the scale approaches its target gradually.
                player.transform.localScale = Vector3.Lerp(player.transform.localScale, crouchedScale, Time.deltaTime * transitionSpeed);
            }
            else
            {
                player.transform.localScale = Vector3.Lerp(player.transform.localScale, originalScale, Time.deltaTime * transitionSpeed);
            }
        }
    }

    void FixedUpdate()
    {
        if (playerScript != null)
        {
            if (isCrouching && !speedsHalved)
            {
                playerScript.walkSpeed /= 2;
                playerScript.runSpeed /= 2;
            }
            else if (!isCrouching && speedsHalved)
            {
                playerScript.walkSpeed *= 2;
                playerScript.runSpeed *= 2;
            }
            // Synced after the adjustment so the next step sees the speeds' actual state.
            speedsHalved = isCrouching;

            if (Input.GetButton("Forward") || Input.GetButton("Strafe"))
            {
                // Drains 4 per second, clamped at 0; crouching while moving gives a net loss of
                // about 2 per second.
                playerScript.stamina -= 4 * Time.fixedDeltaTime;
                if (playerScript.stamina < 0)
                {
                    playerScript.stamina = 0;
                }
            }
        }
    }
}
