/*
 * While the selected inventory item is 32 and the right mouse button is held, launches physics
 * copies of a prefab from just in front of this object along the camera's view and plays a looping
 * sound. Releasing the button or switching items stops the sound.
 */
using UnityEngine;

public class BiteTheDust : MonoBehaviour
{
    public GameControllerScript gc;
    public GameObject spritePrefab;
    public int spriteCount = 10;
    public float spawnRate = 0.1f;
    public float launchForce = 5f;
    public float spread = 2f;
    public AudioSource audioSource;// Continuous sound source
    public AudioClip loopSound;// Assign in Inspector (a looping sound)

    /// <summary>
    /// Tracks whether the loop sound has been started, so it starts once per hold and stops once on
    /// release.
    /// </summary>
    private bool isFiring = false;
    private float nextSpawnTime = 0f;
    public float DespawnTime = 0f;

    // Update is called once per frame
    void Update()
    {
        if (gc.item[gc.itemSelected] == 32)
        {
            if (Input.GetMouseButton(1)) // Right-click held
            {
                if (!isFiring)
                {
                    isFiring = true;
                    if (!audioSource.isPlaying && loopSound != null)
                    {
                        audioSource.clip = loopSound;
                        audioSource.loop = true;// Ensure looping
                        audioSource.Play();// Start the loop
                    }
                }

                // At most one spawn per frame: with spawnRate 0.1 that caps it at ten per second,
                // and fewer at low frame rates.
                if (Time.time >= nextSpawnTime)
                {
                    nextSpawnTime = Time.time + spawnRate;
                    SpawnSprite();
                }
            }
            else if (isFiring)
            {
                isFiring = false;
                audioSource.Stop();// Stop the loop when releasing right-click
            }
        }
        else if (isFiring)
        {
            isFiring = false;
            audioSource.Stop();// Ensure it stops when switching items
        }
    }

    void SpawnSprite()
    {
        if (spritePrefab == null) return;

        GameObject sprite = Instantiate(spritePrefab, transform.position + transform.forward * 1.5f, Quaternion.identity);
        Rigidbody rb = sprite.GetComponent<Rigidbody>();

        if (rb != null)
        {
            // Each axis gets an independent offset between -spread and spread, so with the default
            // of 2 the shots scatter by up to 2 units per second per axis from the aim.
            Vector3 randomSpread = new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), Random.Range(-spread, spread));
            rb.velocity = (Camera.main.transform.forward * launchForce) + randomSpread;
            rb.useGravity = true;
        }

        // With DespawnTime at its default of 0, the sprite is removed right after the current
        // frame.
        Destroy(sprite, DespawnTime); // Despawn sprite
    }
}
