using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// Code panel: in range, aimed at and opened with E, it shows IMGUI sliders; a full match stops
/// every NavMeshAgent and disables enemy scripts and animators.
/// </summary>
public class NumControllerScript : MonoBehaviour
{
    public float EndingType;
    public float ChangeNumbers;
    public GameObject panel;
    public Camera mainCamera;
    public Transform player;
    public PlayerScript ps;
    public GameControllerScript gc;
    public float activationRange = 10f;
    private bool isMouseLocked = true;
    private int[] previousSliderValues = new int[20]; // Store previous slider values

    public int[] sliderValues = new int[20];
    public int[] randomNumbers = new int[20];

    private bool isGuiVisible = false; // Track if the GUI is visible
    public RandomNumberController randomNumberController;
    public Sprite customButtonSprite;
    public AudioSource audioSource;
    public AudioClip sliderChangeSound;
    public AudioClip successSound;
    public bool FinishedLanguage;

    public bool isPlayerInRange;
    public bool isCameraPointingAtPanel;
    public bool isEPressed;

    void Start()
    {
        // Automatically find RandomNumberController if not assigned in the inspector
        if (randomNumberController == null)
        {
            randomNumberController = FindObjectOfType<RandomNumberController>();
        }

        // Get the random numbers from the RandomNumberController
        if (randomNumberController != null)
        {
            // Arrays are reference types, so this shares the controller's array rather than
            // copying it.
            randomNumbers = randomNumberController.randomNumbers;
        }
        else
        {
            Debug.LogError("RandomNumberController not found!");
        }

        // Initialize previous slider values
        for (int i = 0; i < sliderValues.Length; i++)
        {
            previousSliderValues[i] = sliderValues[i];
        }
    }

    void Update()
    {
        float distanceToPanel = Vector3.Distance(player.position, panel.transform.position);
        isPlayerInRange = distanceToPanel <= activationRange;

        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // The nearest hit must be the panel object itself; anything in front of it blocks opening.
        isCameraPointingAtPanel = Physics.Raycast(ray, out hit) && hit.transform.gameObject == panel;

        // GetKeyDown is true only on the press frame, so holding E opens the panel once.
        isEPressed = Input.GetKeyDown(KeyCode.E);

        if (isPlayerInRange && isCameraPointingAtPanel && isEPressed)

        {
            isGuiVisible = true; // Show the GUI
            Cursor.lockState = CursorLockMode.None; // Unlock the cursor
            Cursor.visible = true; // Show the cursor
            isMouseLocked = false; // Update flag
            ps.NumberPad = 1f;
            ps.YCTP = 1f;
        }        
    }

    void OnGUI()
    {
        if (!isGuiVisible) return; // Only show the GUI if it is visible
        // While open, NumberPad and YCTP are reset to 1 on every GUI call; only CloseGui clears
        // them.
        ps.NumberPad = 1f;
        ps.YCTP = 1f;
        gc.UnlockMouse();
        // Define the base resolution
        float baseWidth = 1920f;
        float baseHeight = 1080f;

        // Calculate scale factors
        float scaleFactorX = Screen.width / baseWidth;
        float scaleFactorY = Screen.height / baseHeight;

        // Apply the scale factors to the GUI
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scaleFactorX, scaleFactorY, 1));

        // Define the size and position of the GUI element
        float guiWidth = 648; // Adjust the width to fit 20 sliders in two columns with more space
        float guiHeight = 648; // Adjust the height to accommodate 20 sliders and the submit button with more space
        // Centres the box: (1920 - 648) / 2 = 636 and (1080 - 648) / 2 = 216.
        float guiX = (baseWidth - guiWidth) / 2;
        float guiY = (baseHeight - guiHeight) / 2;
        GUI.Box(new Rect(guiX, guiY, guiWidth, guiHeight), "Control Panel");

        // Create a custom label style with a larger font size
        GUIStyle sliderLabelStyle = new GUIStyle(GUI.skin.label)
        {
            fontSize = 20 // Adjust the font size as needed
        };
        GUILayout.BeginArea(new Rect(guiX + 10, guiY + 20, guiWidth - 20, guiHeight - 80));

        GUILayout.BeginHorizontal();

        // Left column sliders
        GUILayout.BeginVertical();
        // Slider count follows gc.notebooks, at most 10 per column; e.g. 13 gives 10 left and 3
        // right.
        for (int i = 0; i < gc.notebooks && i < 10; i++) // Ensure we only display up to 10 sliders
        {
            GUILayout.Label($"Slider {i + 1}: {sliderValues[i]}", sliderLabelStyle, GUILayout.Width(guiWidth * 0.25f)); // Display current slider value with custom style and adjusted width
            // Values snap to whole numbers 0–10; the sound plays only when the value actually
            // changes.
            int newValue = Mathf.RoundToInt(GUILayout.HorizontalSlider(sliderValues[i], 0, 10, GUILayout.Width(guiWidth * 0.25f)));
            if (newValue != sliderValues[i])
            {
                sliderValues[i] = newValue;
                if (audioSource != null && sliderChangeSound != null)
                {
                    audioSource.PlayOneShot(sliderChangeSound);
                }
            }
            GUILayout.Space(6); // Adjust space between sliders
        }
        GUILayout.EndVertical();

        // Right column sliders
        GUILayout.BeginVertical();
        for (int i = 10; i < gc.notebooks && i < 20; i++) // Ensure we only display up to 20 sliders
        {
            GUILayout.Label($" {i + 1}: {sliderValues[i]}", sliderLabelStyle, GUILayout.Width(guiWidth * 0.25f)); // Display current slider value with custom style and adjusted width
            int newValue = Mathf.RoundToInt(GUILayout.HorizontalSlider(sliderValues[i], 0, 10, GUILayout.Width(guiWidth * 0.25f)));
            if (newValue != sliderValues[i])
            {
                sliderValues[i] = newValue;
                if (audioSource != null && sliderChangeSound != null)
                {
                    audioSource.PlayOneShot(sliderChangeSound);
                }
            }
            GUILayout.Space(6); // Adjust space between sliders
        }
        GUILayout.EndVertical();

        GUILayout.EndHorizontal();

        GUILayout.EndArea();

        // Define position for the button at the bottom of the GUI box
        Rect buttonRect = new Rect((baseWidth - guiWidth * 0.4f) / 2, guiY + guiHeight - 60, guiWidth * 0.4f, 50);

        GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);
        if (customButtonSprite != null)
        {
            buttonStyle.normal.background = customButtonSprite.texture;
            // With a sprite the button has no text label.
            if (GUI.Button(buttonRect, "", buttonStyle))
            {
                // The panel closes on any result, so a wrong entry needs E again.
                CheckAllSliders();
                CloseGui();
            }
        }
        else
        {
            if (GUI.Button(buttonRect, "Check Values"))
            {
                CheckAllSliders();
                CloseGui();
            }
        }
    }

    void CloseGui()

    {
        ps.NumberPad = 0f;
        ps.YCTP = 0f;
        isGuiVisible = false; // Hide the GUI
        Cursor.lockState = CursorLockMode.Locked; // Lock the cursor
        Cursor.visible = false; // Hide the cursor
        isMouseLocked = true; // Update the flag
    }

    void CheckAllSliders()
    {
        // All entries are compared, even those without a visible slider, so hidden ones must equal
        // their targets too; randomNumbers needs at least as many entries.
        for (int i = 0; i < sliderValues.Length; i++)
        {
            if (sliderValues[i] != randomNumbers[i])
            {
                Debug.Log("Values do not match!");
                return;
            }
        }
        Debug.Log("All values match!");
        if (audioSource != null && successSound != null)
        {
            audioSource.PlayOneShot(successSound);
        }
        // Find the audio source from GameObject with the name FCMusic and set the volume to 0
        GameObject fcMusicObject = GameObject.Find("FCMusic");
        if (fcMusicObject != null)
        {
            AudioSource fcMusicAudioSource = fcMusicObject.GetComponent<AudioSource>();
            if (fcMusicAudioSource != null)
            {
                fcMusicAudioSource.volume = 0f;
            }
        }
        // Removes every NavMeshAgent in the scene, not only enemies, so all agent movement stops.
        NavMeshAgent[] allNavMeshAgents = FindObjectsOfType<NavMeshAgent>();
        foreach (NavMeshAgent navMeshAgent in allNavMeshAgents)
        {
            Destroy(navMeshAgent);
        }
        // FindObjectsOfType returns only active objects by default, so inactive ones keep their
        // name and Animator.
        GameObject[] allGameObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject gameObject in allGameObjects)
        {
            // The rename runs first; "HappySilinda" still contains "Silinda", so its Animator is
            // disabled too.
            if (gameObject.name == "Silinda")
            {
                gameObject.name = "HappySilinda";
            }
            if (gameObject.name.Contains("Silinda"))
            {
                Animator animator = gameObject.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.enabled = false;
                }
            }
        }
        // Disabling BaldiScript stops its Update; its Animator is frozen as well.
        BaldiScript[] allBaldiScripts = FindObjectsOfType<BaldiScript>();
        foreach (BaldiScript baldiScript in allBaldiScripts)
        {
            baldiScript.enabled = false;
            Animator animator = baldiScript.GetComponent<Animator>();
            if (animator != null)
            {
                animator.enabled = false;
            }
        }
        FinishedLanguage = true;
    }
}
