/*
 * Runs one timed sequence on start: after initialDelay seconds it can turn fog off and activates
 * two objects, then after destroyDelay more seconds it destroys a third. Unassigned references are
 * skipped.
 */
using System.Collections;
using UnityEngine;

public class TFE1Manager : MonoBehaviour
{
    [Header("References")]
    public GameObject objectToActivate1;
    public GameObject objectToActivate2;
    public GameObject objectToDestroy;
    
    [Header("Timing")]
    public float initialDelay = 14f;
    public float destroyDelay = 0.1f;
    public bool disableFog = true;

    void Start()
    {
        StartCoroutine(ExecuteTimedEvents());
    }

    IEnumerator ExecuteTimedEvents()
    {
        yield return new WaitForSeconds(initialDelay);

        if (disableFog)
        {
            RenderSettings.fog = false;
        }

        if (objectToActivate1 != null)
        {
            objectToActivate1.SetActive(true);
        }

        if (objectToActivate2 != null)
        {
            objectToActivate2.SetActive(true);
        }

        // With the defaults, the destroy happens 14.1 seconds after Start.
        yield return new WaitForSeconds(destroyDelay);

        if (objectToDestroy != null)
        {
            Destroy(objectToDestroy);
        }
    }
}
