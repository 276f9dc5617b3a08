using UnityEngine;

/// <summary>
/// Must sit on a trigger collider. Every physics step that silinda overlaps it, silinda is moved
/// back to the fixed world position.
/// </summary>
public class TeleportOnTouch : MonoBehaviour
{
    // Reference to the silinda object
    [SerializeField] private GameObject silinda;  // This is the silinda object
    [SerializeField] private AudioClip teleportSound;  // Sound to be played

    // Fixed teleport position
    private Vector3 teleportPosition = new Vector3(-340.652f, 39.93f, 1854.43f);
    private AudioSource audioSource;  // Reference to the AudioSource component
    /// <summary>
    /// This flag is never reset, so the sound plays on the first teleport only and every later one
    /// is silent.
    /// </summary>
    private bool hasPlayedSound = false;  // Flag to ensure the sound is played only once

    void Start()
    {
        // Add AudioSource component automatically
        audioSource = gameObject.AddComponent<AudioSource>();  // Add the AudioSource component
    }

    // Using OnTriggerStay instead of OnCollisionEnter (to detect collision while staying)
    void OnTriggerStay(Collider other)
    {
        // Check if the objects overlap with the silinda object
        if (other.gameObject == silinda)
        {
            // Set the silinda's position to the teleport position
            silinda.transform.position = teleportPosition;
            
            // Logs once for every physics step the overlap lasts, not once per teleport.
            Debug.Log($"{silinda.name} teleported to {teleportPosition}");
            
            // Play sound if it hasn't been played yet
            if (!hasPlayedSound && teleportSound != null)
            {
                audioSource.PlayOneShot(teleportSound);  // Play sound
                hasPlayedSound = true;  // Prevent sound from playing again
            }
        }
    }
}
