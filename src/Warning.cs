/*
 * Counts frames in Timer, adding one per Update after truncating.
 */
using UnityEngine;

public class Warning : MonoBehaviour
{
    public float Timer;

    void Start()
    {
        Timer = 0;
    }

    void Update()
    {
        Timer = (int)(Time.deltaTime + 1f + Timer);
    }
}
