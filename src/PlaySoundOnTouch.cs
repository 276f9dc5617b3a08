/*
 * Plays a clip once each time an object tagged Player enters the trigger; leaving the trigger
 * resets it, so the next entry plays again.
 */
using UnityEngine;

public class PlaySoundOnTouch : MonoBehaviour
{
    public AudioClip soundClip;
    private bool hasPlayed = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !hasPlayed)
        {
            AudioSource audioSource = GetComponent<AudioSource>();
            if (audioSource != null && soundClip != null)
            {
                audioSource.PlayOneShot(soundClip);
                // Set only after a successful play, so a missing clip or source logs a warning on
                // every entry.
                hasPlayed = true;
            }
            else
            {
                Debug.LogWarning("AudioSource or AudioClip is missing!");
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            hasPlayed = false;
        }
    }
}
