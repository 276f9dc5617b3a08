/*
 * On start, animates pointLight in two phases of duration seconds each. It first raises range from
 * 444 to 555 and intensity from 5 to 7. It then drops range to 1 and intensity to 0.1, leaving the
 * light dim.
 */
using UnityEngine;
using System.Collections;

public class LightController : MonoBehaviour
{
    public Light pointLight;
    public float duration = 1f; // Duration of the transition in seconds

    private void Start()
    {
        StartCoroutine(ChangeLightProperties());
    }

    private IEnumerator ChangeLightProperties()
    {
        pointLight.range = 444f;
        pointLight.intensity = 5f;

        float elapsedTime = 0f;

        // Increase step 1
        while (elapsedTime < duration)
        {
            // With duration 1, a frame at elapsedTime 0.5 gives range 499.5 and intensity 6.
            pointLight.range = Mathf.Lerp(444f, 555f, elapsedTime / duration);
            pointLight.intensity = Mathf.Lerp(5f, 7f, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // The loop exits before the fraction reaches 1, so the end values are set explicitly.
        pointLight.range = 555f;
        pointLight.intensity = 7f;

        elapsedTime = 0f;

        // Decrease step 1
        while (elapsedTime < duration)
        {
            pointLight.range = Mathf.Lerp(555f, 1f, elapsedTime / duration);
            pointLight.intensity = Mathf.Lerp(7f, 0.1f, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        pointLight.range = 1f;
        pointLight.intensity = 0.1f;
    }
}
