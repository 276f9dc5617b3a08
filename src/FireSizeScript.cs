using UnityEngine;

public class FireSizeScript : MonoBehaviour
{
    public Campfire cf;

    private Vector3 initialScale;

    void Start()
    {
        // Store the initial scale of the object
        initialScale = transform.localScale;
    }

    void Update()
    {
        // Scale the object based on the current campfire timer
        float scaleFactor = cf.Timerz;
        Vector3 scale = new Vector3(scaleFactor, scaleFactor , scaleFactor);
        // Scale follows Timerz directly and replaces the starting scale, e.g. Timerz 10 gives 2 on
        // every axis.
        transform.localScale = scale / 5f;
    }
}
