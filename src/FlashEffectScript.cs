using UnityEngine;

/// <summary>
/// Holds how long a flash lasts.
/// </summary>
public class FlashEffectScript : MonoBehaviour
{
    public float FlashTimer;
}
