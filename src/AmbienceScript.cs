/*
 * Sometimes plays a random ambience clip from the position of aiLocation, and skips the call while
 * a clip is still playing.
 */
using UnityEngine;

public class AmbienceScript : MonoBehaviour
{

    public Transform aiLocation;
    public AudioClip[] sounds;
    public AudioSource audioDevice;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void PlayAudio()
    {
        // Rounding a value from 0 to 2 gives 0 only below 0.5, so about one call in four plays a
        // sound.
        int randomChance = Mathf.RoundToInt(Random.Range(0f, 2f));
        if (!audioDevice.isPlaying & randomChance == 0)
        {
            transform.position = aiLocation.position;
            int random = Mathf.RoundToInt(Random.Range(0f, sounds.Length - 1)); 
            audioDevice.PlayOneShot(sounds[random]);
        }
    }
}
