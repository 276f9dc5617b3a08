using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Roaming agent that chases the player on sight and, on contact, shrinks the player and loads
/// GameOver unless the selected item is 42. Feeding it item 42 from within 8 units pauses it
/// instead.
/// </summary>
public class KottiScript : MonoBehaviour
{
    [Header("References")]
    public AILocationSelectorScript wanderer;
    public Transform wanderTarget;
    public GameControllerScript gc;

    [Header("Movement Settings")]
    public float visionRange = 40f;
    public float chaseSpeed = 35f; // Fast chase speed
    public float wanderSpeed = 15f; // Wander speed
    public float cooldownTime = 1f; // Cooldown to reduce point change intervals

    [Header("Shrink Settings")]
    public float shrinkSpeed = 0.2f; // Shrinking speed
    [Header("Audio")]
    public AudioClip touchSound; // The sound for touching the player
    public AudioClip eatSound; // The sound for when Kotti eats 42
    public AudioSource audioSource; // Audio source for sound playback

    private NavMeshAgent agent;
    private Transform player;
    private PlayerScript playerScript;

    private bool isTouchingPlayer = false;
    private bool isShrinking = false;
    private bool isEating = false; // Tracks when Kotti is eating
    private float shrinkTimer = 0f;
    private float eatTimer = 0f; // Timer for 55-second food pause

    private CanvasGroup blackScreen;
    private Vector3 originalPlayerScale;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        playerScript = player.GetComponent<PlayerScript>();
        originalPlayerScale = player.localScale;

        CreateBlackScreen();
        Wander();
    }

    void Update()
    {
        // The agent runs only while gc.spoopMode is set. With gc null, the agent state is left as
        // it is and feeding is never possible.
        if (gc != null)
        {
            if (gc.spoopMode)
            {
                if (!agent.enabled)
                {
                    agent.enabled = true;
                }
            }
            else
            {
                if (agent.enabled)
                {
                    agent.enabled = false;
                }
            }
            // The return stops the rest of this frame's logic from running on an object already
            // marked for destruction.
            if (gc.notebooks == 20)
            {
                DestroyOrDisableCharacter();
                return;
            }
        }

        // While eating, contact, movement and feeding are all skipped, so a second feed cannot
        // restart the 55 s timer.
        if (isEating)
        {
            HandleFoodMode();
            return;
        }

        if (isTouchingPlayer)
        {
            HandlePlayerTouchEffects();
        }
        else if (agent.enabled && !agent.isStopped && !isShrinking)
        {
            HandleMovement();
        }
        if (gc != null)
        {
            if (Input.GetMouseButtonDown(1) && gc.item[gc.itemSelected] == 42)
            {
                TryFeedKotti();
            }
        }
    }

    // Function to feed Kotti with the food item (42)
    void TryFeedKotti()
    {
        // Check if Kotti is near the player
        if (Vector3.Distance(transform.position, player.position) <= 8f)
        {
            // Start the food pause mode
            StartFoodMode();
            // The item is cleared only on a successful feed, so a click out of range keeps it.
            gc.ResetItem(); // Reset the item after feeding Kotti
            // Play the eating sound if assigned
            if (eatSound != null)
            {
                audioSource.PlayOneShot(eatSound);
            }
        }
    }

    // Function to handle food mode and timer countdown
    void HandleFoodMode()
    {
        // Movement already resumes after 3 s through EndFoodPause. For the other 52 s it roams at
        // chase speed but cannot chase or shrink the player.
        eatTimer -= Time.deltaTime;

        // After 55 seconds, continue wandering
        if (eatTimer <= 0f)
        {
            isEating = false;
            Wander(); // Resume wandering after eating
        }
    }

    // Function to handle movement logic (wandering or chasing)
    void HandleMovement()
    {
        RaycastHit hit;

        // If player is in view, chase the player
        if (Physics.Raycast(transform.position, (player.position - transform.position).normalized, out hit, visionRange))
        {
            if (hit.transform.CompareTag("Player"))
            {
                ChasePlayer();
                return;
            }
        }

        // Else, continue wandering
        if (!agent.pathPending && agent.remainingDistance < 1f)
        {
            Wander();
        }
    }

    // Function to handle the shrinking effect when touching the player
    void HandlePlayerTouchEffects()
    {
        // Check if the player touched by Kotti isn't holding item 42
        if (gc != null && gc.item[gc.itemSelected] != 42)
        {
            // isShrinking is never cleared here, so once started the sequence runs on to GameOver
            // even if contact ends.
            if (!isShrinking)
            {
                StartShrinking();  // Shrinking starts immediately
            }
        }

        // The isPlaying check stops the clip from restarting every frame during contact.
        if (!audioSource.isPlaying && touchSound != null && !isEating)
        {
            audioSource.PlayOneShot(touchSound);
        }
    }

    // Function to start the shrinking effect
    void StartShrinking()
    {
        isShrinking = true;
        shrinkTimer = 0f;

        if (playerScript != null)
        {
            // The player script is not re-enabled here; the scene load ends the sequence.
            playerScript.enabled = false; // Stop player movement
        }
    }

    // Function to start food mode (42 item)
    void StartFoodMode()
    {
        isEating = true;
        eatTimer = 55f; // 55 seconds of food pause
        agent.isStopped = true; // Stop movement immediately

        // Start a 3-second delay before Kotti resumes movement
        Invoke(nameof(EndFoodPause), 3f);
    }

    // Function to end the food pause and resume wandering at chase speed
    void EndFoodPause()
    {
        agent.isStopped = false; // Resume movement
        Wander(chaseSpeed);
    }

    void FixedUpdate()
    {
        // If Kotti is shrinking, slowly reduce the player's size over time
        if (isShrinking)
        {
            // Inside FixedUpdate, deltaTime is the fixed step. Timeline: 0–2 s the Y scale drops
            // by shrinkSpeed per second (0.2 gives 0.4 in total), 2–4 s it holds, 4–6 s the fade
            // runs (alpha 0.5 at 5 s), and after 6 s the scene loads.
            shrinkTimer += Time.deltaTime;

            if (shrinkTimer <= 2f) // Player visibly shrinks for 2 seconds
            {
                player.localScale -= Vector3.up * (shrinkSpeed * Time.deltaTime);
            }
            else if (shrinkTimer > 4f && shrinkTimer <= 6f) // Fade to black after shrinking stops
            {
                blackScreen.alpha = Mathf.Clamp01((shrinkTimer - 4f) / 2f);
            }
            else if (shrinkTimer > 6f) // Load Game Over scene
            {
                SceneManager.LoadScene("GameOver");
            }
        }
    }

    // Function to make Kotti chase the player
    void ChasePlayer()
    {
        agent.SetDestination(player.position);
        agent.speed = chaseSpeed; // Fast chase speed
    }

    // Wander function with speed parameter
    void Wander(float speed = -1f)
    {
        if (wanderer != null)
        {
            wanderer.GetNewTargetHallway();
        }
        // The position is read after GetNewTargetHallway, so any move that call makes to
        // wanderTarget is used.
        agent.SetDestination(wanderTarget.position);

        // If no speed is provided, use the default wanderSpeed
        agent.speed = speed < 0 ? wanderSpeed : speed;
    }

    // Creates a black screen for the fade effect
    void CreateBlackScreen()
    {
        // The canvas is built at runtime and the image stretches to full screen through zero
        // anchors and offsets. Alpha 0 keeps it invisible until the fade.
        GameObject canvas = new GameObject("BlackScreenCanvas");
        Canvas canvasComponent = canvas.AddComponent<Canvas>();
        canvasComponent.renderMode = RenderMode.ScreenSpaceOverlay;

        GameObject blackImage = new GameObject("BlackImage");
        blackImage.transform.SetParent(canvasComponent.transform);
        Image img = blackImage.AddComponent<Image>();
        img.color = Color.black;

        RectTransform rect = blackImage.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;

        blackScreen = blackImage.AddComponent<CanvasGroup>();
        blackScreen.alpha = 0f;
    }

    // Detect player collision
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isTouchingPlayer = true;
        }
    }

    // Detect when player stops touching Kotti
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isTouchingPlayer = false;
        }
    }

    void DestroyOrDisableCharacter()
    {
        Destroy(gameObject);
    }
}
