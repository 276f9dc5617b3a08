using UnityEngine;

public class TestScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Amplitude 1, period about 6.28 seconds; x and z stay at zero.
        transform.position = new Vector3(0, Mathf.Sin(Time.time), 0);
    }
}
