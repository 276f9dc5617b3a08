/*
 * Lets the object named Player jump. Each frame a downward ray against groundLayer measures
 * distanceToGround, and jumping is allowed only when that is within groundCheckDistance. A Space
 * press then sets the Rigidbody's vertical velocity to jumpForce and keeps the horizontal
 * velocity.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float jumpForce = 10f;
    public LayerMask groundLayer;
    public float distanceToGround;
    public float groundCheckDistance = 0.6f;    
    public bool canJump;

    private Rigidbody rb;
    private GameObject player;
    void Start()
    {
        player = GameObject.Find("Player");

        if (player != null)
        {
            // rb is assigned only when Player is found. Update checks player first, so the jump
            // code never runs without it.
            rb = player.GetComponent<Rigidbody>();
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
            CheckGrounded();
            HandleJump();
        }
    }

    void CheckGrounded()
    {
        // Check what's below me
        RaycastHit hit;
        // The ray starts at the player's pivot, so the 0.6 threshold is measured from there. With
        // no ground below, the distance becomes Infinity and jumping is disabled.
        if (Physics.Raycast(player.transform.position, Vector3.down, out hit, Mathf.Infinity, groundLayer))
        {
            distanceToGround = hit.distance;

            canJump = distanceToGround <= groundCheckDistance;
        }
        else
        {
            distanceToGround = Mathf.Infinity;
            canJump = false;
        }
    }

    void HandleJump()
    {
        if (canJump && Input.GetKeyDown(KeyCode.Space))
        {
            // Velocity is set rather than added, so every jump starts with the same upward speed,
            // whatever the player's previous vertical motion.
            rb.velocity = new Vector3(rb.velocity.x, jumpForce, rb.velocity.z);
        }
    }
}
