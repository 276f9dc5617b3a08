using UnityEngine;

/// <summary>
/// Bobs between local y 0.499 and 0.501 (a sine over 1000, centered on 0.5), driven by frame count.
/// Local x and z stay 0.
/// </summary>
public class PickupAnimationScript : MonoBehaviour
{

    // reference to transform component
    Transform itemTransform;

    // Start is called before the first frame update
    void Start()
    {

        // get transform component
        itemTransform = GetComponent<Transform>();

    }

    // Update is called once per frame
    void Update()
    {

        // basic sine function to create a bobbing effect
        // bob's The Builder Ahh
        itemTransform.localPosition = new Vector3(0, Mathf.Sin(Time.frameCount * 2f) / 1000 + 0.5f, 0);
        
    }
}
