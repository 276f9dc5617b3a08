/*
 * Finds a PlayerPhysicsScript in the scene at startup and switches it on half a second later, or
 * logs an error when none exists.
 */
using System.Collections;
using UnityEngine;

public class ActivatePlayerHeightControl : MonoBehaviour
{
    private PlayerPhysicsScript playerPhysicsScript;

    void Start()
    {
        playerPhysicsScript = FindObjectOfType<PlayerPhysicsScript>();

        if (playerPhysicsScript != null)
        {
            // WaitForSeconds counts scaled game time, so a lowered Time.timeScale stretches this
            // delay.
            StartCoroutine(ActivateScriptAfterDelay(0.5f));
        }
        else
        {
            Debug.LogError("PlayerPhysicsScript component not found!");
        }
    }

    IEnumerator ActivateScriptAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        playerPhysicsScript.enabled = true;
    }
 }
