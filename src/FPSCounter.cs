using UnityEngine;
using TMPro;

public class FPSCounter : MonoBehaviour
{
    public float time;
    private float fps;

    public TextMeshProUGUI FPSCounterText;

    // Start is called before the first frame update
    void Start()
    {
        time = 0;
        InvokeRepeating("GetFPS", 5.0f, 5.0f);
    }

    // Update is called once per frame
    void Update()
    {
        // time counts frames, not seconds. It goes back to 0 after passing 30, so each cycle lasts
        // 31 frames.
        time ++;
        if (time < 10) //!Help fps counter zero on start
        {
            // This is sampled only on frames 1 to 9 of each cycle and truncated. For example,
            // 0.016 s becomes 62.
            fps = (int)(1/Time.unscaledDeltaTime);
        }
        
        FPSCounterText.text = "FPS: " + fps;

        if (time > 30)
        {
            time = 0;
        }
    }

    void GetFPS()
    {
        fps = (int)(1/Time.unscaledDeltaTime);
    }
}
