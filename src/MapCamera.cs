using UnityEngine;

public class MapCamera : MonoBehaviour
{
    /// <summary>
    /// Removes the first active object named "MapCamera". Destroy takes effect at the end of this
    /// frame.
    /// </summary>
    void Start()
    {
        // Find the GameObject named "MapCamera"
        GameObject mapCamera = GameObject.Find("MapCamera");

        // Check if the GameObject was found
        if (mapCamera != null)
        {
            // Destroy the MapCamera GameObject
            Destroy(mapCamera);
            Debug.Log("MapCamera has been destroyed.");
        }
        else
        {
            Debug.Log("MapCamera not found.");
        }
    }
}
