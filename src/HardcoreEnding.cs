using UnityEngine;

public class HardcoreEnding : MonoBehaviour
{
    public float Clock;
    public GameObject Ending;
    public GameObject Buttons;
    // Start is called before the first frame update
    void Start()
    {
        Clock = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        Clock += (1.0f*Time.deltaTime);
        // Scaled time is used, so timeScale 0 pauses both thresholds. The objects are only ever
        // switched on, at 1 s and 108 s.
        if(Clock > 1)
        {
            Ending.SetActive(true);
        }
        if(Clock > 108)
        {
            Buttons.SetActive(true);
        }
    }
}
