/*
 * Controls a door that starts locked and unlocks once the game controller's notebook count reaches
 * 10. It swaps the inside and outside materials between locked, closed and open. Update runs the
 * timers, the trigger callbacks open the door and play sounds, and LockDoor relocks it for a given
 * time. After that time, Update unlocks it again if the notebook requirement has been met.
 */
using UnityEngine;
using UnityEngine.AI;

public class LastDoorScript : MonoBehaviour
{
	public GameControllerScript gc;

	public BaldiScript baldi;

	public MeshCollider barrier;

	public GameObject obstacle;

	public MeshCollider trigger;

	public MeshRenderer inside;

	public MeshRenderer outside;

	public Material closed;

	public Material open;

	public Material locked;

	public AudioClip doorOpen;

	public AudioClip baldiDoor;

	private float openTime;

	private float lockTime;

	private bool bDoorOpen;

	private bool bDoorLocked;

	private bool requirementMet;

	private AudioSource myAudio;

	private void Start()
	{
		this.myAudio = base.GetComponent<AudioSource>();
		this.bDoorLocked = true;
	}

	private void Update()
	{
		// requirementMet latches, so this first unlock happens once; any later relock is undone by
		// the lockTime branch below instead.
		if (!this.requirementMet && this.gc.notebooks >= 10)
		{
			this.requirementMet = true;
			this.UnlockDoor();
		}
		if (this.openTime > 0f)
		{
			this.openTime -= 1f * Time.deltaTime;
		}
		// Counts the lock down; for example, LockDoor(15f) keeps the door locked for about 15
		// seconds before the else branch unlocks it.
		if (this.lockTime > 0f)
		{
			this.lockTime -= Time.deltaTime;
		}
		else if (this.bDoorLocked && this.requirementMet)
		{
			this.UnlockDoor();
		}
		// Closes the door only after the 2-second open timer has run out; a locked door keeps its
		// locked material instead.
		if (this.openTime <= 0f && this.bDoorOpen && !this.bDoorLocked)
		{
			this.bDoorOpen = false;
			this.inside.sharedMaterial = this.closed;
			this.outside.sharedMaterial = this.closed;
		}
	}

	/// <summary>
	/// Resets openTime to 2 on every physics step that something stays inside, so the door stays
	/// open while occupied.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		if (!this.bDoorLocked)
		{
			this.bDoorOpen = true;
			this.inside.sharedMaterial = this.open;
			this.outside.sharedMaterial = this.open;
			this.openTime = 2f;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Before 10 notebooks the player only hears the baldiDoor clip; the early return skips the
		// open sound and the alert to Baldi.
		if (this.gc.notebooks < 10 && other.tag == "Player")
		{
			this.myAudio.PlayOneShot(this.baldiDoor, 1f);
			return;
		}
		if (!this.bDoorLocked)
		{
			this.myAudio.PlayOneShot(this.doorOpen, 1f);
			if (other.tag == "Player" && this.baldi.isActiveAndEnabled)
			{
				this.baldi.Hear(base.transform.position, 1f);
			}
		}
	}

	/// <summary>
	/// Enables the barrier collider and the obstacle object so nothing can pass while the door is
	/// locked.
	/// </summary>
	public void LockDoor(float time)
	{
		this.barrier.enabled = true;
		this.obstacle.SetActive(true);
		this.bDoorLocked = true;
		this.lockTime = time;
		this.inside.sharedMaterial = this.locked;
		this.outside.sharedMaterial = this.locked;
	}

	private void UnlockDoor()
	{
		this.barrier.enabled = false;
		this.obstacle.SetActive(false);
		this.bDoorLocked = false;
		this.inside.sharedMaterial = this.closed;
		this.outside.sharedMaterial = this.closed;
	}
}
