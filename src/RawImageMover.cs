/*
 * Scrolls a RawImage down at speed units per second and moves it back up to maxY when it reaches
 * minY, so the scroll repeats.
 */
using UnityEngine;
using UnityEngine.UI;

public class RawImageMover : MonoBehaviour
{
    public RawImage rawImage;
    public float speed = 2f;
    public float minY = -10f;
    public float maxY;
    private RectTransform rectTransform;
    void Start()
    {
        if (rawImage == null)
        {
            Debug.LogError("RawImage not assigned!");
            // Disables this component so Update never runs with a null rectTransform.
            enabled = false;
            return;
        }

        rectTransform = rawImage.GetComponent<RectTransform>();
    }

    void Update()
    {
        Vector2 pos = rectTransform.anchoredPosition;

        pos.y -= speed * Time.deltaTime;
        if (pos.y <= minY)
        {
            // Example: at speed 2 starting from y 0, the image reaches -10 after 5 seconds and
            // wraps to maxY, which defaults to 0.
            pos.y = maxY;
        }

        rectTransform.anchoredPosition = pos;
    }
}
