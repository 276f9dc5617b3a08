/*
 * Draws an IMGUI options panel for resolution, quality level, frame-rate cap, mouse sensitivity
 * and key bindings, applying each change at once. Start builds the resolution and quality lists
 * and loads bindings from PlayerPrefs; OnGUI draws the controls and applies them. A Change button
 * starts ChangeKeyBinding, which polls for a key across frames and then saves. Mouse sensitivity
 * is kept in both PlayerPrefs and the scene's PlayerScript.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionsScript : MonoBehaviour
{
    public string mainMenuSceneName = "OutsideMenu";
    /// <summary>
    /// Not loaded from storage, so the slider starts at 60 every time.
    /// </summary>
    private int fpsLimit = 60;
    private Dictionary<string, KeyCode> keyBindings = new Dictionary<string, KeyCode>();
    private PlayerScript playerScript;

    private int selectedResolutionIndex;
    private string[] resolutionStrings;
    private Resolution[] resolutions;
    private int selectedQualityIndex;
    private string[] qualityStrings;

    private Vector2 scrollPosition;
    /// <summary>
    /// Holds the name of the binding waiting for a key press, or null; OnGUI shows a prompt beside
    /// that binding.
    /// </summary>
    private string changingKey = null;

    void Start()
    {
        playerScript = FindObjectOfType<PlayerScript>();
        if (playerScript != null)
        {
            playerScript.mouseSensitivity = PlayerPrefs.GetFloat("MouseSensitivity", 0.5f);
        }

        resolutions = Screen.resolutions;
        resolutionStrings = new string[resolutions.Length];
        for (int i = 0; i < resolutions.Length; i++)
        {
            resolutionStrings[i] = resolutions[i].width + " x " + resolutions[i].height;
            // Picks the entry that matches the current resolution; if none matches, the index
            // stays 0.
            if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
                selectedResolutionIndex = i;
        }

        qualityStrings = QualitySettings.names;
        selectedQualityIndex = QualitySettings.GetQualityLevel();

        LoadKeyBindings();
    }

        void OnGUI()
    {
        GUI.backgroundColor = new Color(1f, 1f, 1f, 1f);
        // Drawn before the scaling matrix is set, so its size is in screen pixels: a 1600-wide
        // screen gets a 640-wide box.
        GUI.Box(new Rect(0, 0, Screen.width / 2.5f, Screen.height), ""); // Prevents transparency
        GUI.backgroundColor = Color.white;

        float scaleX = Screen.width / 800f;
        // Lays out against an 800 by 600 reference; at 1600 by 1200 both scales are 2.
        float scaleY = Screen.height / 600f;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scaleX, scaleY, 1));

        scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(300), GUILayout.Height(500));

        selectedResolutionIndex = GUILayout.SelectionGrid(selectedResolutionIndex, resolutionStrings, 1);
        // Once any control changes, GUI.changed stays true for the rest of this OnGUI pass. A
        // resolution click therefore also reapplies the quality level and writes the sensitivity
        // below.
        if (GUI.changed)
        {
            Screen.SetResolution(resolutions[selectedResolutionIndex].width, resolutions[selectedResolutionIndex].height, Screen.fullScreen);
        }

        selectedQualityIndex = GUILayout.SelectionGrid(selectedQualityIndex, qualityStrings, 1);
        if (GUI.changed)
        {
            QualitySettings.SetQualityLevel(selectedQualityIndex);
        }

        GUILayout.Label("FPS Limit: " + fpsLimit);
        // The slider's float is truncated, so the cap is a whole number from 30 to 120.
        fpsLimit = (int)GUILayout.HorizontalSlider(fpsLimit, 30, 120);
        // Applied on every OnGUI event, not only when the slider moves.
        Application.targetFrameRate = fpsLimit;

        GUILayout.Label("Mouse Sensitivity:");
        if (playerScript != null)
        {
            // Any change is saved at once, so Start's PlayerPrefs read restores it next time
            // (default 0.5).
            float newSensitivity = GUILayout.HorizontalSlider(playerScript.mouseSensitivity, -0.5f, 1f, GUILayout.Height(30));
            if (GUI.changed)
            {
                playerScript.mouseSensitivity = newSensitivity;
                PlayerPrefs.SetFloat("MouseSensitivity", newSensitivity);
                PlayerPrefs.Save();
            }
        }
        else
        {
            GUILayout.Label("PlayerScript not found.");
        }

        GUILayout.Space(20);

        GUILayout.Label("Key Bindings:");
        foreach (var key in keyBindings)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(key.Key + ": " + (changingKey == key.Key ? "Press a key..." : key.Value.ToString()));
            if (GUILayout.Button("Change"))
            {
                changingKey = key.Key;
                // The coroutine starts while OnGUI is still looping over keyBindings, but it first
                // yields a frame, so it writes to the dictionary only after the loop has finished.
                StartCoroutine(ChangeKeyBinding(key.Key));
            }
            GUILayout.EndHorizontal();
        }

        if (GUILayout.Button("Clear PlayerPrefs"))
        {
            // Deletes every stored preference, including MouseSensitivity. LoadKeyBindings then
            // refills the defaults A, W and Space in memory only, and PlayerScript keeps its
            // current sensitivity.
            PlayerPrefs.DeleteAll();
            LoadKeyBindings();
        }

        GUILayout.EndScrollView();
        GUI.matrix = Matrix4x4.identity;
    }



    private System.Collections.IEnumerator ChangeKeyBinding(string keyName)
    {
        KeyCode newKey = KeyCode.None;

        // Yields once before polling, so no key is read in the frame the Change button was
        // clicked.
        yield return null; //Minor delay

        while (newKey == KeyCode.None)
        {
            // Event.current is null outside OnGUI, so the key is read from Input. Mouse buttons
            // are not keys.
            foreach (KeyCode keyCode in System.Enum.GetValues(typeof(KeyCode)))
            {
                // If several keys go down in one frame, the last one in enum order wins.
                if (keyCode < KeyCode.Mouse0 && Input.GetKeyDown(keyCode))
                    newKey = keyCode;
            }
            if (newKey != KeyCode.None)
                break;
            yield return null;
        }

        // Stores the chosen key in the dictionary, then writes every binding to PlayerPrefs.
        keyBindings[keyName] = newKey;
        SaveKeyBindings();
        changingKey = null;
    }

    private void LoadKeyBindings()
    {
        keyBindings.Clear();
        foreach (string inputName in GetInputNames())
        {
            if (PlayerPrefs.HasKey(inputName))
            {
                // Stored values are KeyCode names, as SaveKeyBindings writes them, and are parsed
                // back by name.
                keyBindings[inputName] = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(inputName));
            }
            else
            {
                switch (inputName)
                {
                    case "Horizontal":
                        keyBindings[inputName] = KeyCode.A;
                        break;
                    case "Vertical":
                        keyBindings[inputName] = KeyCode.W;
                        break;
                    case "Jump":
                        keyBindings[inputName] = KeyCode.Space;
                        break;
                    default:
                        keyBindings[inputName] = KeyCode.None;
                        break;
                }
            }
        }
    }

    private void SaveKeyBindings()
    {
        foreach (var key in keyBindings)
        {
            PlayerPrefs.SetString(key.Key, key.Value.ToString());
        }
        PlayerPrefs.Save();
    }

    private string[] GetInputNames()
    {
        // The fixed set of binding names; LoadKeyBindings gives each one an entry, so after
        // loading the dictionary holds exactly these three.
        return new string[] { "Horizontal", "Vertical", "Jump" };
    }
}
