/*
 * Turns a clock image 15 degrees per tick, with ticks that come faster as Baldi's anger rises.
 * When the hand reaches 90 degrees, Baldi's agent is warped to the "El_Door" object nearest the
 * player. A single coroutine started in Start drives the ticking, the sound, the angle check and
 * the teleport.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class ClockScript : MonoBehaviour
{
    public RawImage rawImage;
    private float rotationAngle;
    public BaldiScript bs;
    public GameObject baldi;
    public GameObject player;
    private NavMeshAgent baldiAgent;
    public bool areDoorsAvailable;
    public bool isRotationBetween85And95;
    public AudioClip rotationSound;
    private AudioSource audioSource;

    void Start()
    {
        baldiAgent = baldi.GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(RotateBasedOnAnger());
    }

    IEnumerator RotateBasedOnAnger()
    {
        while (true)
        {
            // The delay is 3 / max(1, anger + 2 × tempAnger). With anger 2 and tempAnger 0.5 that
            // gives 3 / 3 = 1 second. With no anger the floor of 1 holds it at 3 seconds.
            float delayTime = 1f / Mathf.Max(1f, bs.baldiAnger + (bs.baldiTempAnger * 2)) * 3f;
            yield return new WaitForSeconds(delayTime);

            rotationAngle -= 15f;
            rawImage.rectTransform.rotation = Quaternion.Euler(0, 0, rotationAngle);
            PlayRotationSound();
            // eulerAngles.z is normalized to 0–360, so −15 reads as 345. In 15-degree steps from
            // zero, only 90 falls in this window: it is reached on the 18th tick, when the angle
            // is −270, and again every 24 ticks after that. The window tolerates small float error
            // around 90.
            isRotationBetween85And95 = rawImage.rectTransform.rotation.eulerAngles.z >= 85 && rawImage.rectTransform.rotation.eulerAngles.z <= 95;

            CheckForDoors();

            if (isRotationBetween85And95)
            {
                if (areDoorsAvailable)
                {
                    TeleportBaldiToNearestDoor();
                }
            }
        }
    }

    void PlayRotationSound()
    {
        if (rotationSound != null && audioSource != null)
        {
            audioSource.PlayOneShot(rotationSound);
        }
        else
        {
            Debug.LogWarning("AudioClip or AudioSource is missing!");
        }
    }

    void CheckForDoors()
    {
        // Every tick scans all active GameObjects by name. A door only has to contain "El_Door"
        // somewhere in its name to count.
        GameObject[] doors = FindObjectsOfType<GameObject>().Where(go => go.name.Contains("El_Door")).ToArray();

        if (doors.Length > 0)
        {
            areDoorsAvailable = true;
        }
        else
        {
            areDoorsAvailable = false;
        }
    }

    void TeleportBaldiToNearestDoor()
    {
        GameObject[] doors = FindObjectsOfType<GameObject>().Where(go => go.name.Contains("El_Door")).ToArray();

        if (doors.Length == 0)
        {
            Debug.LogWarning("No doors with 'El_Door' found.");
            return;
        }

        GameObject closestDoor = null;
        float closestDistance = Mathf.Infinity;

        foreach (GameObject door in doors)
        {
            // Distance is measured from the player, not from Baldi, so Baldi lands at the door
            // nearest the player.
            float distance = Vector3.Distance(player.transform.position, door.transform.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestDoor = door;
            }
        }

        if (closestDoor != null)
        {
            // Warp moves the NavMeshAgent straight to the position without walking a path.
            baldiAgent.Warp(closestDoor.transform.position);
            Debug.Log("Baldi teleported to: " + closestDoor.name + " at position " + closestDoor.transform.position);
        }
        else
        {
            Debug.LogWarning("No door found.");
        }
    }
}
