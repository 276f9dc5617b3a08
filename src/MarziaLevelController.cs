/*
 * Counts seconds from start; after 20 seconds, every frame hides Wall and shows Marzia.
 */
using UnityEngine;

public class MarziaLevelController : MonoBehaviour
{
    public GameObject Wall;
    public GameObject Marzia;
    public float Timer;

    void Start()
    {
        Timer = 0f;
    }

    void Update()
    {
        Timer += Time.deltaTime;

        if (Timer > 20f)
        {
            Wall.SetActive(false);
            Marzia.SetActive(true);
        }
    }
}
