/*
 * Moves an object toward the player each frame until it is within stopDistance, then plays a sound
 * once and shows a skip button. After the clip's length, or at once with no clip, it returns the
 * object to its start and loads the OutsideMenu scene; pressing skip does the same without
 * waiting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ObjectBehavior : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float stopDistance = 0.1f;
    public AudioClip soundEffect;
    public Button skipButton;
    public Transform player;

    private AudioSource audioSource;
    private Vector3 originalPosition;
    /// <summary>
    /// Latches once the object arrives, so the approach and the sound each run only once.
    /// </summary>
    private bool isNearPlayer = false;

    void Start()
    {
        originalPosition = transform.position;
        audioSource = GetComponent<AudioSource>();
        skipButton.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, player.position) > stopDistance && !isNearPlayer)
        {
            Vector3 direction = (player.position - transform.position).normalized;
            // Moves moveSpeed units per second. If one step is longer than stopDistance it can
            // pass the player, and the next frame moves it back.
            transform.position += direction * moveSpeed * Time.deltaTime;
        }
        else if (!isNearPlayer)
        {
            isNearPlayer = true;
            PlayAudioAndShowButton();
        }
    }

    private void PlayAudioAndShowButton()
    {
        if (soundEffect != null)
        {
            audioSource.PlayOneShot(soundEffect);
        }

        skipButton.gameObject.SetActive(true);
        StartCoroutine(WaitForAudioAndReturn());
    }

    private System.Collections.IEnumerator WaitForAudioAndReturn()
    {
        // Waits zero seconds when there is no clip, so the scene loads right away.
        yield return new WaitForSeconds(soundEffect != null ? soundEffect.length : 0f);

        skipButton.gameObject.SetActive(false);
        transform.position = originalPosition;

        SceneManager.LoadScene("OutsideMenu");
    }

    public void OnSkipButtonPressed()
    {
        skipButton.gameObject.SetActive(false);
        transform.position = originalPosition;

        SceneManager.LoadScene("OutsideMenu");
    }
}
