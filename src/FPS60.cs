/*
 * Sets a 300 target frame rate, on mobile platforms only.
 */
using UnityEngine;

public class FPS60 : MonoBehaviour
{
    void Awake()
    {
        if (Application.isMobilePlatform)
        {
            Application.targetFrameRate = 300;
        }
    }
}
