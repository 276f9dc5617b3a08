/*
 * Play swaps in closedSprite, starts the AudioSource and calls baldi.ActivateAntiHearing(30f).
 * Update pauses the audio while Time.timeScale is 0 and resumes it while baldi.antiHearingTime is
 * positive.
 */
using UnityEngine;

public class TapePlayerScript : MonoBehaviour
{

	public Sprite closedSprite;
	public SpriteRenderer sprite;
	public BaldiScript baldi;
	AudioSource audioDevice;

	// Use this for initialization
	void Start()
	{
		audioDevice = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update()
	{
		if (audioDevice.isPlaying & Time.timeScale == 0f)
		{
			audioDevice.Pause();
		}
		else if (Time.timeScale > 0f & baldi.antiHearingTime > 0)
		{
			audioDevice.UnPause();
		}
	}

	public void Play()
	{
		sprite.sprite = closedSprite;
		audioDevice.Play();
		baldi.ActivateAntiHearing(30f);
	}
}
