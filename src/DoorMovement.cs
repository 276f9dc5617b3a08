/*
 * Slides a door along its local right axis to open it and back to close it. The player opens it
 * with a key press when near and aiming at it, and NPC-tagged colliders can open it automatically.
 * Update runs, each frame, a hold/cooldown cycle for an object named Silinda, lock countdowns,
 * item-based silencing and the key-press gates (key item, notebook count, lock time), then swaps
 * materials when the lock crosses zero. MoveDoor opens the door, waits until nobody is close and
 * then starts CloseDoor, with isMoving true from the start of opening until closing ends.
 * OnTriggerEnter can start KnockDownDoor, which blocks further key use through hasFallen and
 * finally destroys the object, while OnGUI draws the matching prompt.
 */
using UnityEngine;
using TMPro;
using UnityEngine.AI;

public class DoorMovement : MonoBehaviour
{
    /// <summary>
    /// MoveDoor adds this along transform.right and CloseDoor subtracts it, so the door returns to
    /// its start only if its rotation has not changed in between.
    /// </summary>
    public float moveDistance = 0.349f; // Distance to move along the door's right axis
    /// <summary>
    /// Closing always takes this long; opening takes a third of it (1.0 gives about 0.33 s) when an
    /// NPC opens the door while LockedFor is above zero.
    /// </summary>
    public float moveDuration = 1.0f; // Duration of the move
    public KeyCode moveKey = KeyCode.E; // Key to trigger the door move
    /// <summary>
    /// Start adds 0.5 once, so the default 3.0 becomes 3.5 for IsPlayerInRange, MoveDoor's
    /// keep-open loop and the GUI prompt.
    /// </summary>
    public float activationDistance = 3.0f; // Distance within which the player must be to trigger the door
    /// <summary>
    /// Also used plus 1.0 by AreNPCsCloseEnoughToKeepDoorOpen, so the default 2.0 keeps an open
    /// door open for NPCs up to 3.0 away.
    /// </summary>
    public float npcActivationDistance = 2.0f; // Distance within which NPCs must be to trigger the door
    public float autoCloseDistance = 5.0f;

    /// <summary>
    /// On principal doors Update overwrites this each frame from LockedFor; on other doors it makes
    /// the key press need item 3, or item 41 with TutorialKey.
    /// </summary>
    public bool RequiredKey = false;
    public Transform player; // Assign this in the Inspector or find it dynamically
    public Camera mainCamera; // Assign this in the Inspector or find it dynamically
    public AudioClip doorOpenSound; // Door open sound
    public AudioClip doorCloseSound; // Door close sound

    public AudioClip DoorBreaking;
    public AudioClip Inactive;
    /// <summary>
    /// Caps failed Phonty lookups across all runs of FindPhontyCoroutine, because retryCount is
    /// never reset.
    /// </summary>
    private const int maxRetries = 3;
    /// <summary>
    /// Reduced by one frame's delta time on each qualifying key press at a principal door, whose
    /// notebook branch opens only once this is below 0.2.
    /// </summary>
    public float Timer;
    public bool FinalChase;
    private int retryCount = 0;
    /// <summary>
    /// Stays true from the start of MoveDoor until CloseDoor finishes, so a second move cannot
    /// start mid-animation.
    /// </summary>
    private bool isMoving = false;
    private bool isDoorOpen = false;
    public bool NotebookRequirements;
    /// <summary>
    /// Counts down only while silindaIsWaiting, and MoveDoor sets it to zero whenever it runs.
    /// </summary>
    public float silindaWaitTimer;
    private float silindaWaitDuration;
    private bool silindaIsWaiting;
    /// <summary>
    /// Seconds during which Update neither scans for nor holds Silinda again.
    /// </summary>
    private float silindaCooldown;

    /// <summary>
    /// Principal doors copy door.lockTime into LockedFor every frame and take the separate
    /// key-press branch in Update.
    /// </summary>
    public bool isPrincipals;

    /// <summary>
    /// Compared with gc.notebooks; the door refuses the key press while the count is lower.
    /// </summary>
    public float OpenAtNotebooks;
    /// <summary>
    /// Seconds of lock left, counted down in Update; crossing zero either way swaps the material.
    /// </summary>
    public float LockedFor;

    public DoorScript door;

    public GameControllerScript gc;
    private AudioSource audioSource;
    /// <summary>
    /// Once set, nothing in this class clears it, so both open and close sounds stay muted for the
    /// rest of the door's life.
    /// </summary>
    private bool isSprayedSilent = false; // Tracks if the door sound is currently silenced


    public Material LockedDoorMaterial; // Material for locked state
    public Material UnlockedDoorMaterial; // Material for unlocked state
    private Renderer doorRenderer; // To access the door's renderer
    private Material originalMaterial; // To store the original material
    /// <summary>
    /// Set at the start of KnockDownDoor so repeated trigger entries start only one knock-down and
    /// the key no longer works.
    /// </summary>
    private bool hasFallen = false;

    /// <summary>
    /// Only checked for null, to decide whether Update starts another search.
    /// </summary>
    private GameObject phonty;

    private Rigidbody rb;
    private Collider doorCollider;

    /// <summary>
    /// Grows with time in Update; once past 5 it can start a Phonty search and is reset to 0.
    /// </summary>
    private float clock;

    public bool THE;

    public bool Ending = false;
    /// <summary>
    /// Set by the trigger callbacks; while true it stands in for both the distance check and the
    /// aiming check on a key press.
    /// </summary>
    private bool playerTouching = false;
    /// <summary>
    /// Prevents Update from starting a second search while one is still waiting.
    /// </summary>
    private bool isFindingPhonty = false;

    public bool TutorialKey;

    void Start()
    {
        // Get the Renderer component attached to the door
        doorRenderer = GetComponent<Renderer>();

        // Check if the renderer is not null and save the original material
        if (doorRenderer != null)
        {
            originalMaterial = doorRenderer.material;
        }

        // Applies the locked or unlocked material for the inspector value of LockedFor before the
        // first frame.
        UpdateDoorMaterial();

        activationDistance += 0.5f; // Increase activation distance by 0.5

        // If no controller exists, Start stops here, so audioSource, phonty, rb and doorCollider
        // stay unassigned and Timer keeps its inspector value.
        gc = GameObject.FindObjectOfType<GameControllerScript>(); // Or however you obtain it

        if (gc == null)
        {
            Debug.LogError("GameControllerScript not found in the scene.");
            return;
        }

        audioSource = GetComponent<AudioSource>();

        // A null result here lets Update retry the lookup later through FindPhontyCoroutine.
        phonty = GameObject.Find("Phonty");

        // Get the Rigidbody and Collider components
        rb = GetComponent<Rigidbody>();
        doorCollider = GetComponent<Collider>();

        // Keep the Rigidbody kinematic until the door is knocked down
        if (rb != null)
        {
            rb.isKinematic = true;
        }

        if (FinalChase)
        {
            // Puts Timer well above the 0.2 threshold used by the principal-door branch.
            Timer = 19f;
        }
    }

    void Update()
    {
        // The Silinda logic has three exclusive states: holding her while the wait timer runs,
        // cooling down afterwards, or scanning for her when neither applies.
        if (silindaIsWaiting)
        {
            silindaWaitTimer -= Time.deltaTime;
            if (silindaWaitTimer <= 0f)
            {
                // When the wait ends, only a Silinda still within 5 units gets her agent back and
                // the door opened, unless it is open or moving already. If she has left, waiting ends
                // without a cooldown.
                foreach (Collider collider in Physics.OverlapSphere(transform.position, 5f))
                {
                    if (collider.name == "Silinda")
                    {
                        NavMeshAgent navMeshAgent = collider.GetComponent<NavMeshAgent>();
                        if (navMeshAgent != null && !navMeshAgent.enabled)
                        {
                            navMeshAgent.enabled = true;
                        }
                        if (!isMoving && !isDoorOpen)
                        {
                            StartCoroutine(MoveDoor(true));
                        }
                        silindaCooldown = 20f; // Reset cooldown
                        break;
                    }
                }
                // Waiting ends whether or not she was found, so if she left, scanning resumes on
                // the next frame with no cooldown.
                silindaIsWaiting = false;
            }
        }
        else if (silindaCooldown > 0f)
        {
            silindaCooldown -= Time.deltaTime;
        }
        else
        {
            // Scans a fixed 5-unit sphere for a collider named exactly Silinda and ignores tags.
            foreach (Collider collider in Physics.OverlapSphere(transform.position, 5f))
            {
                if (collider.name == "Silinda")
                {
                    float difficulty = gc.difficulty;
                    int notebooks = gc.notebooks;
                    // She is held only below a notebook count set by difficulty: on difficulty 1,
                    // 12 notebooks holds her and 13 lets her pass. Any difficulty outside 0 to 3
                    // never holds her.
                    if ((difficulty == 0 && notebooks < 17) ||
                        (difficulty == 1 && notebooks < 13) ||
                        (difficulty == 2 && notebooks < 9) ||
                        (difficulty == 3 && notebooks < 7))
                    {
                        NavMeshAgent navMeshAgent = collider.GetComponent<NavMeshAgent>();
                        // Only an enabled agent slower than 30 is held; disabling it stops her
                        // until the wait ends.
                        if (navMeshAgent != null && navMeshAgent.enabled && navMeshAgent.speed < 30f)
                        {
                            navMeshAgent.enabled = false;
                            // A random wait of 5 to 10 seconds, counted down by the branch above.
                            silindaWaitDuration = Random.Range(5f, 10f);
                            silindaWaitTimer = silindaWaitDuration;
                            silindaIsWaiting = true;
                            break;
                        }
                    }
                }
            }
        }
        // Snapshot taken before this frame's countdown so the check at the end can detect
        // LockedFor crossing zero.
        float OldLock = LockedFor;
            // Keeps RequiredKey in step with the lock on principal doors, so it is true exactly
            // while time remains.
            if (isPrincipals){
                if (LockedFor > 0)
                {
                    RequiredKey = true;
                }
                else
                {
                    RequiredKey = false;
                }
            }
            // The countdown can leave LockedFor slightly below zero, which every later check
            // treats as unlocked.
            if (LockedFor > 0)
            {
                LockedFor -= 1f * Time.deltaTime;
            }
        clock += Time.deltaTime * 2;
         if (!isSprayedSilent)
        {
            // Using item 8 with the right mouse button mutes the door and calls gc.ResetItem, but
            // only while it is not yet muted.
            if (gc.item[gc.itemSelected] == 8 && Input.GetMouseButtonDown(1))
            {   
                isSprayedSilent = true;
                gc.ResetItem();
            }
        }
        // A search starts only when none is running and retries remain.
        if (clock > 5 && phonty == null && !isFindingPhonty && retryCount < maxRetries)
        {
            StartCoroutine(FindPhontyCoroutine());
            clock = 0;
        }
        // Opens for an NPC within npcActivationDistance that is not within the fixed 2-unit
        // radius. With both at 2.0 any NPC in range also counts as too close, so this opens only
        // when npcActivationDistance exceeds 2.
        if (!isMoving && !isDoorOpen && IsNPCInRange() && !IsNPCTooClose())
        {
            if (silindaIsWaiting)
            {
                return; // Don't open if in wait mode
            }
            StartCoroutine(MoveDoor(true));
            // Makes sure MoveDoor's own Silinda check runs on a later call.
            silindaWaitTimer = 0f;
        }
        if (isPrincipals){
        if (LockedFor > 0)
            {
                RequiredKey = true;
            }
            else
            {
                RequiredKey = false;
            }
        }
        if (LockedFor > 0)
            {
                LockedFor -= 1f * Time.deltaTime;
            }
        clock += Time.deltaTime * 2;
        if (!isSprayedSilent)
        {
            if (gc.item[gc.itemSelected] == 8 && Input.GetMouseButtonDown(1))
            {
                
                isSprayedSilent = true;
                gc.ResetItem();
            }
            
        }
        if (clock > 5 && phonty == null && !isFindingPhonty && retryCount < maxRetries)
        {
            StartCoroutine(FindPhontyCoroutine());
            clock = 0;
        }
        if (!isMoving && !isDoorOpen && IsNPCInRange() && !IsNPCTooClose())
        {
            StartCoroutine(MoveDoor(true));
        }

        // LockedFor is taken from door.lockTime here, after this frame's countdown above has run.
        if (isPrincipals && door != null)
        {
            LockedFor = door.lockTime;
            if (Input.GetKeyDown(moveKey) && !isMoving && !IsNPCTooClose())
            {
                if ((IsPlayerInRange() || playerTouching) && (IsCameraPointingAtDoor() || playerTouching))
                {
                    // Item 3 opens a principal door regardless of lock, notebook count or Timer.
                    if (gc.item[gc.itemSelected] == 3)
                    {
                        StartCoroutine(MoveDoor(false));
                    }
                    else
                    {
                        // Without item 3, any lock time of 0.1 or more blocks the door and plays
                        // the inactive sound.
                        if (LockedFor < 0.1f)
                        {
                            Timer -= Time.deltaTime;
                            if (NotebookRequirements)
                            {
                                if (gc.notebooks >= OpenAtNotebooks)
                                {
                                    // During the final chase a principal door never opens by key,
                                    // even with enough notebooks.
                                    if (FinalChase)
                                    {
                                        audioSource.PlayOneShot(Inactive);
                                    }
                                    else
                                {
                                    if (Timer < 0.2)
                                    {
                                        StartCoroutine(MoveDoor(false));
                                    }
                                }
                                }
                                else
                                {
                                    audioSource.PlayOneShot(Inactive);
                                }
                            }
                            else
                            {
                                audioSource.PlayOneShot(Inactive);
                            }
                        }
                        else
                        {
                            audioSource.PlayOneShot(Inactive);
                        }
                    }
                }
            }
        }

        // The principal's door answers the key above alone. Knocked-down doors ignore the key. Any
        // NPC within 2 units also blocks the player.
        else if (!hasFallen && Input.GetKeyDown(moveKey) && !isMoving && !IsNPCTooClose())
        {
            // Touching the door's trigger counts as both being in range and aiming at it.
            if ((IsPlayerInRange() || playerTouching) && (IsCameraPointingAtDoor() || playerTouching))
            {
                if (RequiredKey)
                {
                    // A non-tutorial key door opens with item 3 here, before the shared check
                    // below.
                    if (!TutorialKey)
                    {
                        if (gc.item[gc.itemSelected] == 3)
                    {
                        StartCoroutine(MoveDoor(false));
                    }
                    }
                    if (gc.item[gc.itemSelected] == (TutorialKey ? 41 : 3))
                    {
                        // Tutorial key doors need item 41 instead of item 3. Without the right
                        // item, the else below plays the inactive sound.
                        if (gc.item[gc.itemSelected] == 41)
                    {
                        StartCoroutine(MoveDoor(false));
                    }
                    }
                    
                    else
                    {
                        audioSource.PlayOneShot(Inactive);
                    }
                }
                else
                {
                    // Doors needing no key open once the notebook count is reached and under 0.1 s
                    // of lock remains; for example, OpenAtNotebooks 5 with 4 notebooks plays the
                    // inactive sound.
                    if (gc.notebooks >= OpenAtNotebooks && LockedFor < 0.1f)
                    {
                        StartCoroutine(MoveDoor(false));
                    }
                    else
                    {
                        audioSource.PlayOneShot(Inactive);
                    }
                }
            }
        }

        // For example, LockedFor going from 0.05 to -0.01 this frame switches the door to its
        // unlocked material, and the reverse switches it back.
        if ((OldLock > 0 && LockedFor <= 0) || (OldLock <= 0 && LockedFor > 0))
        {
            UpdateDoorMaterial();
        }
    }

    /// <summary>
    /// Each pass waits 5 seconds before looking up Phonty again, and a failed lookup uses up one of
    /// the retries shared by all runs.
    /// </summary>
    private System.Collections.IEnumerator FindPhontyCoroutine()
    {
        isFindingPhonty = true;

        while (retryCount < maxRetries && phonty == null)
        {
            yield return new WaitForSeconds(5f);
            phonty = GameObject.Find("Phonty");
            if (phonty != null) break;
            retryCount++;
        }

        isFindingPhonty = false;
    }
    /// <summary>
    /// True when any collider tagged NPC lies within npcActivationDistance of the door's pivot.
    /// </summary>
    private bool IsNPCInRange()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, npcActivationDistance);
        foreach (var collider in colliders)
        {
            if (collider.CompareTag("NPC"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares pivot positions, so player must be assigned before the first key press or GUI call.
    /// </summary>
    private bool IsPlayerInRange()
    {
        return Vector3.Distance(transform.position, player.position) <= activationDistance;
    }

    /// <summary>
    /// Uses a fixed 2-unit radius that does not follow npcActivationDistance, and blocks both the
    /// key press and the automatic opening.
    /// </summary>
    private bool IsNPCTooClose()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, 2.0f); // NPCTooClose radius
        foreach (var collider in colliders)
        {
            if (collider.CompareTag("NPC"))
            {
                return true;
            }
        }
        return false;
    }

    private void UpdateDoorMaterial()
    {

        if (doorRenderer == null)
        {
            return;
        }

        if (LockedFor > 0)
        {
            // Without a locked material, the door keeps whatever material it currently has.
            if (LockedDoorMaterial != null)
                doorRenderer.material = LockedDoorMaterial;
        }
        else
        {
            // Falls back to the material saved in Start when no unlocked material is assigned.
            doorRenderer.material = UnlockedDoorMaterial != null ? UnlockedDoorMaterial : originalMaterial;
        }
    }

/// <summary>
/// Marks the player as touching, then decides from the entering object's name and the notebook
/// count whether it knocks the door down.
/// </summary>
private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerTouching = true;
        }
        string RamName = other.gameObject.name;
        if (!hasFallen)
            {
                bool shouldFall = false;
                if(RamName == "Silinda")
                {
                    float difficulty = gc.difficulty;
                    int notebooks = gc.notebooks;
                    // These thresholds sit one below the ones that release a held Silinda. On
                    // difficulty 0, 16 or more notebooks makes her break the door.
                    if ((difficulty == 0 && notebooks > 15) ||
                        (difficulty == 1 && notebooks > 11) ||
                        (difficulty == 2 && notebooks > 7) ||
                        (difficulty == 3 && notebooks > 5)) 
                    {
                        shouldFall = true;
                    }
                }
                else if (RamName == "Baldi" && gc.notebooks > 19 || RamName == "Shuama" && gc.notebooks > 19)
                {
                    shouldFall = true;
                }
                else if (RamName == "Nori" && gc.notebooks > 14)
                {
                    shouldFall = true;
                }
                else  if (RamName == "ProPig")
                {
                    // An object named ProPig knocks the door down regardless of notebooks.
                    shouldFall = true;
                }

                if (shouldFall)
                {
                    StartCoroutine(KnockDownDoor(other.gameObject));
                }
            }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerTouching = false;
        }
    
    }

    /// <summary>
    /// Turns the door into a physics body, pushes it over for a second, then removes the physics
    /// and slides it down and tips it over by hand before destroying it.
    /// </summary>
    private System.Collections.IEnumerator KnockDownDoor(GameObject npc)
    {
        hasFallen = true;

        if (rb == null)
    {
        // A Rigidbody added here gets gravity and mass. One found in Start keeps its own.
        rb = gameObject.AddComponent<Rigidbody>();
        rb.isKinematic = false;
        rb.useGravity = true;
        rb.mass = 10f; // Adjust as needed
    }
    rb.isKinematic = false; // Start made a found one kinematic, which forces would not move

    // Get the Collider component
    BoxCollider boxCollider = GetComponent<BoxCollider>();
    // A non-trigger box collider lets the pushed door collide with the world during the physics
    // second.
    if (boxCollider == null)
    {
        boxCollider = gameObject.AddComponent<BoxCollider>();
    }
    boxCollider.isTrigger = false; // Ensure it's not a trigger

    // Play the breaking sound
    if (audioSource != null)
    {
        if (npc.name == "Silinda" && DoorBreaking != null)
        {
            // Raising maxDistance lets Silinda's breaking sound carry up to 200 units; other
            // objects get the inactive clip instead.
            audioSource.maxDistance = 200f;
            audioSource.PlayOneShot(DoorBreaking);
        }
        else if (Inactive != null)
        {
            audioSource.PlayOneShot(Inactive);
        }
    }
    // Apply forces to knock down the door
    Vector3 direction = npc.transform.forward;
    // Impulse along the NPC's facing, plus a downward push and a spin about the vertical axis.
    rb.AddForce(direction * 3f + Vector3.down * 2f, ForceMode.Impulse);
    rb.AddTorque(Vector3.up * 5f, ForceMode.Impulse);

    // Wait for a moment to let the door physics take effect briefly
    yield return new WaitForSeconds(1.0f); // Adjust the wait time as needed

    // After a brief moment, stop interfering with the door's motion
    Destroy(boxCollider);
    // With the Rigidbody and collider gone, the loop below can move the transform directly.
    Destroy(rb);



    // Visually sink the door under the map
    float duration = 3.0f; // Duration of the sink-under effect
    float elapsed = 0f;
    Vector3 startPos = transform.position;
    // Over 3 seconds the door sinks 1 unit and rotates 90 degrees about its local X axis.
    Vector3 endPos = startPos + Vector3.down * 1.0f; // Adjust the depth as needed

    Quaternion startRot = transform.rotation;
    Quaternion endRot = startRot * Quaternion.Euler(90, 0, 0); // Rotate the door 90 degrees over the X axis

    // The last frame runs with t just under 1 and is not snapped to the end pose, because the
    // object is destroyed right after.
    while (elapsed < duration)
        {
            float t = elapsed / duration;
            transform.position = Vector3.Lerp(startPos, endPos, t);
            transform.rotation = Quaternion.Slerp(startRot, endRot, t);
            elapsed += Time.deltaTime;
            yield return null;
        }

        // Ensure the door is destroyed after sinking
        Destroy(gameObject);
    }

    /// <summary>
    /// True only when the first thing the ray from the mouse position hits is this transform
    /// itself, so a child collider does not count.
    /// </summary>
    private bool IsCameraPointingAtDoor()
    {
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        return Physics.Raycast(ray, out hit) && hit.transform == this.transform;
    }


    private System.Collections.IEnumerator MoveDoor(bool isNPC = false)
    {
        // When no hold is counting down, a Silinda overlapping the door's pivot gets her agent
        // re-enabled and starts the 20-second cooldown.
        if (silindaWaitTimer <= 0f)
        {
            foreach (Collider collider in Physics.OverlapSphere(transform.position, 0.01f))
            {
                if (collider.name == "Silinda")
                {
                    NavMeshAgent navMeshAgent = collider.GetComponent<NavMeshAgent>();
                    if (navMeshAgent != null)
                    {
                        navMeshAgent.enabled = true;
                    }
                    isNPC = true; // This opening is hers
                    silindaCooldown = 20f;
                    break;
                }
            }
            silindaIsWaiting = false;
        }
        // Clearing the timer here means an opening from any source ends a pending hold countdown.
        silindaWaitTimer = 0f;
        isMoving = true;

        // Play door open sound
        if (!isSprayedSilent && doorOpenSound != null && audioSource != null)
        {
            audioSource.PlayOneShot(doorOpenSound);
        }

        Vector3 startPosition = transform.position;
        Vector3 endPosition = startPosition + transform.right * moveDistance;
        float elapsedTime = 0f;
        // A locked door opened by an NPC moves in a third of moveDuration; otherwise the full
        // moveDuration is used.
        float duration = LockedFor > 0 ? (isNPC ? moveDuration / 3f : moveDuration) : moveDuration;

        while (elapsedTime < duration)
        {
            transform.position = Vector3.Lerp(startPosition, endPosition, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact end, because the loop stops one frame short of t = 1.
        transform.position = endPosition;
        isDoorOpen = true;

        // Wait until neither the player nor NPCs are within activation distance
        while (IsPlayerInRange() || AreNPCsCloseEnoughToKeepDoorOpen() || IsNPCInRange())
        {
            yield return null;
        }

        // Move the door back to its original position
        StartCoroutine(CloseDoor());
    }

    /// <summary>
    /// The sphere finds NPC colliders reaching into the radius, then the distance check keeps only
    /// those whose pivot is also within it; with the default, an NPC pivot 3.2 away does not count.
    /// </summary>
    private bool AreNPCsCloseEnoughToKeepDoorOpen()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, npcActivationDistance + 1.0f); // Adjust the radius as needed
        foreach (var collider in colliders)
        {
            if (collider.CompareTag("NPC"))
            {
                if (Vector3.Distance(transform.position, collider.transform.position) <= npcActivationDistance + 1.0f)
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Moves back by moveDistance from wherever the door is now and ends by clearing both flags,
    /// which re-enables opening by key and by NPCs.
    /// </summary>
    private System.Collections.IEnumerator CloseDoor()
    {
        isMoving = true;

        // Play door close sound
        if (!isSprayedSilent && doorCloseSound != null && audioSource != null)
        {
            audioSource.PlayOneShot(doorCloseSound);
        }

        Vector3 startPosition = transform.position;
        Vector3 endPosition = startPosition - transform.right * moveDistance;
        float elapsedTime = 0f;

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

    /// <summary>
    /// Sets the shared label font size on every GUI call, and shows a prompt only when the player
    /// is in range and aiming at the door; touching the door alone shows none.
    /// </summary>
    void OnGUI()
    { GUI.skin.label.fontSize = 55;
        if (IsPlayerInRange() && IsCameraPointingAtDoor())
        {
            Vector3 doorScreenPosition = mainCamera.WorldToScreenPoint(transform.position);
            // A 150 by 50 box centred on the door's pivot; the y value is flipped because
            // WorldToScreenPoint counts from the bottom of the screen and GUI from the top.
            Rect messageRect = new Rect(doorScreenPosition.x - 75, Screen.height - doorScreenPosition.y - 25, 150, 50);
            
            if (isPrincipals)
            {
                // A principal door shows Locked while more than 0.1 s of lock remains.
                if (LockedFor > 0.1f)
                {
                    GUI.Box(messageRect, "E: Locked");
                }
                else
                {
                    if (NotebookRequirements)
                    {
                        if (gc.notebooks >= OpenAtNotebooks)
                        {
                            GUI.Box(messageRect, "E: Open");
                        }
                        else
                        {
                            GUI.Box(messageRect, $"E: Need {OpenAtNotebooks} Notebooks");
                        }
                    }
                    else
                    {
                        GUI.Box(messageRect, "E: Open");
                    }
                }
            }
            else
            {
                if (RequiredKey)
                {
                    // The key door's prompt uses the same item test as the key press: item 41 with
                    // TutorialKey, otherwise item 3.
                    if (gc.item[gc.itemSelected] == (TutorialKey ? 41 : 3))
                {
                    GUI.Box(messageRect, "E: Open");
                }
                else
                {
                    GUI.Box(messageRect, "E: Need Key");
                }
                }
                else
                {
                    // Shows Open only when the notebook count is reached and LockedFor is under
                    // 0.01.
                    if (gc.notebooks >= OpenAtNotebooks && LockedFor < 0.01f)
                    {
                        GUI.Box(messageRect, "E: Open");
                    }
                    else
                    {
                        GUI.Box(messageRect, "E: Locked");
                    }
                }
            }
            
        }
    }
}
