/*
 * Loops soundClip while the PlayerScript on the same object has guilt above 0 and playerSpeed at
 * or above speedThreshold, and stops it otherwise. isPlaying tracks the state, so Play and Stop
 * are called only when it changes, not every frame.
 */
using UnityEngine;

public class PhysicsScript : MonoBehaviour
{
    public AudioClip soundClip;
    public float speedThreshold = 11f;
    private AudioSource audioSource;
    private Rigidbody rb;
    private PlayerScript playerScript;
    private bool isPlaying = false;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
        playerScript = GetComponent<PlayerScript>();

        audioSource.loop = true;
        audioSource.clip = soundClip;
    }

    void Update()
    {
        // With the default threshold of 11, a speed of 10.9 stops the loop and 11 starts it.
        if (playerScript.guilt > 0 && playerScript.playerSpeed >= speedThreshold)
        {
            if (!isPlaying)
            {
                PlaySound();
            }
        }
        else
        {
            if (isPlaying)
            {
                StopSound();
            }
        }
    }

    void PlaySound()
    {
        audioSource.Play();
        isPlaying = true;
    }

    void StopSound()
    {
        audioSource.Stop();
        isPlaying = false;
    }
}
