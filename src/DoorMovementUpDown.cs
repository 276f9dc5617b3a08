using UnityEngine;
using System.Collections;

/// <summary>
/// Door that slides along its forward axis with no locks. NPCs open it automatically. The player
/// needs the move key, range and aim.
/// </summary>
public class DoorMovementUpDown : MonoBehaviour
{
    public float moveDistance = 0.349f; // Distance to move along the door's forward axis
    public float moveDuration = 1.0f; // Duration of the move
    public KeyCode moveKey = KeyCode.E; // Key to trigger the door move
    public float activationDistance = 3.0f; // Distance within which the player must be to trigger the door
    public float npcActivationDistance = 2.0f; // Distance within which NPCs must be to trigger the door
    public Transform player; // Assign this in the Inspector or find it dynamically
    public Camera mainCamera; // Assign this in the Inspector or find it dynamically
    public AudioClip doorOpenSound; // Door open sound
    public AudioClip doorCloseSound; // Door close sound

    private bool isMoving = false;
    private bool isDoorOpen = false;

    private AudioSource audioSource;

    void Start()
    {
        // Get the AudioSource component attached to the door
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (Input.GetKeyDown(moveKey) && !isMoving)
        {
            // An NPC in range lets the key work even with the player far away, but the camera must
            // still point at this door.
            if (IsPlayerInRange() || IsNPCInRange())
            {
                if (IsCameraPointingAtDoor())
                {
                    Debug.Log("Player or NPC in range, starting to move door.");
                    StartCoroutine(MoveDoor());
                }
            }
        }

        // Automatically open the door when NPCs are in range
        if (IsNPCInRange() && !isMoving && !isDoorOpen)
        {
            Debug.Log("NPC in range, starting to move door.");
            StartCoroutine(MoveDoor());
        }
    }

    private bool IsPlayerInRange()
    {
        // player must be assigned. The distance is measured from the door's pivot.
        return Vector3.Distance(transform.position, player.position) <= activationDistance;
    }

    private bool IsCameraPointingAtDoor()
    {
        // Only the first hit counts, so anything in front of the door blocks the aim check.
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        return Physics.Raycast(ray, out hit) && hit.transform == this.transform;
    }

    private bool IsNPCInRange()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, npcActivationDistance);
        foreach (var collider in colliders)
        {
            if (collider.CompareTag("NPC"))
            {
                Debug.Log("NPC detected in range.");
                return true;
            }
        }
        return false;
    }

    private IEnumerator MoveDoor()
    {
        isMoving = true;

        // Play door open sound
        if (doorOpenSound != null)
        {
            audioSource.PlayOneShot(doorOpenSound);
        }

        Vector3 startPosition = transform.position;
        Vector3 endPosition = startPosition + transform.forward * moveDistance;
        float elapsedTime = 0f;

        while (elapsedTime < moveDuration)
        {
            transform.position = Vector3.Lerp(startPosition, endPosition, elapsedTime / moveDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.position = endPosition;
        // The one-second hold keeps the door open at least that long, even if everyone left during
        // the slide.
        isDoorOpen = true;

        // Wait a second before checking if the player or NPCs are still in range
        yield return new WaitForSeconds(1f);

        // Wait until neither the player nor NPCs are within activation distance
        while (IsPlayerInRange() || IsNPCInRange())
        {
            yield return null;
        }

        // Play door close sound
        if (doorCloseSound != null)
        {
            audioSource.PlayOneShot(doorCloseSound);
        }

        // Move the door back to its original position
        startPosition = transform.position;
        // Returns from the current position by the same offset, which lands on the start only if
        // nothing moved the door while open.
        endPosition = startPosition - transform.forward * moveDistance;
        elapsedTime = 0f;

        while (elapsedTime < moveDuration)
        {
            transform.position = Vector3.Lerp(startPosition, endPosition, elapsedTime / moveDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.position = endPosition;
        isMoving = false;
        isDoorOpen = false;
    }
}
