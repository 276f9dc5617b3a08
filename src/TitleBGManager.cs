using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// With isOn true the saved choice is loaded from the "CatLock" key. With isOn false the current
/// Level is written to it.
/// </summary>
public class TitleBGManager : MonoBehaviour
{
    public float Level;  // Current level that influences the background image
    public Sprite[] bgSprites;  // Array of sprites corresponding to each level, index-based
    public Texture[] bgTextures; // Array of textures corresponding to each level, index-based
    public bool isOn = true;
    public float CatLock;
    private float lastLevel;  // Track the last level to detect changes
    private LevelManager levelManager;

    private void OnEnable()
    {
        if (isOn)
        {
            // OnEnable runs before Start, so the loaded value is already in Level when Start
            // applies it again.
            CatLock = PlayerPrefs.GetFloat("CatLock", 0f); // Load value from PlayerPrefs
            Level = CatLock;  // Set Level to CatLock when the game starts
        }

        SetBackgroundImage(Level);  // Set the background image when the scene starts
    }

    void Start()
    {
        // With isOn false, the inspector's Level is written to the save on startup.
        if (!isOn && Level >= 0)
        {
            SaveCatLock(Level); // Save the default Level to CatLock
        }

        SetBackgroundImage(Level);  // Set the background image when the scene starts
    }

    // Function to change the background images for all GameObjects with the "TITLE_BG" tag
    void ChangeTitleBackgroundsRandomly()
    {
        // Find all GameObjects with the tag "TITLE_BG"
        GameObject[] titleBGs = GameObject.FindGameObjectsWithTag("TITLE_BG");

        // Iterate through each one and assign a random background image or texture
        foreach (var bg in titleBGs)
        {
            SpriteRenderer spriteRenderer = bg.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null && bgSprites.Length > 0)
            {
                // Random.Range with ints excludes the maximum, so the index stays inside the
                // array.
                spriteRenderer.sprite = bgSprites[Random.Range(0, bgSprites.Length)];
            }

            RawImage rawImage = bg.GetComponent<RawImage>();
            if (rawImage != null && bgTextures.Length > 0)
            {
                rawImage.texture = bgTextures[Random.Range(0, bgTextures.Length)];
                Debug.Log("Assigned texture: " + rawImage.texture.name);
            }
        }
    }

    // Function to set the background image for all GameObjects with the "TITLE_BG" tag based on the given Level
    void SetBackgroundImage(float level)
    {
        // Ensure the level is within bounds
        if (level < 0 || level >= bgSprites.Length || level >= bgTextures.Length)
        {
            Debug.LogWarning("Invalid level specified. Using default.");
            // Out-of-range levels fall back to 0. The length checks below still skip an empty
            // array.
            level = 0; // Default to the first sprite/texture if the level is out of bounds
        }

        // Ensure all objects in the scene are active
        var rootObjects = SceneManager.GetActiveScene().GetRootGameObjects();
        // FindGameObjectsWithTag only returns active objects, so roots are switched on for the
        // search and restored afterwards. This fires OnEnable and OnDisable on roots that were
        // inactive. Tagged objects under an inactive non-root parent are still missed.
        Dictionary<GameObject, bool> originalActiveStates = new Dictionary<GameObject, bool>();
        foreach (var root in rootObjects)
        {
            originalActiveStates[root] = root.activeSelf;
            root.SetActive(true);
        }

        // Find all GameObjects with the tag "TITLE_BG"
        GameObject[] titleBGs = GameObject.FindGameObjectsWithTag("TITLE_BG");

        // Iterate through each one and assign the specific background image or texture
        foreach (var bg in titleBGs)
        {
            SpriteRenderer spriteRenderer = bg.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null && level < bgSprites.Length)
            {
                // Level is a float and the cast truncates, so 1.7 uses index 1.
                spriteRenderer.sprite = bgSprites[(int)level];
                Debug.Log("Assigned sprite to: " + bg.name);
            }

            RawImage rawImage = bg.GetComponent<RawImage>();
            if (rawImage != null && level < bgTextures.Length)
            {
                rawImage.texture = bgTextures[(int)level];
                Debug.Log("Assigned texture to: " + bg.name);
            }
        }

        // Restore the original active state of all root objects
        foreach (var rootState in originalActiveStates)
        {
            rootState.Key.SetActive(rootState.Value);
        }
    }

    // Sets a new level and updates the background
    public void SetLevel(float newLevel)
    {
        // Ensure the level is within bounds
        if (newLevel < 0 || newLevel >= bgSprites.Length || newLevel >= bgTextures.Length)
        {
            // An invalid level changes neither Level nor the save.
            Debug.LogWarning("Invalid Level");
            return; // Don't change the level if the new level is invalid
        }

        Level = newLevel;

        if (!isOn)
        {
            // The level is saved only while isOn is false.
            SaveCatLock(Level); // Save new level to CatLock
        }

        SetBackgroundImage(Level);  // Change the background when a new level is set
        lastLevel = Level;  // Update the last level
    }

    private void SaveCatLock(float value)
    {
        PlayerPrefs.SetFloat("CatLock", value);  // Save the value of CatLock to PlayerPrefs
        // This writes to disk now rather than waiting for quit.
        PlayerPrefs.Save();  // Ensure the data is saved
    }

    // Method to toggle the boolean value
    public void ToggleIsOn()
    {
        isOn = !isOn;  // Toggle the boolean value
        // Turning on replaces Level with the saved value. Turning off saves the current Level.
        if (isOn)
        {
            CatLock = PlayerPrefs.GetFloat("CatLock", 0f); // Load value from PlayerPrefs
            Level = CatLock;  // Set Level to CatLock

        }
        else if (Level >= 0)
        {
            SaveCatLock(Level); // Save new level to CatLock when toggled off
        }

        SetBackgroundImage(Level);  // Update the background based on the new level
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.Save();
    }
}
