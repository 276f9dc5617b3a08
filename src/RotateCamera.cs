using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pitch and yaw come from mouse movement scaled by deltaTime; roll is never kept.
/// </summary>
public class RotateCamera : MonoBehaviour
{
    private float MouseRotateSpeed = 80f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float RotateLR = Input.GetAxis("Mouse X") * MouseRotateSpeed * Time.deltaTime;
        float RotateUD = Input.GetAxis("Mouse Y") * MouseRotateSpeed * Time.deltaTime;

        transform.Rotate(-RotateUD, RotateLR, 0);
        Vector3 currentRotate = Camera.main.transform.eulerAngles;
        // Copies pitch and yaw from the main camera and forces roll to zero, so the view never
        // stays tilted.
        transform.eulerAngles = new Vector3(currentRotate.x, currentRotate.y, 0);
    }
}
