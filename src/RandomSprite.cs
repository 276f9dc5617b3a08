/*
 * Gives the SpriteRenderer a random sprite from the array once, at Start.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{

	public Sprite[] sprites;

	void Start()
	{
		int index = Random.Range(0, sprites.Length);
		GetComponent<SpriteRenderer>().sprite = sprites[index];
	}
}
