/*
 * Lets the player knock a physics object around with the mouse while the pointer is over it. Each
 * click casts a ray from the main camera through the pointer. If the ray hits any collider,
 * impulses go to this object's Rigidbody, chosen by which side of the object's position the hit
 * point lies on. Scrolling pushes the object along the camera's up axis. OnMouseEnter and
 * OnMouseExit set isMouseOver, which gates all of this input.
 */
using UnityEngine;

public class MenuInteractionScript : MonoBehaviour
{
    public float moveForce = 5f; // Force to move the object
    public float rotateSpeed = 100f; // Speed of rotation
    public float depthPushForce = 5f; // Force for pushing/pulling along the depth axis
    private bool isMouseOver = false;

    void OnMouseEnter()
    {
        isMouseOver = true;
    }

    void OnMouseExit()
    {
        isMouseOver = false;
    }

    void Update()
    {
        if (isMouseOver)
        {
            // Left-click to move/rotate
            if (Input.GetMouseButtonDown(0))
            {
                HandleLeftClick();
            }

            // Right-click to move/rotate
            if (Input.GetMouseButtonDown(1))
            {
                HandleRightClick();
            }

            // Mouse scroll for pushing/pulling
            float scrollDelta = Input.GetAxis("Mouse ScrollWheel");
            // GetAxis returns 0 when there is no scrolling, so scrolling in either direction
            // pushes the object.
            if (scrollDelta != 0)
            {
                HandleMouseScroll(scrollDelta);
            }
        }
    }

    void HandleLeftClick()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // The ray may hit any collider; only the hit point's position is used, not which object
        // was hit.
        if (Physics.Raycast(ray, out hit))
        {
            Vector3 clickPoint = hit.point;

            // X-axis (Left/Right)
            if (clickPoint.x < transform.position.x)
            {
                GetComponent<Rigidbody>().AddForce(Vector3.left * moveForce, ForceMode.Impulse);
                GetComponent<Rigidbody>().AddTorque(Vector3.up * rotateSpeed, ForceMode.Impulse);
            }
            else
            {
                GetComponent<Rigidbody>().AddForce(Vector3.right * moveForce, ForceMode.Impulse);
                GetComponent<Rigidbody>().AddTorque(Vector3.down * rotateSpeed, ForceMode.Impulse);
            }

            // Z-axis (Push/Pull)
            GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * depthPushForce, ForceMode.Impulse);
        }
    }

    void HandleRightClick()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            Vector3 clickPoint = hit.point;

            // Z-axis (Push/Pull)
            if (clickPoint.z < transform.position.z)
            {
                GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * moveForce, ForceMode.Impulse);
                GetComponent<Rigidbody>().AddTorque(Vector3.left * rotateSpeed, ForceMode.Impulse);
            }
            else
            {
                GetComponent<Rigidbody>().AddForce(-Camera.main.transform.forward * moveForce, ForceMode.Impulse);
                GetComponent<Rigidbody>().AddTorque(Vector3.right * rotateSpeed, ForceMode.Impulse);
            }

            // Push/Pull along depth axis
            GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * depthPushForce, ForceMode.Impulse);
        }
    }

    /// <summary>
    /// The impulse scales with the scroll delta: with moveForce 5, a delta of 0.1 gives 0.5 along
    /// the camera's up axis.
    /// </summary>
    void HandleMouseScroll(float scrollDelta)
    {
        // Push/Pull along the Y-axis (Up/Down)
        GetComponent<Rigidbody>().AddForce(Camera.main.transform.up * scrollDelta * moveForce, ForceMode.Impulse);
    }
}
