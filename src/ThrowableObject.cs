/*
 * Lets the player pick this object up with E, carry it in front of the camera, and throw it with
 * the left mouse button. Picking up destroys the Rigidbody and disables the colliders. Throwing
 * re-parents the object, adds a fresh Rigidbody, re-enables the colliders and applies an impulse.
 * The static isHoldingObject flag is shared by all instances, so nothing else can be picked up
 * while one is held.
 */
using UnityEngine;

public class ThrowableObject : MonoBehaviour
{
    [Header("References")]
    public Transform player;
    public Camera playerCamera;
    
    [Header("Settings")]
    public float throwForce = 35f;
    public float pickupRange = 7f;
    public float pickupAngle = 45f;
    public Vector3 holdOffset = new Vector3(0.5f, -0.5f, 1.5f);
    public string playerTag = "Player";

    [Header("Debug")]
    public bool isPickedUp = false;
    public static bool isHoldingObject = false;
    private Collider[] objectColliders;
    private Transform originalParent;
    private Rigidbody rb;

    void Start()
    {
        // Colliders are gathered once here, so colliders added later are not toggled.
        objectColliders = GetComponentsInChildren<Collider>();
        originalParent = transform.parent;

        // Find player automatically if not assigned
        if (player == null)
        {
            // If nothing carries playerTag, player stays null and Update returns early every
            // frame.
            GameObject playerObj = GameObject.FindGameObjectWithTag(playerTag);
            if (playerObj != null)
            {
                player = playerObj.transform;
            }
        }

        // Find camera if not assigned
        if (playerCamera == null && player != null)
        {
            playerCamera = player.GetComponentInChildren<Camera>();
        }
    }

    void Update()
    {
        if (player == null || playerCamera == null) return;

        if (!isHoldingObject && Input.GetKeyDown(KeyCode.E))
        {
            TryPickupObject();
        }

        // The throw is checked before the held-position update, so a thrown object is not snapped
        // back to the camera in the same frame.
        if (isPickedUp && Input.GetMouseButtonDown(0))
        {
            ThrowObject();
        }

        if (isPickedUp)
        {
            UpdateHeldPosition();
        }
    }

    void TryPickupObject()
    {
        // Both tests must pass. The object must be within pickupRange of the player and within
        // pickupAngle of the camera's forward; at the default 45, an object 60 degrees off centre
        // is ignored.
        if (Vector3.Distance(transform.position, player.position) > pickupRange) return;

        Vector3 directionToObject = (transform.position - playerCamera.transform.position).normalized;
        if (Vector3.Angle(playerCamera.transform.forward, directionToObject) > pickupAngle) return;

        PickUpObject();
    }

    void PickUpObject()
    {
        isPickedUp = true;
        isHoldingObject = true;

        // Disable physics properly
        rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            // Destroying the Rigidbody means ThrowObject must add a new one, which starts with
            // default settings.
            Destroy(rb);
        }

        foreach (Collider col in objectColliders)
        {
            col.enabled = false;
        }

        // Parent to the camera while held
        transform.SetParent(playerCamera.transform);
    }

    void UpdateHeldPosition()
    {
        // Dynamically update position based on camera movement
        Vector3 targetPosition = playerCamera.transform.position + 
                                 playerCamera.transform.right * holdOffset.x + 
                                 playerCamera.transform.up * holdOffset.y + 
                                 playerCamera.transform.forward * holdOffset.z;

        // The offset is applied along the camera's own axes, so (0.5, -0.5, 1.5) places the object
        // right of, below and ahead of the view.
        transform.position = targetPosition;
        transform.rotation = playerCamera.transform.rotation; // Keep rotation aligned with camera
    }

    void ThrowObject()
    {
        isPickedUp = false;
        isHoldingObject = false;
        
        // Restore original parent
        transform.SetParent(originalParent);

        // Re-enable physics
        rb = gameObject.AddComponent<Rigidbody>();
        rb.interpolation = RigidbodyInterpolation.Interpolate;

        foreach (Collider col in objectColliders)
        {
            col.enabled = true;
        }

        // Apply throw force
        if (playerCamera != null)
        {
            rb.AddForce(playerCamera.transform.forward * throwForce, ForceMode.Impulse);
        }

        // Every throw renames the object.
        gameObject.name = "AntiProPigObject";
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // Shows the pickup range around the object in the editor.
        Gizmos.DrawWireSphere(transform.position, pickupRange);
    }
}
