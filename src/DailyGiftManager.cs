/*
 * Runs a once-per-24-hours gift that adds a random amount of BCoins stored in PlayerPrefs. It also
 * shows a rocket object once a Planet 2 flag in PlayerPrefs is set. Start loads the last claim
 * time and wires the button. Update counts down, unlocks claiming and watches the Planet 2 flag.
 * ClaimDailyGift pays out and stores the claim time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Globalization;

public class DailyGiftManager : MonoBehaviour
{
    public Button dailyGiftButton;
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI giftWonText;
    public int minGiftAmount = 1;
    public int maxGiftAmount = 20;
    public string rocketObjectName = "ROCKET";  // Name of the rocket GameObject to toggle

    private GameObject rocketObject;
    private const string LastClaimedKey = "DailyGiftLastClaimed";
    private const string BCOIN_KEY = "BCoins";
    private const string Planet2UnlockedKey = "Planet2";
    private DateTime lastClaimedTime;
    private TimeSpan timeRemaining;
    private bool canClaim = false;
    private bool planet2Unlocked = false;  // Track the Planet 2 unlock state

    /// <summary>
    /// The same format and invariant culture are used both to write and to parse the stored time,
    /// so the string round-trips.
    /// </summary>
    private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.fffffff UTC";

    void Start()
    {
        // Mencari GameObject dengan nama "ROCKET" di dalam scene
        rocketObject = GameObject.Find(rocketObjectName);

        // Pastikan GameObject ditemukan
        if (rocketObject == null)
        {
            Debug.LogWarning("GameObject with name '" + rocketObjectName + "' not found in the scene!");
        }

        // Memeriksa apakah Planet 2 sudah terbuka
        planet2Unlocked = PlayerPrefs.GetInt(Planet2UnlockedKey, 0) == 1;

        // Memperbarui visibilitas GameObject ROCKET
        UpdateRocketVisibility();

        string lastClaimed = PlayerPrefs.GetString(LastClaimedKey, "");
        if (!string.IsNullOrEmpty(lastClaimed))
        {
            // The two styles keep the parsed value in UTC to match DateTime.UtcNow. A missing or
            // unparseable value becomes one day ago, which makes the gift claimable on the first
            // Update.
            if (!DateTime.TryParseExact(lastClaimed, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out lastClaimedTime))
            {
                Debug.LogError("Failed to parse last claimed time string: " + lastClaimed);
                lastClaimedTime = DateTime.UtcNow.AddDays(-1);
            }
        }
        else
        {
            lastClaimedTime = DateTime.UtcNow.AddDays(-1);
        }

        if (dailyGiftButton != null)
        {
            dailyGiftButton.onClick.AddListener(ClaimDailyGift);
        }
        else
        {
            Debug.LogError("Daily Gift Button not assigned in the Inspector!");
        }

        UpdateDailyGiftState();
        ClearGiftWonText();
    }

    void Update()
    {
        if (!canClaim)
        {
            TimeSpan timeSinceLastClaim = DateTime.UtcNow - lastClaimedTime;
            // For example, a claim made 23 hours ago leaves 1 hour remaining. Once this reaches
            // zero or less, canClaim flips and the countdown stops updating.
            timeRemaining = TimeSpan.FromHours(24) - timeSinceLastClaim;

            if (timeRemaining <= TimeSpan.Zero)
            {
                canClaim = true;
                UpdateDailyGiftState();
            }

            if (timerText != null)
            {
                string formattedTime = string.Format("{0:D2}:{1:D2}:{2:D2}", timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds);
                timerText.text = "Next Gift: " + formattedTime;
            }
        }
        else
        {
            if (timerText != null)
            {
                timerText.text = "Daily Gift Ready!";
            }
        }

        // Memeriksa apakah Planet 2 telah dibuka
        bool currentPlanet2Unlocked = PlayerPrefs.GetInt(Planet2UnlockedKey, 0) == 1;
        if (currentPlanet2Unlocked != planet2Unlocked)
        {
            planet2Unlocked = currentPlanet2Unlocked;
            UpdateRocketVisibility();
        }
    }

    void ClaimDailyGift()
    {
        if (canClaim)
        {
            // The integer Random.Range excludes its upper bound, so the +1 makes the defaults
            // yield 1 to 20 inclusive.
            int giftAmount = UnityEngine.Random.Range(minGiftAmount, maxGiftAmount + 1);

            int currentBCoins = PlayerPrefs.GetInt(BCOIN_KEY, 0);
            currentBCoins += giftAmount;
            PlayerPrefs.SetInt(BCOIN_KEY, currentBCoins);
            PlayerPrefs.Save();

            // Saving the claim time restarts the 24-hour window, both for this session and for the
            // next Start.
            lastClaimedTime = DateTime.UtcNow;
            PlayerPrefs.SetString(LastClaimedKey, lastClaimedTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
            PlayerPrefs.Save();

            canClaim = false;
            UpdateDailyGiftState();

            Debug.Log("Claimed daily gift: " + giftAmount + " BCoins!");
            SetGiftWonText("You won " + giftAmount + " BCoins!");
        }
        else
        {
            Debug.Log("Daily gift not ready yet.");
            SetGiftWonText("Daily gift not ready yet.");
        }
    }

    void UpdateDailyGiftState()
    {
        if (dailyGiftButton != null)
        {
            // Keeps the button clickable only while a claim is allowed.
            dailyGiftButton.interactable = canClaim;
        }
    }

    void SetGiftWonText(string message)
    {
        if (giftWonText != null)
        {
            giftWonText.text = message;
        }
        else
        {
            Debug.LogWarning("Gift Won Text not assigned in the Inspector!");
        }
    }

    void ClearGiftWonText()
    {
        if (giftWonText != null)
        {
            giftWonText.text = "";
        }
    }

    // Fungsi untuk memperbarui visibilitas GameObject ROCKET saat Planet 2 terbuka
    void UpdateRocketVisibility()
    {
        if (rocketObject != null)
        {
            rocketObject.SetActive(planet2Unlocked);  // Menyalakan ROCKET jika Planet 2 telah terbuka
        }
    }
}
