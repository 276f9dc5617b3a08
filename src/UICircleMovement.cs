using UnityEngine;
using UnityEngine.UI;

public class UICircleMovement : MonoBehaviour
{
    public RectTransform uiElement;
    public float radius = 5f;
    /// <summary>
    /// Radians per second: at 1, one lap takes about 6.28 seconds around the anchor.
    /// </summary>
    public float speed = 1f;   

    private float angle;

    void Update()
    {
        // Update the angle based on time and speed
        angle += speed * Time.deltaTime;

        // Calculate the new position in the circle
        float x = Mathf.Cos(angle) * radius;
        float y = Mathf.Sin(angle) * radius;

        // Set the position of the UI element
        uiElement.anchoredPosition = new Vector2(x, y);
    }
}
