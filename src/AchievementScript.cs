/*
 * Keeps a list of achievements, stores each unlock as a PlayerPrefs integer under "ACHV_" plus its
 * ID, and shows or hides scene objects whose AchievementObject ID matches. The first instance
 * becomes the static Instance and survives scene loads. On Awake it re-activates objects for
 * achievements already unlocked. UnlockAchievement saves the flag, links and activates the object,
 * then re-syncs every object in the scene. Ticking the manual-unlock box in the inspector goes
 * through the same call on the next Update, and the category helpers read progress straight from
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementScript : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance to wake; later copies destroy themselves in Awake, so only this one
    /// handles unlocks.
    /// </summary>
    public static AchievementScript Instance;

    public enum AchievementCategory
    {
        Math,
        Language,
        Art,
        Science,
        TFE,
        Hardcore
    }

    [System.Serializable]
    public class Achievement
    {
        /// <summary>
        /// Matched against AchievementObject.achievementId in the scene and used in the PlayerPrefs
        /// key, so it should be unique and non-empty.
        /// </summary>
        public string id;

        [Tooltip("Drag the GameObject from Main Menu scene")]
        public GameObject achievementObject;

        public AchievementCategory category;

        [TextArea]
        public string description;

        [Header("Manual Unlock")]
        public bool unlockThisAchievement = false;
        public string achievementIdToUnlock;

        [HideInInspector]
        public bool wasProcessed = false;
    }

    public List<Achievement> allAchievements = new List<Achievement>();

    private void Awake()
    {
        // Unity's overloaded null check treats a destroyed Instance as null, so an instance
        // created after this one is destroyed can take over.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
            InitializeAchievements();
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    /// <summary>
    /// Any scene other than OutsideMenu unsubscribes this handler for good, so the refresh branch
    /// only runs if OutsideMenu is the first scene load this handler sees.
    /// </summary>
    private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        Debug.Log("Scene loaded: " + scene.name);
        // After the refresh the instance destroys itself, and OnDestroy removes the handler
        // because Instance still refers to it.
        if (scene.name == "OutsideMenu")
        {
            // Refresh achievement objects
            RefreshAchievementObjects();

            // Destroy this object to clean up resources
            Destroy(gameObject);
        }
        else
        {
            // Deregister the event if it's not OutsideMenu
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }



    private void InitializeAchievements()
    {
        // Clears every manual-unlock guard, then links and shows objects only for achievements
        // already stored as unlocked; locked ones keep whatever active state the scene gave them.
        foreach (var achievement in allAchievements)
        {
            achievement.wasProcessed = false;
            if (IsAchievementUnlocked(achievement.id))
            {
                AssignAchievementObject(achievement);
                TryActivateAchievementObject(achievement.id);
            }
        }
    }

    private void Update()
    {
        // Checked every frame so an inspector tick during play fires once; UnlockAchievement
        // ignores an empty or already-unlocked ID, but both flags are still consumed.
        foreach (var achievement in allAchievements)
        {
            if (achievement.unlockThisAchievement && !achievement.wasProcessed)
            {
                UnlockAchievement(achievement.achievementIdToUnlock);
                achievement.wasProcessed = true;
                achievement.unlockThisAchievement = false;
            }
        }
    }

    /// <summary>
    /// Re-scans the scene, inactive objects included, and rebinds each achievement to the first
    /// object with its ID, replacing any earlier reference, even with null when nothing matches.
    /// Each found object is then set active exactly when its achievement is unlocked.
    /// </summary>
    private void RefreshAchievementObjects()
    {
        Debug.Log("Refreshing achievement objects...");

        // Find all AchievementObjects in the scene
        AchievementObject[] foundObjects = FindObjectsOfType<AchievementObject>(true);
        Debug.Log($"Found {foundObjects.Length} AchievementObjects in the scene.");

        // Reassign objects by matching IDs
        foreach (var achievement in allAchievements)
        {
            GameObject newObject = null;

            // Match achievement ID with AchievementObject ID
            foreach (var obj in foundObjects)
            {
                if (obj.achievementId == achievement.id)
                {
                    newObject = obj.gameObject;
                    break;
                }
            }

            achievement.achievementObject = newObject;

            // Activate or deactivate based on unlock status
            if (achievement.achievementObject != null)
            {
                bool isUnlocked = IsAchievementUnlocked(achievement.id);
                achievement.achievementObject.SetActive(isUnlocked);
                Debug.Log($"Achievement '{achievement.id}' - Object '{achievement.achievementObject.name}', Unlocked: {isUnlocked}, Active: {achievement.achievementObject.activeSelf}");
            }
            else
            {
                Debug.LogWarning($"No AchievementObject found with ID '{achievement.id}' in the scene during refresh.");
            }
        }
    }




    /// <summary>
    /// Keeps an existing reference and only searches when the field is empty; the calls in this
    /// class pass no array, so each one searches the scene again.
    /// </summary>
    private void AssignAchievementObject(Achievement achievement, AchievementObject[] foundObjects = null)
    {
        if (achievement.achievementObject != null)
        {
            // Already assigned, no need to proceed
            return;
        }

        // Ensure foundObjects is populated only if not passed
        if (foundObjects == null)
        {
            // Passing true includes inactive objects, so objects already hidden with
            // SetActive(false) can still be found.
            foundObjects = FindObjectsOfType<AchievementObject>(true);
        }

        foreach (var obj in foundObjects)
        {
            if (obj.achievementId == achievement.id)
            {
                achievement.achievementObject = obj.gameObject;
                Debug.Log("Assigned object '" + obj.name + "' to achievement '" + achievement.id + "'.");
                return; // Exit the loop once an object is assigned
            }
        }

        // If no matching object is found
        Debug.LogWarning("No AchievementObject found with ID '" + achievement.id + "' in the scene.");
    }

    private void TryActivateAchievementObject(string achievementId)
    {
        // Uses the first entry with this ID; an unknown ID or an unlinked object leaves the scene
        // unchanged.
        Achievement achievement = allAchievements.Find(a => a.id == achievementId);

        if (achievement?.achievementObject != null)
        {
            achievement.achievementObject.SetActive(true); // Show unlocked object
            Debug.Log("Activated achievement object for: " + achievementId);
        }
    }

    public void UnlockAchievement(string achievementId)
    {
        // An already-unlocked ID returns here, so repeating the call saves nothing and skips the
        // refresh.
        if (string.IsNullOrEmpty(achievementId) || IsAchievementUnlocked(achievementId))
            return;

        // Save as unlocked
        PlayerPrefs.SetInt("ACHV_" + achievementId, 1);
        // Saving right away writes the flag to disk instead of waiting for the application to
        // quit.
        PlayerPrefs.Save();
        Debug.Log("Saved achievement '" + achievementId + "' as unlocked in PlayerPrefs.");

        // Assign achievement object and activate it immediately
        Achievement achievement = allAchievements.Find(a => a.id == achievementId);
        if (achievement != null)
        {
            AssignAchievementObject(achievement);
            TryActivateAchievementObject(achievementId); // Manually activate
            // Because the flag is already saved, the full refresh keeps this object active while
            // also rebinding every other achievement's object and showing or hiding it.
            RefreshAchievementObjects(); // Ensure objects sync properly
        }
    }

    public bool IsAchievementUnlocked(string achievementId)
    {
        // A missing key reads as 0, and any stored value other than 1 counts as locked.
        return PlayerPrefs.GetInt("ACHV_" + achievementId, 0) == 1;
    }

    public void ResetAllAchievements()
    {
        foreach (var achievement in allAchievements)
        {
            // Only keys for IDs in the list are deleted; objects are hidden but stay linked, and
            // the single Save after the loop writes all deletions at once.
            PlayerPrefs.DeleteKey("ACHV_" + achievement.id);

            if (achievement.achievementObject != null)
            {
                achievement.achievementObject.SetActive(false);
            }

            achievement.unlockThisAchievement = false;
            achievement.wasProcessed = false;
            Debug.Log("Reset achievement: " + achievement.id); // Confirm reset behavior
        }
        PlayerPrefs.Save();
        Debug.Log("All achievements reset and PlayerPrefs saved."); // Confirm all PlayerPrefs are cleared
    }


    public float GetCategoryProgress(AchievementCategory category)
    {
        int totalInCategory = 0;
        int unlockedInCategory = 0;

        foreach (var achievement in allAchievements)
        {
            if (achievement.category == category)
            {
                totalInCategory++;
                if (IsAchievementUnlocked(achievement.id))
                {
                    unlockedInCategory++;
                }
            }
        }

        // Casting before dividing keeps the fraction: 4 Math entries with 1 unlocked give 0.25. An
        // empty category returns 0 instead of dividing by zero, and duplicate IDs count once per
        // entry.
        return totalInCategory > 0 ? (float)unlockedInCategory / totalInCategory : 0f;
    }

    public List<Achievement> GetAchievementsByCategory(AchievementCategory category)
    {
        // Returns a new list, but it holds the same Achievement objects, so edits to them change
        // allAchievements.
        return allAchievements.FindAll(a => a.category == category);
    }
}
