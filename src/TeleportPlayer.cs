using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportPlayer : MonoBehaviour
{
    public GameObject player;  // Player GameObject
    public Camera playerCamera;  // Reference to the player's camera
    public float maxTeleportDistance = 1500f;  // Max distance for teleportation
    public float stopDistance = 0.75f;  // Distance from wall to stop

    private bool canTeleport = true;  // To prevent spamming teleportation
    public GameControllerScript gc;

    void Start()
    {
        maxTeleportDistance = 1500;
        // This needs an active object named exactly "Game Controller", because Find returns null
        // otherwise.
        gc = GameObject.Find("Game Controller").GetComponent<GameControllerScript>();
        if (gc == null)
        {
            Debug.LogError("GameControllerScript not found!");
        }
    }

    void Update()
    {
        // Check if the player pressed the right mouse button and can teleport
        if (Input.GetMouseButtonDown(1) && canTeleport && gc.item[gc.itemSelected] == 17)  // Right mouse button
        {
            // This only fires while the selected slot holds item 17. canTeleport stops a second
            // coroutine from overlapping.
            StartCoroutine(TeleportAfterDelay());
        }
    }

    // Coroutine to handle the teleportation after the 0.2 second delay
    private IEnumerator TeleportAfterDelay()
    {
        // The flag is cleared before the wait, so clicks during the delay and cooldown do nothing.
        // That allows at most one teleport per 0.7 seconds.
        canTeleport = false;  // Prevent spamming

        // Wait for the 0.2 second delay
        yield return new WaitForSeconds(0.2f);

        // The ray is read after the delay, so it follows where the camera faces at that moment.
        Vector3 rayOrigin = playerCamera.transform.position;  // Origin of the ray is the camera position
        Vector3 rayDirection = playerCamera.transform.forward;  // Forward direction of the camera

        // Create a ray to detect collisions
        RaycastHit hit;
        if (Physics.Raycast(rayOrigin, rayDirection, out hit, maxTeleportDistance))
        {
            Vector3 targetPosition = hit.point;  // Position where the raycast hit

            // Calculate direction to stop at 0.75 distance from the hit point
            Vector3 direction = (targetPosition - playerCamera.transform.position).normalized;

            // If the hit point is farther than the stop distance, pull the target back by it
            if (Vector3.Distance(playerCamera.transform.position, targetPosition) > stopDistance)
            {
                // For example, a wall hit 10 units away puts the player 9.25 units from the
                // camera. Hits within 0.75 units are used as they are.
                targetPosition -= direction * stopDistance;  // Stop 0.75 units from the hit point
            }

            // Teleport player to the adjusted target position
            player.transform.position = targetPosition;
            Debug.Log("Player teleported to: " + player.transform.position);
        }
        else
        {
            Debug.LogWarning("No valid target hit for teleportation.");
        }

        // Wait for 0.5 seconds before allowing teleportation again
        yield return new WaitForSeconds(0.5f);

        // A miss still waits out the cooldown.
        canTeleport = true;  // Allow teleportation again
    }
}
