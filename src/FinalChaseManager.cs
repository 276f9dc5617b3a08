/*
 * Drives the end-of-game chase: once the notebook count is 20 and the math problem object reports
 * problem 5, it removes a door, moves a fixed set of named characters away and runs a scripted
 * sequence. Start caches those characters by name and finds the player; Update keeps stamina and
 * sanity topped up at 20 notebooks, locates the math object lazily and fires the chase once.
 * HandleFinalChase then plays a voiceline, deactivates the same named objects, loops a second
 * voiceline and after a short wait enables the assigned Baldi object.
 */
using UnityEngine;
using System.Collections;

public class FinalChaseManager : MonoBehaviour
{
    public GameControllerScript gc; // Reference to GameControllerScript
    public MathProblemGames mathProblemGames;
    public PlayerScript playerScript; // Reference to PlayerScript
    public AudioSource audioSource; // Reference to the AudioSource component
    public AudioClip firstVoiceline; // First voiceline for the game
    public AudioClip secondVoiceline; // Second voiceline for the game
    public GameObject activatableObject; // Reference to the GameObject to activate
    public GameObject baldiObject; // Reference to Baldi GameObject spawned by the system
    /// <summary>
    /// Set the first time the chase fires so Update never repeats the door, teleport and coroutine
    /// steps.
    /// </summary>
    private bool hasTriggeredChase = false;
    private GameObject spawnedBaldi;
    /// <summary>
    /// Scene object names looked up in Start and again in HandleFinalChase; both use
    /// GameObject.Find, which only returns active objects.
    /// </summary>
    readonly string[] objectNames = new string[]
{
    "Nawi", "Baldi", "TutorBaldi", "1st Prize", "Gotta Sweep",
    "Ayata", "Fridge", "Liscar", "MrJumpscare", "Its a Bully"
};

    /// <summary>
    /// Indexed the same as objectNames; an entry stays null when its name wasn't found in Start.
    /// </summary>
    private GameObject[] foundObjects;

    void Start()
    {
        // Initialize array to store found objects
        foundObjects = new GameObject[objectNames.Length];

        // Cache references to the objects
        for (int i = 0; i < objectNames.Length; i++)
        {
            foundObjects[i] = GameObject.Find(objectNames[i]);
            if (foundObjects[i] != null)
            {
                Debug.Log($"{objectNames[i]} found and stored for later use.");
            }
            else
            {
                Debug.LogWarning($"{objectNames[i]} not found in the scene!");
            }
        }

        ForceFindPlayerScript();
    }

    void Update()
    {
        // Pressing L sets the count to 19 notebooks, one short of the 20 the chase checks for.
        if (Input.GetKeyDown(KeyCode.L))
        {
            gc.notebooks = 19;
            Debug.Log("Set notebooks to 19 (Debug Key L Pressed).");
        }
        // Retried every frame until found, though ForceFindMathProblemGames only searches once the
        // count is 20.
        if (mathProblemGames == null)
        {
            ForceFindMathProblemGames();
        }

                    // Runs every frame while at 20 notebooks, pinning stamina at 101 and sanity at
                    // 100; on difficulty -1 spoop mode is also activated each frame.
                    if (gc != null && gc.notebooks == 20 && playerScript != null)
            {
                if (gc.difficulty == -1) // "Very Very Hard" difficulty
                {
                    gc.ActivateSpoopMode();
                    gc.spoopMode = true;
                }
                playerScript.stamina = 101; 
                playerScript.Sanity = 100; 
            }

            // Passes only on the first frame that has 20 notebooks and problem 5; the flag set
            // below blocks every later frame.
            if (gc != null && gc.notebooks == 20 && mathProblemGames != null && mathProblemGames.currentProblem == 5 && !hasTriggeredChase)
            {
            Debug.Log("Conditions met: notebooks == 20 and currentProblem == 5. Activating GameObject, destroying FinalChaseDoor19, teleporting objects, and triggering chase logic.");

            // Mark the chase as triggered to prevent re-entry
            hasTriggeredChase = true;

            // Activate the specified GameObject
            if (activatableObject != null)
            {
                activatableObject.SetActive(true);
                Debug.Log($"{activatableObject.name} has been activated.");
            }
            else
            {
                Debug.LogWarning("ActivatableObject is not assigned in the Inspector.");
            }

            // Destroy FinalChaseDoor19 ONLY
            GameObject doorToDestroy = GameObject.Find("FinalChaseDoor19");
            if (doorToDestroy != null)
            {
                Destroy(doorToDestroy);
                Debug.Log("FinalChaseDoor19 has been destroyed.");
            }
            else
            {
                Debug.LogWarning("FinalChaseDoor19 not found in the scene.");
            }

            // Teleport specified objects
            TeleportObjects();

            // Start Final Chase logic
            StartCoroutine(HandleFinalChase());
        }
        // spawnedBaldi, when set, is destroyed under the same notebook and problem condition that
        // starts the chase.
        if (spawnedBaldi != null)
        {
            if (gc.notebooks == 20 && mathProblemGames != null && mathProblemGames.currentProblem == 5)
            {
                Destroy(spawnedBaldi);
                Debug.Log("Spawned Baldi GameObject has been removed.");
            }
        }
    }
    void TeleportObjects()
        {
            // A fixed distant point; the cached characters are moved here while still active, and
            // HandleFinalChase deactivates them afterwards.
            Vector3 teleportPosition = new Vector3(10000f, 100f, -6000f);
            Debug.Log("Teleporting specified objects...");

            // Uses the Start cache, so objects that weren't active then are skipped even if they
            // exist now.
            foreach (var obj in foundObjects)
            {
                if (obj != null)
                {
                    obj.transform.position = teleportPosition;
                    Debug.Log($"{obj.name} has been teleported to {teleportPosition}.");
                }
                else
                {
                    Debug.LogWarning("One of the specified objects is null. Skipping teleportation.");
                }
            }
        }
    void ForceFindMathProblemGames()
    {
        // Below 20 notebooks the search is skipped, so mathProblemGames stays null and the chase
        // condition cannot pass.
        if (gc.notebooks == 20 && mathProblemGames == null)
        {
            GameObject mathProblemsObj = GameObject.Find("MathProblems");

            if (mathProblemsObj != null)
            {
                mathProblemGames = mathProblemsObj.GetComponent<MathProblemGames>();
                if (mathProblemGames != null)
                {
                    Debug.Log("MathProblemGames component successfully found!");
                }
                else
                {
                    Debug.LogWarning("MathProblems GameObject found, but MathProblemGames component is missing!");
                }
            }
        }
    }

    void ForceFindPlayerScript()
    {
        // Found by the Player tag; without it playerScript stays null and Update skips the stamina
        // and sanity override.
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            playerScript = player.GetComponent<PlayerScript>();
            if (playerScript != null)
            {
                Debug.Log("PlayerScript successfully found!");
            }
            else
            {
                Debug.LogWarning("Player GameObject found, but PlayerScript component is missing!");
            }
        }
        else
        {
            Debug.LogWarning("Player GameObject not found. Please ensure it has the correct tag.");
        }
    }
    private IEnumerator HandleFinalChase()
    {
        Debug.Log("Starting Final Chase sequence...");

        // Play first voiceline using AudioSource
        if (audioSource != null && firstVoiceline != null)
        {
            Debug.Log("Playing first voiceline...");
            audioSource.clip = firstVoiceline;
            audioSource.loop = false;
            audioSource.Play();
            // Waiting the clip's length holds the rest of the sequence until the first voiceline
            // has played through.
            yield return new WaitForSeconds(firstVoiceline.length);
            Debug.Log("First voiceline finished.");
        }
        else
        {
            Debug.LogWarning("AudioSource or FirstVoiceline is null. Skipping first voiceline.");
        }

        // Turn off the specified GameObjects
        Debug.Log("Turning off specified GameObjects...");
        // Names are looked up afresh instead of using foundObjects, so this also catches objects
        // that became active after Start; their renderer is disabled as well.
        foreach (var objectName in objectNames)
        {
            GameObject found = GameObject.Find(objectName);
            if (found != null)
            {
                found.SetActive(false);
                Renderer renderer = found.GetComponent<Renderer>();
                if (renderer != null)
                {
                    renderer.enabled = false;
                }
                Debug.Log($"{objectName} has been turned off.");
            }
            else
            {
                Debug.LogWarning($"{objectName} not found in the scene!");
            }
        }

        // Play second voiceline using AudioSource
        if (audioSource != null && secondVoiceline != null)
        {
            Debug.Log("Playing second voiceline...");
            audioSource.clip = secondVoiceline;
            // The second voiceline loops and nothing in this script stops it.
            audioSource.loop = true;
            audioSource.Play();
        }
        else
        {
            Debug.LogWarning("AudioSource or SecondVoiceline is null. Skipping second voiceline.");
        }

        // Difficulty -1 waits 15 seconds before enabling Baldi, every other difficulty 14; the
        // enable step is the same in both branches.
        if (gc.difficulty > -1)
        {
            Debug.Log("Waiting before spawning Baldi...");
            yield return new WaitForSeconds(14f);

            if (baldiObject != null)
            {
                baldiObject.SetActive(true);
                Debug.Log("Baldi GameObject has been spawned.");
            }
            else
            {
                Debug.LogWarning("BaldiObject is not assigned in the Inspector. Cannot spawn Baldi.");
            }
        }
        else
        {
            Debug.Log("Waiting before spawning Baldi...");
            yield return new WaitForSeconds(15f);

            if (baldiObject != null)
            {
                baldiObject.SetActive(true);
                Debug.Log("Baldi GameObject has been spawned.");
            }
            else
            {
                Debug.LogWarning("BaldiObject is not assigned in the Inspector. Cannot spawn Baldi.");
            }
        }

    }
}
