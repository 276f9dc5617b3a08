using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPhysicsScript : MonoBehaviour
{
    public string playerName = "Player";

    public float AddSpeed;

    private GameObject player;
    private Vector3 originalScale;
    private Vector3 crouchedScale;
    private PlayerScript playerScript;
    private bool isCrouching = false;
    private float currentSpeed = 0f;
    private CharacterController characterController;
    private bool isJumping = false;
    private bool isGrounded = false;
    private float transitionSpeed = 5f;
    private float acceleration = 10f;
    private float deceleration = 10f;
    private float defaultWalkSpeed = 10f;
    private float defaultRunSpeed = 24f;
    private float jumpStartTime;
    private float jumpForce = 10f;
    private float jumpDuration = 0.2f;

    public float Power;

    public PlayerScript ps;

    private float fallMultiplier = 3f;
    private float lowJumpMultiplier = 2f;
    private float gravityMultiplier = 1f;

    public float Timer;

    private Rigidbody rb;

    // Added ButtonPressHandler reference
    private ButtonPressHandler buttonPressHandler;

    // Reference to the input field and button for speed
    private InputField speedInputField;
    private Button applySpeedButton;

    void Start()
    {
        InitializePlayer();

        // Find the ButtonPressHandler script
        buttonPressHandler = FindObjectOfType<ButtonPressHandler>();

        // Get references to the input field and button components
        speedInputField = GameObject.Find("SpeedInputField")?.GetComponent<InputField>();
        applySpeedButton = GameObject.Find("ApplySpeedButton")?.GetComponent<Button>();

        // Add a listener to the button click event
        if (applySpeedButton != null)
        {
            // The listener is added once in Start, so the button has no effect if it is not in the
            // scene then.
            applySpeedButton.onClick.AddListener(OnApplySpeedButtonPressed);
        }
        else
        {
            Debug.LogWarning("ApplySpeedButton not found in the scene.");
        }

        // ps and playerScript both come from the GameObject named playerName. Speeds in
        // HandleCrouch go through playerScript, while stamina and the speed button go through ps.
        FindPlayerScript(); // Find and assign the PlayerScript reference
    }
    private void FindPlayerScript()
    {
        // Find and assign the PlayerScript component from the player GameObject
        player = GameObject.Find(playerName);
        if (player != null)
        {
            ps = player.GetComponent<PlayerScript>();
            if (ps == null)
            {
                Debug.LogWarning("PlayerScript component not found on the player GameObject.");
                return;
            }
        }
        else
        {
            Debug.LogWarning("Player GameObject not found.");
        }
    }

    void Update()
    {
        HandleCrouch();
        HandleMovement();
        // Order matters. HandleCrouch sets this frame's speeds before HandleMovement reads them.
        // HandleJump clamps stamina to 100, but the regeneration below runs after that clamp, so
        // stamina can sit just above 100 until the next frame.
        HandleJump();

        // Regenerate stamina when not moving
        if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.D))
        {
            if (ps.stamina < 100)
            {
                // Adjust the rate of stamina regeneration as needed
                ps.stamina += 5f * Time.deltaTime;
                
            }
        }
        
    }

    void InitializePlayer()
    {
        // Find the player GameObject
        player = GameObject.Find(playerName);

        if (player != null)
        {
            // Save the original scale of the player
            originalScale = player.transform.localScale;

            // Define the scale of the player when crouched (adjust as needed)
            crouchedScale = new Vector3(originalScale.x, originalScale.y / 2f, originalScale.z);

            // Find the PlayerScript component from the player GameObject
            playerScript = player.GetComponent<PlayerScript>();

            // Find the CharacterController component from the player GameObject
            characterController = player.GetComponent<CharacterController>();
            
            rb = player.GetComponent<Rigidbody>();

            // Returning here leaves the default speeds unset on playerScript.
            if (playerScript == null || characterController == null || rb == null)
            {
                Debug.LogError("PlayerScript, CharacterController, or Rigidbody component not found on Player GameObject!");
                return;
            }

            // Set the player's default speeds
            playerScript.walkSpeed = defaultWalkSpeed;
            playerScript.runSpeed = defaultRunSpeed;
        }
        else
        {
            Debug.LogError("Player GameObject not found!");
        }
    }

    void HandleCrouch()
    {
        if (player != null)
        {
            // Check if the left control button is pressed
            if (Input.GetKey(KeyCode.LeftControl))
            {
                if (!ps.jumpRope)
                {
                    isCrouching = true;
                }
                
            }
            else if (Input.GetKeyUp(KeyCode.LeftControl))
            {
                isCrouching = false;
            }

            // Time-based transition to crouched posture
            if (isCrouching)
            {
                // The lerp factor is deltaTime * 5, about 0.083 per frame at 60 fps, so the scale
                // approaches the target gradually rather than snapping.
                player.transform.localScale = Vector3.Lerp(player.transform.localScale, crouchedScale, Time.deltaTime * transitionSpeed);
            }
            else
            {
                player.transform.localScale = Vector3.Lerp(player.transform.localScale, originalScale, Time.deltaTime * transitionSpeed);
            }

            // Adjust player speed when crouched
            if (isCrouching)
            {
                // Speeds are reassigned every frame from the defaults, which the speed button
                // raises, so crouching gives walk 5 and run 12, and standing gives walk 10 and run 24.
                playerScript.walkSpeed = defaultWalkSpeed / 2f; 
                playerScript.runSpeed = defaultRunSpeed / 2f; 
            }
            else
            {
                playerScript.walkSpeed = defaultWalkSpeed;
                playerScript.runSpeed = defaultRunSpeed;
            }

            // Adjust stamina when crouched and moving
            if (isCrouching)
            {
                if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
                {
                    // Reduce the player's stamina continuously when crouched and moving
                    if (ps.stamina < 100)
                    {
                        // Adjust the rate of stamina reduction as needed
                        ps.stamina -= 2f * Time.deltaTime;
                        
                    }
                }
            }

            // Increase stamina when not moving and not crouching
            if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.D) && !isCrouching)
            {
                if (ps.stamina < 100)
                {
                    // Adjust the rate of stamina regeneration as needed
                    ps.stamina += 2f * Time.deltaTime;
                    
                }
            }

            // Increase stamina when not moving and crouching
            if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.D) && isCrouching)
            {
                if (ps.stamina < 100)
                {
                    // Adjust the rate of stamina regeneration as needed
                    ps.stamina += 5f * Time.deltaTime;
                    
                }
            }


        }
    }
    void HandleMovement()
    {
        if (player != null)
        {
            float targetSpeed = 0f;
            Vector3 moveDirection = Vector3.zero;

            float wasd = Input.GetAxisRaw("Air");

            if (wasd > 0)
            {
                if (Input.GetKey(KeyCode.W))
                {
                    moveDirection += transform.forward;
                    targetSpeed = playerScript.walkSpeed;
                }
                if (Input.GetKey(KeyCode.S))
                {
                    moveDirection -= transform.forward;
                    targetSpeed = playerScript.walkSpeed;
                }
                if (Input.GetKey(KeyCode.D))
                {
                    moveDirection += transform.right;
                    targetSpeed = playerScript.walkSpeed;
                }
                if (Input.GetKey(KeyCode.A))
                {
                    moveDirection -= transform.right;
                    targetSpeed = playerScript.walkSpeed;
                }
                else
                {
                    if (Input.GetKey(KeyCode.W))
                    {
                        moveDirection += transform.forward;
                        // Standing, this gives walkSpeed, which is 10 with the defaults. While
                        // crouching, walkSpeed is already halved by HandleCrouch.
                        targetSpeed = playerScript.walkSpeed;
                    }
                    if (Input.GetKey(KeyCode.S))
                    {
                        moveDirection -= transform.forward;
                        targetSpeed = playerScript.walkSpeed;
                    }
                    if (Input.GetKey(KeyCode.D))
                    {
                        moveDirection += transform.right;
                        targetSpeed = playerScript.walkSpeed;
                    }
                    if (Input.GetKey(KeyCode.A))
                    {
                        moveDirection -= transform.right;
                        targetSpeed = playerScript.walkSpeed;
                    }
                }
            }

            // Normalizing keeps diagonal movement from being faster. Opposite keys cancel to zero,
            // which falls through to deceleration.
            moveDirection = moveDirection.normalized;
                

            // Gradually change the current speed based on acceleration and deceleration
            if (moveDirection.magnitude > 0f)
            {
                // Mathf.Lerp clamps its factor to 1, so a frame longer than 0.1 s jumps straight
                // to the target speed.
                currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, Time.deltaTime * acceleration);
            }
            else
            {
                currentSpeed = Mathf.Lerp(currentSpeed, 0f, Time.deltaTime * deceleration);
            }


            // Calculate the movement based on the current speed and direction
            Vector3 movement = moveDirection * currentSpeed * Time.deltaTime;

            // Apply the movement to the character controller
            characterController.Move(movement);


        }
    }
    
    void HandleJump()
    {
        if (ps.stamina < 100)
        {
            ps.stamina += 1f * Time.deltaTime;
        }
        if (ps.stamina > 100)
        {
            ps.stamina = 100;
        }


        
        // Grounded means any collider lies within 4.5 units straight below this object's position;
        // a jump can start only while that holds.
        isGrounded = Physics.Raycast(transform.position, Vector3.down, 4.5f);
        
        

        if (Input.GetKeyDown(KeyCode.Space) && isGrounded && ps.stamina > -1)
        {
            Power = 5f;
            StartCoroutine(Jump());
        }

        if (rb.velocity.y < 0)
        {
            // The multiplier eases toward 3 while falling and toward 2 while rising with Space
            // released. Otherwise it keeps its last value.
            gravityMultiplier = Mathf.Lerp(gravityMultiplier, fallMultiplier, Time.deltaTime * 2f);
        }
        else if (rb.velocity.y > 0 && !Input.GetKey(KeyCode.Space))
        {
            gravityMultiplier = Mathf.Lerp(gravityMultiplier, lowJumpMultiplier, Time.deltaTime * 2f);
        }

        if (!isCrouching)
        {
            // Adds (gravityMultiplier - 1) times gravity on top of the body's velocity, so a
            // multiplier of 1 adds nothing. With gravity at -9.81 and a multiplier of 3, this adds
            // about -19.6 per second.
            rb.velocity += Vector3.up * Physics.gravity.y * (gravityMultiplier - 1) * Time.deltaTime;
        }
        else
        {
            if (rb.velocity.y < 0)
            {
                // While crouched, downward velocity is cleared and the extra gravity is skipped.
                rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z); // Reset vertical velocity when falling while crouched
            }
        }
    }

    IEnumerator Jump()
    {
        if (ps.stamina > -1)
        {
            float elapsedTime = 0f;
            jumpStartTime = Time.time;

            // Add initial jump force
            rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
            rb.AddForce(Vector3.up * jumpForce, ForceMode.VelocityChange);
            
            // Stamina is charged only while Timer is exactly 0. Setting it to 1 stops further
            // charges until Timer is set back to 0.
            if (Timer == 0)
            {
                ps.stamina = ps.stamina -20;
                Timer = 1f;
            }

            // Adjust jump force over time
            while (elapsedTime < jumpDuration)
            {
                // t runs from 0 to 1 over jumpDuration, so the extra push fades from jumpForce to
                // 0. The first pass runs in the same frame as the initial force, with t at 0. Each
                // frame's change is scaled by its share of a fixed step, so at any frame rate the
                // passes add roughly 55 on top of the initial 10.
                float t = (Time.time - jumpStartTime) / jumpDuration;
                float newJumpForce = Mathf.Lerp(jumpForce, 0f, t);
                rb.AddForce(Vector3.up * newJumpForce * Time.deltaTime / Time.fixedDeltaTime, ForceMode.VelocityChange);

                elapsedTime += Time.deltaTime;
                yield return null;
            }
            
            isJumping = false;

            
            
           

        }
        
    }


    // Method to be called when the apply speed button is pressed
    void OnApplySpeedButtonPressed()
    {
        // Parse the input field text to a float value
        if (float.TryParse(speedInputField.text, out float speed))
        {
            if (ps != null)
            {
                // Add the specified speed to the walkSpeed and runSpeed of the PlayerScript
                AddSpeed = speed;
                ps.walkSpeed += speed;
                ps.runSpeed += speed;
            }
            else
            {
                Debug.LogWarning("PlayerScript is not assigned.");
            }
        }
        else
        {
            Debug.LogWarning("Invalid input. Please enter a valid number.");
        }

        defaultWalkSpeed += speed;
        defaultRunSpeed += speed;
    }
}
