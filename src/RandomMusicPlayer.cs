/*
 * Plays randomly chosen tracks back to back: whenever the AudioSource stops, Update picks another
 * one.
 */
using UnityEngine;

public class RandomMusicPlayer : MonoBehaviour
{
    public AudioClip[] musicTracks;
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (musicTracks.Length > 0)
        {
            PlayRandomTrack();
        }
    }

    void Update()
    {
        if (!audioSource.isPlaying && musicTracks.Length > 0) // If the current track has ended, select a new one
        {
            PlayRandomTrack();
        }
    }

    void PlayRandomTrack()
    {
        // The int overload excludes the upper bound, so the index runs from 0 to Length - 1, and
        // the same track can play twice in a row.
        int randomIndex = Random.Range(0, musicTracks.Length);
        audioSource.clip = musicTracks[randomIndex];
        audioSource.Play();
    }
}
