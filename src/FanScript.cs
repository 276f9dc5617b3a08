using UnityEngine;

/// <summary>
/// Spins rotationSpeed degrees per second around local Y. At 100, one full turn takes 3.6 s.
/// </summary>
public class FanScript : MonoBehaviour
{
    public float rotationSpeed = 100f; // Adjust this value to control the rotation speed

    // Update is called once per frame
    void Update()
    {
        // Calculate the rotation amount based on the rotation speed and the time since the last frame
        float rotationAmount = rotationSpeed * Time.deltaTime;

        // Rotate the fan around its local y-axis
        transform.Rotate(0, rotationAmount, 0);
    }
}
