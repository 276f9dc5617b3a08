using UnityEngine;

/// <summary>
/// A door's lock: lockTime counts down to 0.
/// </summary>
public class DoorScript : MonoBehaviour
{
    public float lockTime;

    void Update()
    {
        if (lockTime > 0f)
        {
            lockTime = Mathf.Max(0f, lockTime - Time.deltaTime);
        }
    }
}
