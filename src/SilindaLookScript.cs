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
        // Get the viewport position of Baldi
        Vector3 viewportPoint = mainCamera.WorldToViewportPoint(baldi.position);

        // Check if Baldi is in front of the camera and within its viewport
        if (viewportPoint.z > 0 && viewportPoint.x > 0 && viewportPoint.x < 1 && viewportPoint.y > 0 && viewportPoint.y < 1)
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
