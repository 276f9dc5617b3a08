/*
 * When the player enters during finale mode with exitsReached below 0, it records an exit, lowers
 * the entrance and calls Hear at this position with 5.
 */
using UnityEngine;

public class NearExitTriggerScript : MonoBehaviour
{
	public GameControllerScript gc;
	public EntranceScript es;

	void OnTriggerEnter(Collider other)
	{
		if (gc.exitsReached < 0 & gc.finaleMode & other.tag == "Player")
		{
			gc.ExitReached();
			es.Lower();
			gc.baldiScrpt.Hear(transform.position, 5f);
		}
	}
}
