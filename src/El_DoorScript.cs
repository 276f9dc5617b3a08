/*
 * Plays an Animator's Open trigger when the player presses E while aiming at this door's EL_Door
 * part within range, or when any NPC-tagged object is near, then fires Close after openDuration
 * seconds. Update runs both checks before the timer. OpenDoor ignores calls while the door is
 * open, so a waiting NPC does not extend the time; the door closes on schedule and reopens on the
 * next frame if the NPC is still there.
 */
using UnityEngine;

public class El_DoorScript : MonoBehaviour
{
    [Header("Settings")]
    public float openDuration = 2f;          // Time the door stays open
    public float npcTriggerRadius = 7f;       // Radius to detect NPCs
    /// <summary>
    /// The player must be strictly closer than this.
    /// </summary>
    public float playerTriggerDistance = 5f;  // Distance to detect player

    [Header("References")]
    public Animator doorAnimator;             // Assign via Inspector
    public Transform player;                  // Assign via Inspector
    public AudioSource doorAudio;
    public AudioClip openClip;
    public AudioClip closeClip;

    private float timer = 0f;
    private bool isOpen = false;

    void Update()
    {
        CheckForPlayerInput();
        CheckForNPCProximity();

        if (isOpen)
        {
            timer += Time.deltaTime;
            if (timer >= openDuration)
                CloseDoor();
        }
    }

    void CheckForPlayerInput()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out RaycastHit hit))
            {
                // Only an object named EL_Door that is this door or part of it opens it.
                if (hit.transform.name == "EL_Door" && hit.transform.GetComponentInParent<El_DoorScript>() == this && Vector3.Distance(player.position, transform.position) < playerTriggerDistance)
                {
                    OpenDoor();
                }
            }
        }
    }

    void CheckForNPCProximity()
    {
        // Searches every object tagged NPC on each frame and stops at the first one within range.
        GameObject[] npcs = GameObject.FindGameObjectsWithTag("NPC");
        foreach (GameObject npc in npcs)
        {
            if (Vector3.Distance(npc.transform.position, transform.position) <= npcTriggerRadius)
            {
                OpenDoor();
                return;
            }
        }
    }

    void OpenDoor()
    {
        if (isOpen) return;

        isOpen = true;
        // Starts the open-duration count from zero for this opening.
        timer = 0f;
        if (doorAnimator != null)
            doorAnimator.SetTrigger("Open");
        else
            Debug.LogError("Door Animator not assigned.");

        if (doorAudio != null && openClip != null)
            doorAudio.PlayOneShot(openClip);

        Debug.Log("Door opened.");
    }

    void CloseDoor()
    {
        if (!isOpen) return;

        isOpen = false;
        // Leaves the timer at zero so the next opening starts a full count.
        timer = 0f;
        if (doorAnimator != null)
            doorAnimator.SetTrigger("Close");
        else
            Debug.LogError("Door Animator not assigned.");

        if (doorAudio != null && closeClip != null)
            doorAudio.PlayOneShot(closeClip);

        Debug.Log("Door closed.");
    }
}
