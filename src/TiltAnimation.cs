using System.Collections;
using UnityEngine;

/// <summary>
/// Pressing E within 8 units rocks the object through shrinking tilts and then levels it. With the
/// defaults this takes 6 × 0.5 + 0.25 = 3.25 s.
/// </summary>
public class TiltAnimation : MonoBehaviour
{
    public GameObject player; // Assign the player object in the Inspector
    public AnimationCurve tiltCurve; // Controls the tilt speed
    public float tiltDuration = 0.5f; // How long each tilt takes
    public float returnDuration = 0.25f; // Faster resetting to level

    void Update()
    {
        // A running sequence is never stopped, so a second press starts an overlapping one and
        // both set the rotation every frame.
        if (Vector3.Distance(player.transform.position, this.transform.position) < 8f && Input.GetKeyDown(KeyCode.E))
        {
            StartCoroutine(TiltCoroutine());
        }
    }

    IEnumerator TiltCoroutine()
    {
        // Angles are absolute world rotations with yaw forced to 0, so any Y rotation the object
        // had is replaced. Amplitude shrinks from 30 to 5, alternating sign.
        yield return RockToAngle(-30f, 30f);  // Tilt right
        yield return RockToAngle(25f, -25f);   // Tilt left
        yield return RockToAngle(-20f, 20f);   // Tilt right
        yield return RockToAngle(15f, -15f);   // Tilt left
        yield return RockToAngle(-10f, 10f);   // Tilt right
        yield return RockToAngle(5f, -5f);     // Tilt left
        yield return TiltToAngle(0f, 0f, returnDuration); // Faster return to level (0° x and z)
    }

    IEnumerator RockToAngle(float xAngle, float zAngle, float duration = -1f)
    {
        // A negative duration means use tiltDuration. A duration of 0 skips the loop and snaps
        // straight to the end rotation.
        if (duration < 0) duration = tiltDuration; // Use default tilt duration if no custom value is given

        Quaternion startRotation = transform.rotation;
        Quaternion endRotation = Quaternion.Euler(xAngle, 0, zAngle);

        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            // t stays below 1 inside the loop, so tiltCurve should map 0..1. The exact end
            // rotation is set after the loop.
            float t = elapsedTime / duration;
            float easedT = tiltCurve.Evaluate(t); // Apply easing curve

            transform.rotation = Quaternion.Slerp(startRotation, endRotation, easedT);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.rotation = endRotation; // Ensure exact final rotation
    }

    // This method performs the tilt to the given x and z angles, and can take an optional custom duration.
    IEnumerator TiltToAngle(float xAngle, float zAngle, float duration = -1f)
    {
        if (duration < 0) duration = tiltDuration; // Use default tilt duration if no custom value is given

        Quaternion startRotation = transform.rotation;
        Quaternion endRotation = Quaternion.Euler(xAngle, 0, zAngle);

        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            float t = elapsedTime / duration;
            float easedT = tiltCurve.Evaluate(t); // Apply easing curve

            transform.rotation = Quaternion.Slerp(startRotation, endRotation, easedT);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.rotation = endRotation; // Ensure exact final rotation
    }
}
