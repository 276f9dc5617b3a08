using UnityEngine;

/// <summary>
/// Has no behaviour; attaching it changes nothing at runtime.
/// </summary>
public class ButtonPressHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
