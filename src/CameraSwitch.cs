using UnityEngine;

/// <summary>
/// Switches the view from the player's camera to the ending camera.
/// </summary>
public class CameraSwitch : MonoBehaviour
{
    public Camera playerCamera;
    public Camera endingCamera;

    public void SwitchCamera()
    {
        playerCamera.enabled = false;
        endingCamera.enabled = true;
    }
}
