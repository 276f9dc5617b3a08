using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The coin count lives only in PlayerPrefs under BCOIN_KEY; BCoins is refreshed from it every
/// frame.
/// </summary>
public class BCoin : MonoBehaviour
{
    public AudioClip pickupSound;
    private AudioSource audioSource;
    private Camera mainCamera; 
    public float BCoins;
    public const string BCOIN_KEY = "BCoins"; // Key for PlayerPrefs
    public Text coinText;
    public Button startBetaButton; // Reference to the button

    void Start()
    {
        mainCamera = Camera.main; // Reference the main camera
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = pickupSound;

        // 🔹 Check if the player is new
        if (!PlayerPrefs.HasKey(BCOIN_KEY))
        {
            // New players start with 3. A key that already exists, even holding 0, skips this.
            PlayerPrefs.SetInt(BCOIN_KEY, 3); // First-time setup
            PlayerPrefs.Save();
            Debug.Log("First-time player detected. BCoins set to 3.");
        }

        // Ensure the text is hidden at the start
        if (coinText != null)
        {
            coinText.gameObject.SetActive(false);
        }

        // Attach button listener
        if (startBetaButton != null)
        {
            startBetaButton.onClick.AddListener(OnStartBetaClicked);
        }
    }

    void Update()
    {
        int coins = PlayerPrefs.GetInt(BCOIN_KEY, 0);// Always fetch the latest value
        BCoins = coins;

        // Both checks use the main camera: it must be within 10 units and its forward ray must hit
        // this coin.
        if (IsPlayerClose() && IsLookingAtCoin() && Input.GetKeyDown(KeyCode.E))
        {
            CollectBCoin();
        }
    }

    bool IsPlayerClose()
    {
        float distance = Vector3.Distance(mainCamera.transform.position, transform.position);
        return distance < 10f;
    }

    bool IsLookingAtCoin()
    {
        Ray ray = new Ray(mainCamera.transform.position, mainCamera.transform.forward);
        RaycastHit hit;
        // The ray stops at the first collider, so anything in front blocks pickup, and the coin
        // needs its own collider.
        return Physics.Raycast(ray, out hit, 10f) && hit.transform == transform;
    }

    void CollectBCoin()
    {
        audioSource.Play(); // Play the pickup sound

        int coins = PlayerPrefs.GetInt(BCOIN_KEY, 0);
        coins++;
        PlayerPrefs.SetInt(BCOIN_KEY, coins);
        PlayerPrefs.Save();

        if (coinText != null)
        {
            coinText.text = $"BCoin +1\nCurrent BCoins: {coins}";
            coinText.gameObject.SetActive(true);
            StartCoroutine(FadeOutCoinText());
        }

        // Destruction waits for the clip length so the pickup sound can finish.
        transform.position = Vector3.zero; // Moves it to the origin
        GetComponent<Collider>().enabled = false; // So it can't be collected again there
        Destroy(gameObject, pickupSound.length); // Destroys after sound plays
    }

    IEnumerator FadeOutCoinText()
    {
        // Alpha snaps back to 1 first, so text left faded by an earlier pickup shows again.
        coinText.CrossFadeAlpha(1, 0, false);
        coinText.CrossFadeAlpha(0, 2.0f, false);
        yield return new WaitForSeconds(2);

        coinText.gameObject.SetActive(false);
    }

    // Start Beta Main Menu logic
    void OnStartBetaClicked()
    {
        int coins = PlayerPrefs.GetInt(BCOIN_KEY, 0);

        // Example: 1000 coins leave 1. The deduction is saved before the scene loads.
        if (coins >= 999) // Check if the player has at least 999 BCoins
        {
            coins -= 999; // Deduct 999 BCoins
            PlayerPrefs.SetInt(BCOIN_KEY, coins);
            PlayerPrefs.Save();
            SceneManager.LoadScene("BetaMainMenu");
        }
        else
        {
            Debug.Log("You need at least 999 BCoins to access the Beta Main Menu.");
        }
    }
}
