using UnityEngine;

/// <summary>
/// A school entrance that drops out of the way once its exit is reached.
/// </summary>
public class EntranceScript : MonoBehaviour
{
    public void Lower()
    {
        transform.position = transform.position - new Vector3(0f, 10f, 0f);
    }
}
