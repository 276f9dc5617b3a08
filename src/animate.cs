using UnityEngine;

public class animate : MonoBehaviour
{
    public float amp;
    public float freq;

    // Update is called once per frame
    void Update()
    {
        // Pins x and z to zero; y swings between -amp and amp.
        transform.position = new Vector3(0, Mathf.Sin(Time.time * freq) * amp, 0);
    }
}
