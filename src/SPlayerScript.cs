using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// First-person controller that moves a Rigidbody. Input is read in Update and the body is moved in
/// FixedUpdate. A Rigidbody and a CapsuleCollider must be on the same object, because Start uses
/// both without a null check.
/// </summary>
public class SPlayerScript : MonoBehaviour
{
    [Header("Movement Settings")]
    public float walkSpeed = 4f;
    public float runSpeed = 7f;
    public float crouchSpeed = 2f;
    public float jumpForce = 6f;
    public float gravityMultiplier = 2f;

    [Header("Crouch Settings")]
    public float crouchHeight = 1f;  // Height when crouching
    private float standingHeight;    // Store initial height
    private bool isCrouching;        // To track if crouching

    [Header("Ground Detection")]
    public bool isGrounded;
    /// <summary>
    /// The ground check casts 0.3 + 0.1 = 0.4 units down from the pivot. The footstep surface ray
    /// casts 0.3 + 0.5 = 0.8 units.
    /// </summary>
    private float groundDistance = 0.3f;
    private string currentSurface = "Grass"; // Default surface
    private float stepRate = 0.5f; // Default stepRate for grass

    [Header("Audio Settings")]
    public AudioSource audioSource; // AudioSource component
    public AudioClip grassStep;     // Grass sound
    public AudioClip woodStep;      // Wood sound
    public AudioClip stoneStep;     // Stone sound
    private float stepTimer;        // Timer for footstep intervals

    [Header("Stamina Settings")]
    public float maxStamina = 100f;
    public float staminaDepletionRate = 10f; // Depletion rate per second
    public float staminaRegenRate = 5f;      // Regeneration rate per second when not moving

    public Slider staminaSlider; // Reference to the slider in the UI
    private float currentStamina;
    private bool isRunning = false; // For checking if the player is running

    private Rigidbody rb;
    private CapsuleCollider playerCollider;
    private Vector3 moveDirection;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true; // Prevent unwanted rotations

        playerCollider = GetComponent<CapsuleCollider>();
        standingHeight = playerCollider.height;  // Save initial height

        // Ensure audio source exists
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        currentStamina = maxStamina;

        if (staminaSlider != null)
        {
            staminaSlider.maxValue = maxStamina;
            staminaSlider.value = currentStamina;
        }

        // Don't lock the mouse initially
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    void Update()
    {
        HandleMouseLock();
        HandleMovementInput();
        HandleJumping();
        HandleCrouching();
        PlayFootstepSounds();  // Play footstep sounds based on surface
        UpdateStamina();
        // This runs last, so jumping and footsteps in this frame use the grounded state from the
        // previous frame.
        CheckGroundStatus();
    }

    void FixedUpdate()
    {
        ApplyMovement();
        ApplyGravity();
    }

    void HandleMouseLock()
    {
        // If the mouse isn't locked, lock it when the player presses movement keys
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D))
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        // Unlock the mouse when the player presses Q
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    void HandleMovementInput()
    {
        float moveX = Input.GetAxisRaw("Strafe");  // A and D keys
        float moveZ = Input.GetAxisRaw("Forward"); // W and S keys

        // Normalizing keeps diagonal input from being faster: (1, 0, 1) has length 1.414 and
        // becomes length 1.
        Vector3 input = new Vector3(moveX, 0f, moveZ).normalized;

        moveDirection = transform.TransformDirection(input);

        // Check if the player is running
        isRunning = Input.GetKey(KeyCode.LeftShift) && !isCrouching;
    }

    void ApplyMovement()
    {
        // If stamina is 0, force the player to walk at a reduced speed
        float currentSpeed = currentStamina <= 0 ? walkSpeed * 0.75f : (isCrouching ? crouchSpeed : (isRunning ? runSpeed : walkSpeed));
        // Converts speed to distance per physics step, e.g. 7 × 0.02 s = 0.14 units per step.
        Vector3 moveVelocity = moveDirection * currentSpeed * Time.fixedDeltaTime;
        rb.MovePosition(rb.position + moveVelocity);
    }

    void HandleJumping()
    {
        if (isGrounded && Input.GetKeyDown(KeyCode.Space))
        {
            rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
    }

    void ApplyGravity()
    {
        if (!isGrounded)
        {
            // Adds (gravityMultiplier - 1) × gravity while airborne. With the Rigidbody's own
            // gravity on, a multiplier of 2 adds 9.81 and gives 19.62 in total.
            rb.velocity += Vector3.up * Physics.gravity.y * (gravityMultiplier - 1) * Time.fixedDeltaTime;
        }
    }

    // Crouching logic
    void HandleCrouching()
    {
        // Crouch lasts only while Ctrl is held. The collider height changes but its center does
        // not.
        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            isCrouching = true;
            playerCollider.height = crouchHeight;  // Change height when crouching
        }
        else if (Input.GetKeyUp(KeyCode.LeftControl))
        {
            isCrouching = false;
            playerCollider.height = standingHeight;  // Return to original height
        }
    }

    // Footstep sound system
    void PlayFootstepSounds()
    {
        // Play footstep sounds only if moving on the ground
        if (isGrounded && moveDirection.magnitude > 0)
        {
            stepTimer += Time.deltaTime;

            // Adjust step rate based on whether the player is running or walking
            float adjustedStepRate = isRunning ? stepRate / 1.5f : stepRate; // Faster steps for running

            if (stepTimer >= adjustedStepRate)
            {
                // Check for the ground surface below the player
                AudioClip stepSound = GetSurfaceSound();

                if (stepSound != null)
                {
                    audioSource.PlayOneShot(stepSound);
                }
                // The timer resets even when no tagged surface was hit, so steps keep the same
                // pacing after silent ones.
                stepTimer = 0f;
            }
        }
    }

    AudioClip GetSurfaceSound()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, groundDistance + 0.5f))
        {
            // Check the tag of the surface (Must be set in Unity)
            if (hit.collider.CompareTag("Grass"))
            {
                return grassStep;
            }
            else if (hit.collider.CompareTag("Wood"))
            {
                return woodStep;
            }
            else if (hit.collider.CompareTag("Stone"))
            {
                return stoneStep;
            }
        }
        return null; // No sound if no surface detected
    }

    void UpdateStamina()
    {
        // Deplete stamina when running or crouching and moving
        if ((isRunning || isCrouching) && moveDirection.magnitude > 0)
        {
            currentStamina -= staminaDepletionRate * Time.deltaTime;
        }
        // Regenerate stamina when not moving
        else if (moveDirection.magnitude == 0)
        {
            currentStamina += staminaRegenRate * Time.deltaTime;
        }

        // Clamp the stamina value to ensure it doesn't exceed the max or fall below zero
        currentStamina = Mathf.Clamp(currentStamina, 0, maxStamina);

        // Update UI slider (bar)
        if (staminaSlider != null)
        {
            staminaSlider.value = currentStamina;
        }
    }

    void CheckGroundStatus()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, groundDistance + 0.1f))
        {
            if (hit.collider != null)
            {
                isGrounded = true;
            }
            else
            {
                isGrounded = false;
            }
        }
        else
        {
            isGrounded = false;
        }
    }
}
