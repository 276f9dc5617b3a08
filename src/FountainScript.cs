/*
 * Lets the player drink from this object. Each frame, Update casts a ray from the main camera
 * through the mouse cursor and records whether it hits this fountain within interactionRange.
 * Pressing E while that flag is set and the cooldown has passed plays the sound and raises the
 * first found PlayerScript's stamina. OnGUI reads the same flag to draw a prompt.
 */
using UnityEngine;

public class FountainScript : MonoBehaviour
{
    public float interactionRange = 5f;
    public float drinkCooldown = 0.35f;
    public AudioClip drinkingSound;
    private AudioSource audioSource;
    private Camera playerCamera;
    /// <summary>
    /// Starts at zero, so the first drink is possible once Time.time reaches drinkCooldown.
    /// </summary>
    private float lastDrinkTime;
    private bool isLookingAtFountain;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.clip = drinkingSound;
        playerCamera = Camera.main;
    }

    private void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(playerCamera.ScreenPointToRay(Input.mousePosition), out hit, interactionRange))
        {
            if (hit.collider.gameObject == gameObject)
            {
                isLookingAtFountain = true;
            }
            else
            {
                isLookingAtFountain = false;
            }
        }
        else
        {
            isLookingAtFountain = false;
        }

        if (Input.GetKeyDown(KeyCode.E) && isLookingAtFountain && Time.time - lastDrinkTime >= drinkCooldown)
        {
            InteractWithFountain();
        }
    }

    private void InteractWithFountain()
    {
        if (audioSource != null && drinkingSound != null)
        {
            audioSource.Play();
            Debug.Log("Playing drinking sound");
        }

        PlayerScript player = FindObjectOfType<PlayerScript>();
        if (player != null)
        {
            // Below 90 adds 10, and the next check may then set it to 100; e.g. 85 becomes 95 and
            // then 100, while 50 becomes 60.
            if (player.stamina < 90)
            {
                player.stamina += 10;
                Debug.Log("Stamina set to 100");
            }
            if (player.stamina >= 90 && player.stamina < 101)
            {
                player.stamina = 100; // Set stamina to 100
                Debug.Log("Stamina set to 100");
            }
        }
        lastDrinkTime = Time.time;
    }

    private void OnGUI()
    {
        if (isLookingAtFountain && Vector3.Distance(playerCamera.transform.position, transform.position) <= interactionRange)
        {
            Vector3 textPosition = playerCamera.WorldToScreenPoint(transform.position + Vector3.up * 1.5f);
            // GUI coordinates run down from the top, so the screen-point y is flipped; the 150x50
            // box is centred on that point.
            GUI.Box(new Rect(textPosition.x - 75, Screen.height - textPosition.y - 25, 150, 50), "E: Drink");
        }
    }
}
