using UnityEngine;

public class SilindaLookScript : MonoBehaviour
{
    public Transform baldi; // Reference to Baldi's transform
    public Camera mainCamera; // Reference to the main camera

    private bool isLookingAtBaldi = false;
    public float maxDistance = 1000f;
    public float isLooking;

    void Update()
    {
        // Check if Baldi is in the main camera's view
        CheckIfLookingAtBaldi();
    }

    /// <summary>
    /// Only Baldi's pivot point is tested, not his bounds, and walls are ignored. Viewport x and y
    /// inside (0,1) with positive z means in front of the camera and inside the frame.
    /// </summary>
    void CheckIfLookingAtBaldi()
    {
        // Get the screen-space position of Baldi
        Vector3 screenPoint = mainCamera.WorldToViewportPoint(baldi.position);

        // Check if Baldi is in front of the camera and within its viewport
        if (screenPoint.z > 0 && screenPoint.x > 0 && screenPoint.x < 1 && screenPoint.y > 0 && screenPoint.y < 1)
        {
            // Baldi is within the viewport
            isLookingAtBaldi = true;
            // Numeric mirror of the bool, refreshed every frame: 1 on screen, 0 otherwise.
            isLooking = 1;
            Debug.Log("Baldi is on the screen");
        }
        else
        {
            // Baldi is not within the viewport
            isLookingAtBaldi = false;
            isLooking = 0;
        }
    }
}
