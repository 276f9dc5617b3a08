using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public const string LevelKey = "Level";

    /// <summary>
    /// Stored in PlayerPrefs, so the value carries over between sessions.
    /// </summary>
    public int Level
    {
        get => PlayerPrefs.GetInt(LevelKey, 0); // Default to 0 if not set
        set
        {
            PlayerPrefs.SetInt(LevelKey, value);
            PlayerPrefs.Save(); // Save immediately to ensure persistence
        }
    }

    /// <summary>
    /// Saves first, then passes the same value to a TitleBGManager if one exists. Without one, only
    /// the saved value changes.
    /// </summary>
    public void SetLevel(int level)
    {
        Level = level;

        // Find TitleBGManager and update its level
        TitleBGManager titleBGManager = FindObjectOfType<TitleBGManager>();
        if (titleBGManager != null)
        {
            titleBGManager.Level = level;
        }
        else
        {
            Debug.LogWarning("TitleBGManager not found!");
        }
    }

    public int GetLevel()
    {
        return Level;
    }

    public int inspectorLevel; // Holds the level set in the inspector

    public void UpdateLevelFromInspector()
    {
        SetLevel(inspectorLevel);
    }
}
