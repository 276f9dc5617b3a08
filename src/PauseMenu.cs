/*
 * Runs the in-game pause menu. The Q key toggles between Pause and Resume. These freeze or restore
 * Time.timeScale, tell the game controller to pause or unpause, and pause or resume the looping
 * AudioSources found at startup. While paused, OnGUI draws an immediate-mode menu laid out for
 * 1920x1080 and scaled to the screen, with a second options page for mouse sensitivity, resolution
 * and quality level. Those choices are kept in PlayerPrefs and reapplied in Start. Restart and
 * main-menu actions reset the time scale and unpause loops before loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    private bool isPaused = false;
    /// <summary>
    /// Selects the options page inside OnGUI. Resume and the SAVE and BACK buttons clear it.
    /// </summary>
    private bool isOptions = false;

    private GameControllerScript gc;
    private PlayerScript playerScript;

    public AudioSource pauseSound;
    public AudioClip guiOpenSound;
    public AudioClip buttonPressSound;
    public AudioSource selectedAudioSource;

    private int selectedResolutionIndex;
    private int selectedQualityIndex;

    private Resolution[] resolutions;
    /// <summary>
    /// Filled once in Start, so sources created later are not paused or resumed. Destroyed ones are
    /// skipped by the null checks in each loop.
    /// </summary>
    private AudioSource[] loopingAudioSources;

    void Start()
    {
        gc = FindObjectOfType<GameControllerScript>();
        playerScript = FindObjectOfType<PlayerScript>();

        // Restores the stored sensitivity, or 0.5 when nothing is stored. The options slider
        // writes back to the same key.
        playerScript.mouseSensitivity = PlayerPrefs.GetFloat("MouseSensitivity", 0.5f); 

        // These sources keep playing while AudioListener.pause is set, so menu sounds are not cut
        // by a listener-wide pause.
        pauseSound.ignoreListenerPause = true;
        selectedAudioSource.ignoreListenerPause = true;

        resolutions = Screen.resolutions;
        // The last entry of Screen.resolutions is the default. A stored index past this display's
        // list falls back to it, because ApplyGraphicsSettings indexes the list directly.
        selectedResolutionIndex = Mathf.Min(PlayerPrefs.GetInt("ResolutionIndex", resolutions.Length - 1), resolutions.Length - 1);
        // With nothing stored, the level the project is currently using becomes the selection.
        selectedQualityIndex = PlayerPrefs.GetInt("QualityIndex", QualitySettings.GetQualityLevel());

        // Reapplies and resaves both graphics choices every time the scene starts.
        ApplyGraphicsSettings();

        loopingAudioSources = FindObjectsOfType<AudioSource>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (isPaused)
                Resume();
            else
                Pause();
        }

        // While learningActive is true, Resume runs every frame. A Q press that pauses is undone
        // in the same frame, and the cursor is left unlocked.
        if (gc.learningActive)
        {
            Resume();
        }
    }

    void Pause()
    {
        isPaused = true;
        // A time scale of 0 stops scaled time, but OnGUI keeps running, so the menu stays usable.
        Time.timeScale = 0f; 

        pauseSound.Play();
        AudioSource.PlayClipAtPoint(guiOpenSound, Camera.main.transform.position);

        gc.PauseGame(); 

        // Only sources that are both playing and looping are paused, so one-shot sounds finish on
        // their own.
        foreach (AudioSource audioSource in loopingAudioSources)
        {
            if (audioSource != null && audioSource.isPlaying && audioSource.loop)
            {
                audioSource.Pause();
            }
        }

        // Frees and shows the cursor so the menu buttons can be clicked.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void Resume()
    {
        isPaused = false;
        isOptions = false;
        Time.timeScale = 1f; 

        gc.UnpauseGame(); 

        // Every non-null looping source is unpaused, whether or not Pause paused it.
        foreach (AudioSource audioSource in loopingAudioSources)
        {
            if (audioSource != null && audioSource.loop)
            {
                audioSource.UnPause();
            }
        }

        if (!gc.learningActive)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }

    public void RestartLevel()
    {
        // Time.timeScale is global and persists across scene loads, so it is reset before loading
        // to avoid starting the reloaded scene frozen.
        Time.timeScale = 1f;

        foreach (AudioSource audioSource in loopingAudioSources)
        {
            if (audioSource != null && audioSource.loop)
            {
                audioSource.UnPause();
            }
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void LoadMainMenu()
    {
        Time.timeScale = 1f;

        foreach (AudioSource audioSource in loopingAudioSources)
        {
            if (audioSource != null && audioSource.loop)
            {
                audioSource.UnPause();
            }
        }

        SceneManager.LoadScene("OutsideMenu");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    void OnGUI()
    {
        if (!isPaused) 
            return;

        // The layout is authored at 1920x1080 and scaled by the smaller axis ratio. At 1280x1024,
        // scaleX is 0.667 and scaleY is 0.948, so uiScale is 0.667 and the menu keeps its
        // proportions.
        float nativeWidth = 1920f;
        float nativeHeight = 1080f;
        
        float scaleX = Screen.width / nativeWidth;
        float scaleY = Screen.height / nativeHeight;
        float uiScale = Mathf.Min(scaleX, scaleY);
    
        // Saved so the scale matrix can be undone at the end and does not leak into other OnGUI
        // drawing.
        Matrix4x4 oldMatrix = GUI.matrix;
    
        GUI.matrix = Matrix4x4.TRS(
            Vector3.zero,
            Quaternion.identity,
            new Vector3(uiScale, uiScale, 1f)
        );

        // Base UI dimensions (in native pixels)
        float areaWidth = nativeWidth * 0.3f;
        // In native pixels, the button area is 576 by 540, placed at x 672 so it is centred, and
        // starts at y 432.
        float areaHeight = nativeHeight * 0.5f;
        float areaX = (nativeWidth - areaWidth) / 2f;
        float areaY = nativeHeight * 0.4f;
        // Text settings
        GUIStyle labelStyle = new GUIStyle()
        {
            fontSize = Mathf.RoundToInt(nativeHeight * 0.08f),
            normal = { textColor = Color.red },
            alignment = TextAnchor.MiddleCenter,
            fontStyle = FontStyle.Bold
        };

        GUIStyle outlineStyle = new GUIStyle(labelStyle);
        outlineStyle.normal.textColor = Color.black;

        // The title is centred on x 960 at y 270, which is 162 native pixels above the button
        // area.
        DrawOutlineText("PAUSED", outlineStyle, labelStyle, nativeWidth / 2, areaY - nativeHeight * 0.15f);

        // Button styling
        GUILayout.BeginArea(new Rect(areaX, areaY, areaWidth, areaHeight));

        if (!isOptions)
        {
            if (GUILayout.Button("RESUME", GUILayout.Height(nativeHeight * 0.06f)))
            {
                PlayButtonSound();
                Resume();
            }

            if (GUILayout.Button("RESTART", GUILayout.Height(nativeHeight * 0.05f)))
            {
                PlayButtonSound();
                RestartLevel();
            }

            if (GUILayout.Button("MENU", GUILayout.Height(nativeHeight * 0.05f)))
            {
                PlayButtonSound();
                LoadMainMenu();
            }

            if (GUILayout.Button("OPTIONS", GUILayout.Height(nativeHeight * 0.05f)))
            {
                PlayButtonSound();
                isOptions = true;
            }

            if (GUILayout.Button("QUIT", GUILayout.Height(nativeHeight * 0.05f)))
            {
                PlayButtonSound();
                QuitGame();
            }
        }
        else
        {
            GUILayout.Label($"Mouse Sensitivity: {playerScript.mouseSensitivity:F2}");
            // The slider runs from 0.1 to 2. PlayerPrefs is written only when the value actually
            // moves, not on every GUI pass.
            float selectedMouseSensitivity = GUILayout.HorizontalSlider(playerScript.mouseSensitivity, 0.1f, 2f);

            if (!Mathf.Approximately(playerScript.mouseSensitivity, selectedMouseSensitivity))
            {
                playerScript.mouseSensitivity = selectedMouseSensitivity;
                PlayerPrefs.SetFloat("MouseSensitivity", selectedMouseSensitivity); 
                PlayerPrefs.Save(); 
            }

            GUILayout.Space(20);
            GUILayout.Label("Resolution:");
            if (GUILayout.Button(resolutions[selectedResolutionIndex].width + "x" + resolutions[selectedResolutionIndex].height))
            {
                // Each click steps to the next resolution and wraps from the last back to the
                // first. The change is applied and saved immediately.
                selectedResolutionIndex = (selectedResolutionIndex + 1) % resolutions.Length;
                ApplyGraphicsSettings();
            }

            GUILayout.Label("Texture Quality:");
            if (GUILayout.Button(QualitySettings.names[selectedQualityIndex]))
            {
                // Quality levels cycle the same way, wrapping after the last name in
                // QualitySettings.names.
                selectedQualityIndex = (selectedQualityIndex + 1) % QualitySettings.names.Length;
                ApplyGraphicsSettings();
            }

            GUILayout.Space(20);
            // SAVE and BACK both just return to the main page, because every option was already
            // applied and stored when it changed.
            if (GUILayout.Button("SAVE", GUILayout.Height(nativeHeight * 0.05f)))
            {
                PlayButtonSound();
                isOptions = false;
            }

            if (GUILayout.Button("BACK", GUILayout.Height(nativeHeight * 0.05f)))
            {
                PlayButtonSound();
                isOptions = false;
            }
        }

        GUILayout.EndArea();
        GUI.matrix = oldMatrix;
    }

    void DrawOutlineText(string text, GUIStyle outlineStyle, GUIStyle labelStyle, float x, float y)
    {
        // Four black copies offset 2 pixels diagonally, drawn before the red label on top, give
        // the title a dark outline.
        GUI.Label(new Rect(x - 2, y - 2, 0, 100), text, outlineStyle);
        GUI.Label(new Rect(x + 2, y - 2, 0, 100), text, outlineStyle);
        GUI.Label(new Rect(x - 2, y + 2, 0, 100), text, outlineStyle);
        GUI.Label(new Rect(x + 2, y + 2, 0, 100), text, outlineStyle);
        GUI.Label(new Rect(x, y, 0, 100), text, labelStyle);
    }

    void PlayButtonSound()
    {
        AudioSource.PlayClipAtPoint(buttonPressSound, Camera.main.transform.position);
    }

    void ApplyGraphicsSettings()
    {
        Resolution selectedResolution = resolutions[selectedResolutionIndex];
        // Keeps the current fullscreen state while changing resolution.
        Screen.SetResolution(selectedResolution.width, selectedResolution.height, Screen.fullScreen);
        PlayerPrefs.SetInt("ResolutionIndex", selectedResolutionIndex);

        // Passing true also applies expensive settings changes, such as anti-aliasing, right away.
        QualitySettings.SetQualityLevel(selectedQualityIndex, true);
        PlayerPrefs.SetInt("QualityIndex", selectedQualityIndex);

        PlayerPrefs.Save();
    }
}
