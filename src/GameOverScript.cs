/*
 * Shows a game-over picture, usually one of five sprites and otherwise the rare one. After 30
 * seconds it returns to the main menu, or for the rare picture enlarges it, tints it red, plays
 * the attached audio and quits five seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverScript : MonoBehaviour
{
    public Sprite[] images = new Sprite[5];
    private Image image;
    private float delay;
    public Sprite rare;
    private float chance;
    private AudioSource audioDevice;

    void Start()
    {
        image = GetComponent<Image>();
        audioDevice = GetComponent<AudioSource>();
        delay = 30.0f;
        // A roll over 1 to 99 reaches 98 or more about once in 98 tries, and that case picks the
        // rare sprite.
        chance = Random.Range(1f, 99f);
        if (chance < 98)
        {
            int j = Mathf.RoundToInt(Random.Range(0f, 4f));
            image.sprite = images[j];
        }
        else
        {
            image.sprite = rare;
        }
    }

    void Update()
    {
        delay -= (1.0f * Time.deltaTime);
        if (delay <= 0)
        {
            if (chance < 98)
            {
                SceneManager.LoadScene("BetaMainMenu");
            }
            else
            {
                image.transform.localScale = new Vector3(5.0f, 5.0f, 1.0f);
                image.color = Color.red;
                // Checking isPlaying keeps the clip from restarting on every frame of the
                // five-second window.
                if (!audioDevice.isPlaying)
                {
                    audioDevice.Play();
                }

                if (delay <= -5)
                {
                    Application.Quit();
                }
            }
        }
    }
}
