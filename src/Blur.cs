/*
 * Deactivates six assigned objects one after another, 0.1 seconds apart, as Timer accumulates
 * seconds from Start; all six must be assigned.
 */
using UnityEngine;

public class Blur : MonoBehaviour
{
    public GameObject Blur1;
    public GameObject Blur2;
    public GameObject Blur3;
    public GameObject Blur4;
    public GameObject Blur5;
    public GameObject Blur6;
    public float Timer;

    // Start is called before the first frame update
    void Start()
    {
        Timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        Timer += 1*Time.deltaTime ;
        // From 3 seconds on, Update leaves the objects untouched, so anything reactivated later
        // stays active.
        if (Timer < 3)
        {
            // The checks are independent, so one long frame can pass several thresholds at once; a
            // Timer of 0.35 hides Blur1 through Blur3 together.
            if (Timer > 0.1f)
            {
                Blur1.SetActive(false);
            }
            if (Timer > 0.2f)
            {
                Blur2.SetActive(false);
            }
            if (Timer > 0.3f)
            {
                Blur3.SetActive(false);
            }
            if (Timer > 0.4f)
            {
                Blur4.SetActive(false);
            }
            if (Timer > 0.5f)
            {
                Blur5.SetActive(false);
            }
            if (Timer > 0.6f)
            {
                Blur6.SetActive(false);
            }

        }
        
    }
}
