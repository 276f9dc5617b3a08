using UnityEngine;

public class HelpScreenDeactivator : MonoBehaviour
{
    public float Clock;
    public GameObject Locked;
    // Start is called before the first frame update
    void Start()
    {
        Clock = 0.0f;
        Locked.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        Clock += (1.0f*Time.deltaTime);
        // Locked stays on until 109 s of scaled time have passed, then is switched off every
        // frame.
        if(Clock > 109)
        {
            Locked.SetActive(false);
        }
    }
}
