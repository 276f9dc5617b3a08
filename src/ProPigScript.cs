/*
 * Runs the boss fight. Each hit lowers health by one, and Update sets the NavMeshAgent's speed
 * from the current health. A defeat sequence, run once under isDead, stops movement, saves
 * completion flags, plays the achievement and schedules the results scene. Player touches are
 * handled only while isDead is false.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Boss that loses health when hit by objects named "AntiProPigObject". Touching the player while
/// alive wipes saved progress. At zero health it sets completion flags, shows an achievement and loads a
/// results scene after 5 seconds.
/// </summary>
public class ProPigScript : MonoBehaviour
{
    public int maxHealth = 20;
    public AudioClip impactSound;
    /// <summary>
    /// Counts seconds while health is 20; once it passes 15, Update pulls it back between 14 and
    /// 15.
    /// </summary>
    public float Timer;
    public AudioClip achievementSound;
    public string playerTagName = "Player";
    public Slider healthSlider;
    public GameObject achievementTextPrefab;
    public float slowDuration = 0.5f;
    public float slowFactor = 0.7f;

    private AudioSource audioSource;
    private NavMeshAgent navMeshAgent;
    /// <summary>
    /// Captured from the agent in Start; SlowDown scales this value and then restores it.
    /// </summary>
    private float originalSpeed;
    private int currentHealth;
    private bool isDead = false;

    public bool Hardcore;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        navMeshAgent = GetComponent<NavMeshAgent>();

        if (audioSource == null)
        {
            Debug.LogWarning("AudioSource component missing on ProPig!");
        }

        if (navMeshAgent != null)
        {
            originalSpeed = navMeshAgent.speed;
        }
        else
        {
            Debug.LogError("NavMeshAgent component missing on ProPig! Please add a NavMeshAgent.");
        }

        currentHealth = maxHealth;

        if (healthSlider != null)
        {
            healthSlider.maxValue = maxHealth;
            healthSlider.value = currentHealth;
        }
        else
        {
            Debug.LogWarning("Health slider is not assigned!");
        }
    }

    void Update()
    {
        // Compares against 20, not maxHealth. Timer climbs to 15 and then drops back to 14, so the
        // agent is held at speed 0 for as long as health stays 20.
        if (currentHealth == 20)
        {
            Timer += 1f * Time.deltaTime;
            if (Timer < 15f && navMeshAgent != null && navMeshAgent.isActiveAndEnabled)
            {
                navMeshAgent.speed = 0f;
            }
            if (Timer > 15f)
            {
                Timer = 14;
            }
        }
        // Rewritten every frame while health is 19, overriding the slowed speed that SlowDown sets
        // after the first hit.
        if (currentHealth == 19 && navMeshAgent != null && navMeshAgent.isActiveAndEnabled)
        {
            navMeshAgent.speed = 27f;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Matched by exact GameObject name. Hits still count and the object is still destroyed
        // after death, but health stays at 0.
        if (collision.gameObject.name == "AntiProPigObject")
        {
            PlayImpactSound();
            DecreaseHealth(1);

            if (currentHealth > 0)
            {
                // No slowdown on the killing hit; StopProPigMovement has already stopped all
                // coroutines and set the speed to 0.
                StartCoroutine(SlowDown());
            }

            Destroy(collision.gameObject);
        }
        else if (!isDead && collision.gameObject.CompareTag(playerTagName))
        {
            // The wipe runs first, then ResetAchievementProgressOnTouch writes the five progress
            // keys back as 0. In the reverse order, DeleteAll would remove those zeros.
            ResetAllPlayerPrefs();
            ResetAchievementProgressOnTouch();
            Debug.Log("Player touched! All PlayerPrefs and achievement progress reset.");
        }
    }

    private void PlayImpactSound()
    {
        if (audioSource != null && impactSound != null)
        {
            audioSource.PlayOneShot(impactSound);
        }
        else
        {
            Debug.LogWarning("AudioSource or impactSound not set!");
        }
    }

    private void DecreaseHealth(int amount)
    {
        currentHealth -= amount;
        // Floors health at 0, so the zero check below still fires when amount overshoots.
        if (currentHealth < 0)
        {
            currentHealth = 0;
        }

        if (healthSlider != null)
        {
            healthSlider.value = currentHealth;
        }

        Debug.Log($"ProPig's health: {currentHealth}");

        if (currentHealth == 0 && !isDead)
        {
            // isDead is set first, so the sequence runs only once even if more hits arrive.
            isDead = true;
            StopProPigMovement();
            RenameToBossDefeated();
            SetCompletionPlayerPrefs();
            GrantAchievement();
            // Called by method name after 5 seconds, so renaming LoadResultsScene would stop the
            // scene load.
            Invoke("LoadResultsScene", 5f);
        }
    }

    private System.Collections.IEnumerator SlowDown()
    {
        if (navMeshAgent != null && navMeshAgent.isActiveAndEnabled)
        {
            navMeshAgent.speed = originalSpeed * slowFactor;
            Debug.Log("ProPig slowed down.");

            // If StopAllCoroutines runs during this wait, the restore below never happens and the
            // speed stays where it was set.
            yield return new WaitForSeconds(slowDuration);

            navMeshAgent.speed = originalSpeed;
            Debug.Log("ProPig speed restored.");
        }
    }

    private void StopProPigMovement()
    {
        // Cancels any pending SlowDown so it cannot restore the speed after it is set to 0.
        StopAllCoroutines();
        if (navMeshAgent != null && navMeshAgent.isActiveAndEnabled)
        {
            navMeshAgent.speed = 0;
            Debug.Log("ProPig has stopped because health is 0.");
        }
    }

    private void GrantAchievement()
    {
        if (audioSource != null && achievementSound != null)
        {
            audioSource.PlayOneShot(achievementSound);
        }
        else
        {
            Debug.LogWarning("AudioSource or achievementSound not set!");
        }

        if (achievementTextPrefab != null)
        {
            // Parented to the first Canvas that FindObjectOfType returns; worldPositionStays is
            // false, so the prefab keeps its local layout.
            GameObject achievementText = Instantiate(achievementTextPrefab, FindObjectOfType<Canvas>().transform, false);

            Text textComponent = achievementText.GetComponent<Text>();
            if (textComponent != null)
            {
                textComponent.text = "Achievement Get!";
                achievementText.SetActive(true);
            }
            else
            {
                Debug.LogWarning("Achievement Text Prefab does not have a Text component!");
                achievementText.SetActive(true);
            }
        }
        else
        {
            Debug.LogWarning("Achievement Text Prefab is not assigned!");
        }

        Debug.Log("Achievement Granted!");
    }

    private void LoadResultsScene()
    {
        if (!Hardcore)
        {
            // Hardcore selects Results5; otherwise Results4 loads.
            SceneManager.LoadScene("Results4");
        }
        if (Hardcore)
        {
            SceneManager.LoadScene("Results5");
        }
        
    }

    private void ResetAllPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    private void RenameToBossDefeated()
    {
        // Changes only this GameObject's name; the collision checks above test the other object's
        // name, so they are unaffected.
        gameObject.name = "BossDefeated";
        Debug.Log("ProPig renamed to BossDefeated.");
    }

    private void SetCompletionPlayerPrefs()
    {
        // Sets five progress floats to 1 and unlocks Planet2. ResetAchievementProgressOnTouch
        // zeroes the same five, and only DeleteAll clears Planet2.
        PlayerPrefs.SetFloat("test51", 1f);
        PlayerPrefs.SetFloat("test52", 1f);
        PlayerPrefs.SetFloat("test53", 1f);
        PlayerPrefs.SetFloat("test54", 1f);
        PlayerPrefs.SetFloat("test55", 1f);
        PlayerPrefs.SetInt("Planet2", 1);
        PlayerPrefs.Save();
        Debug.Log("Completion PlayerPrefs set, Planet2 unlocked.");
    }

    private void ResetAchievementProgressOnTouch()
    {
        PlayerPrefs.SetFloat("test51", 0f);
        PlayerPrefs.SetFloat("test52", 0f);
        PlayerPrefs.SetFloat("test53", 0f);
        PlayerPrefs.SetFloat("test54", 0f);
        PlayerPrefs.SetFloat("test55", 0f);
        PlayerPrefs.Save();
    }
}
